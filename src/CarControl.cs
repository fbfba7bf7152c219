using UnityEngine;

public class CarControl : MonoBehaviour {
	
	public bool WheelTouched = false;
	public float wheelAngle;
	public float SteeringAngle;
	public float wheelTempAngle;
	public float MaxRotAngle = 500f;
	public float WheelBackSpeed = 200f;
	public float wheelSize = 250f;
	private int touchId = -1;
	private Vector2 FTouchPostion;
	public Vector2 DeltaPivot = Vector2.zero;
	public Vector2 WheelCenter = new Vector2(0,0);
	
	
	public Texture PivotT;
	public Texture SteeringWheel;
	
	private Rect WheelPos;
	
	// Use this for initialization
	void Start () {
		
		
		// The wheel rect sits at 5% of the width and 65% of the height from the top, in GUI
		// coordinates.
		WheelPos = new Rect (Screen.width * 0.05f, Screen.height * 0.65f, wheelSize, wheelSize);
		
		WheelCenter = WheelPos.center + DeltaPivot;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// The center is the pivot the wheel is drawn rotated about (GUI coordinates), recomputed each frame.
		WheelCenter = WheelPos.center + DeltaPivot;
		
		if (WheelTouched == true){
			foreach( Touch touch in Input.touches ){
				if (touch.fingerId == touchId){
					FTouchPostion = new Vector2 (touch.position.x, Screen.height - touch.position.y);
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						WheelTouched = false;
					}
				}
			}	
			float newWheelAngle = Vector2.Angle(Vector2.up, FTouchPostion - WheelCenter);
			if (Vector2.Distance(FTouchPostion,  WheelCenter) > 20f) {
				if (FTouchPostion.x > WheelCenter.x) {
					// The touch is in GUI coordinates (y down), so the signs here are the reverse of
					// CanControlScript's and the wheel turns the same way for the same drag.
					wheelAngle = wheelAngle  - newWheelAngle + wheelTempAngle;
				} else {
					wheelAngle = wheelAngle + newWheelAngle - wheelTempAngle;
				}
			}
			if (wheelAngle > MaxRotAngle) {
				wheelAngle = MaxRotAngle;
			} 
			if (wheelAngle < -MaxRotAngle) {
				wheelAngle = -MaxRotAngle;
			}
			wheelTempAngle = newWheelAngle;
		}else{
			foreach( Touch touch in Input.touches ){
				if(touch.phase == TouchPhase.Began){
					Vector2 guiTouchPos = new Vector2(touch.position.x ,Screen.height - touch.position.y);
					if (WheelPos.Contains(guiTouchPos)){
						WheelTouched = true;
						
						wheelTempAngle = Vector2.Angle (Vector2.up, guiTouchPos - WheelCenter);
						touchId = touch.fingerId;
					}
				}
			}
			// When the wheel is released it springs back to 0 at WheelBackSpeed degrees per
			// second, snapping once the remainder is smaller than a step.
			if(!Mathf.Approximately(0, wheelAngle)){
				float deltaAngle = WheelBackSpeed * Time.deltaTime;
				if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle)){
					wheelAngle = 0;
				}else if (wheelAngle > 0) {
					wheelAngle -= deltaAngle;
				}else{
					wheelAngle += deltaAngle;
				}
			}
		}
		
	}
	
	void OnGUI(){
		
		Matrix4x4 backupMatrix = GUI.matrix;
		
		// Both textures rotate about the rect center plus DeltaPivot; the matrix is restored
		// afterward.
		GUIUtility.RotateAroundPivot (wheelAngle, WheelPos.center + DeltaPivot);
		
		GUI.DrawTexture (WheelPos, SteeringWheel);
		
		GUI.DrawTexture (new Rect(WheelCenter.x,WheelCenter.y, Screen.width * 0.07f, Screen.height * 0.1f), PivotT);
		
		GUI.matrix = backupMatrix;
		
		
	}
	
}
