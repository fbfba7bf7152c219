/*
 * Drives a wheel-collider bus from on-screen touch buttons, a draggable steering wheel drawn with
 * the immediate-mode GUI, and a few keyboard and mouse shortcuts. It also runs a countdown, a
 * crash count and a two-stop passenger sequence. Update reads input each frame, sets motor and
 * brake torque on the wheels, steers the front wheels from the wheel angle, and sets the flags
 * that OnGUI turns into the pause, game-over and level-clear screens. Trigger callbacks on stop
 * zones enable the door buttons that start the boarding and alighting scenes, and collisions with
 * traffic raise the crash count.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a Rigidbody and an AudioSource on the same object, because Start and Update use rigidbody
/// and audio directly.
/// </summary>
public class CanControlScript : MonoBehaviour {

	/// <summary>
	/// Each of these three flags asks for one interstitial: Update shows the ad and clears the flag
	/// on its next run, so each setting gives a single show.
	/// </summary>
	public bool IsPauseAd;
	public bool IsGameOverAd;
	public bool IsLevelClearAd;

	private AdmobVNTIS_Interstitial interstitialAd;

	public GUISkin skin;

	/// <summary>
	/// Limit in degrees on the drawn wheel's rotation either way; front wheels get a twentieth of
	/// the wheel angle, so 500 allows at most 25 degrees of steer.
	/// </summary>
	public float SteerMaxAngle = 500f;
	public float SteerWheelSize = 256f;
	/// <summary>
	/// Offset added to the wheel rect's center to get the point the texture is rotated about in
	/// OnGUI.
	/// </summary>
	public Vector2 steeringWheelPivotPos = Vector2.zero;
	/// <summary>
	/// Degrees per second the wheel returns toward zero while untouched; at 200, a wheel at 500 is
	/// back to center in 2.5 seconds.
	/// </summary>
	public float WheelBackSpeed = 200f;

	public AudioClip CarCrash;

	public int Crashes;
	public GameObject Arrow;
	public GameObject ArrowEnd;

	public GameObject MainCam;
	public GameObject PessengerCam;
	public GameObject PessengerOutCam;

	public WheelCollider FL;
	public WheelCollider FR;
	public WheelCollider RL;
	public WheelCollider RR;

	public GameObject PessengersIn;
	public GameObject PessengersOut;

	public GameObject BusStop1;
	public GameObject BusStop2;

	public GameObject Nav1;
	public GameObject Nav2;


	public Text SpeedText;
	public Text Crashtxt;
	public Text Timertxt;

	private int mins;
	private int secs;
	private int frac;

	/// <summary>
	/// Seconds left; Update subtracts frame time and ends the game once it drops below zero.
	/// </summary>
	public float GoalTimer;



	public Transform FL_Transform; 
	public Transform FR_Transform;
	public Transform RL_Transform;
	public Transform RR_Transform;
	public float steerAngle;
	public float TopSpeed;  
	public float ReverseTopSpeed;
	public float CurrentSpeed;

	public GUITexture AccTexture;
	public GUITexture BrakeTexture;
	public GUITexture ReverseT;
	public GUITexture DoorT;
	public GUITexture DoorCloseT;
	public GUITexture PauseT;

	public Texture BusonTop;
	public Texture BusStopT;

	/// <summary>
	/// Toggled by mouse clicks on the reverse button; it decides the sign of the torque from the
	/// mouse path only.
	/// </summary>
	public bool Reverse;

	/// <summary>
	/// True only while the bus is inside a BusStop trigger; it shows the door button and lets it
	/// respond.
	/// </summary>
	private bool DoorOpen;
	private bool DoorClose;

	private bool TakeOffPessenger;

	public Transform CoM;

	public Texture2D steeringWheelTexture;

	private float SteerWheelAngle = 0f;
	public bool WheelTouched = false;
	private Rect SteerWheelRect;
	private Vector2 SteerWheelCenter;
	/// <summary>
	/// Unsigned angle from straight up to the touch on the previous frame, so each frame adds only
	/// the change since then.
	/// </summary>
	private float SteerWheelTempAngle = 0f;
	/// <summary>
	/// Finger that grabbed the wheel; other fingers are ignored while WheelTouched is true.
	/// </summary>
	private int touchId = -1;
	private Vector2 touchPos;

	/// <summary>
	/// Counts down only while Pessengers is inactive; nothing resets it, so once below zero the
	/// camera switch repeats every frame.
	/// </summary>
	private float timer = 2f;

	private bool LevelCompleted;
	private bool GameOver;

	public GameObject Buttons;

	public bool pessengerDone;

	public GameObject Pessengers;
	public GameObject EndPessengers;

	public int Stops = 1;

	public PatrolMecScript PatrolScript;
	public PatrolMecScript PatrolScript2;
	public PatrolMecScript PatrolScript3;
	public PatrolMecScript PatrolScript4;

	public PatrolMecScript PatrolScriptOut;
	public PatrolMecScript PatrolScriptOut2;
	public PatrolMecScript PatrolScriptOut3;
	public PatrolMecScript PatrolScriptOut4;


	private bool GamePaused;

	public Texture GPBG;
	public Texture LCBG;
	public Texture GOBG;

	/// <summary>
	/// While true, the touch accelerator and reverse buttons do nothing; a door button sets it, and
	/// the timer path clears it.
	/// </summary>
	public bool DisableButtons;

	void Start () {
		// Found by scene object name, so every scene using this script needs an object with that
		// name and component.
		interstitialAd = (AdmobVNTIS_Interstitial)GameObject.Find ("AdmobVNTISInterstitialObject").GetComponent ("AdmobVNTIS_Interstitial");
		// Time scale is global and outlives scene loads, so it is set back to 1 here.
		Time.timeScale = 1f;

		// Paths are parent/child object names; these eight walker components are enabled later by
		// the door buttons or keys A and B.
		PatrolScript = GameObject.Find ("PessengersIn/Audience").GetComponent<PatrolMecScript>();
		PatrolScript2 = GameObject.Find ("PessengersIn/Audience 1").GetComponent<PatrolMecScript>();
		PatrolScript3 = GameObject.Find ("PessengersIn/Audience 2").GetComponent<PatrolMecScript>();
		PatrolScript4 = GameObject.Find ("PessengersIn/Audience 5").GetComponent<PatrolMecScript>();
		 
		PatrolScriptOut = GameObject.Find ("PessengersOut/Audience").GetComponent<PatrolMecScript>();
		PatrolScriptOut2 = GameObject.Find ("PessengersOut/Audience 1").GetComponent<PatrolMecScript>();
		PatrolScriptOut3 = GameObject.Find ("PessengersOut/Audience 2").GetComponent<PatrolMecScript>();
		PatrolScriptOut4 = GameObject.Find ("PessengersOut/Audience 5").GetComponent<PatrolMecScript>();



		Nav2.SetActive (false);
		Time.timeScale = 1f;
		Buttons.SetActive (true);
		// The alighting group stays hidden until the end-stop door button or key B shows it.
		PessengersOut.SetActive (false);
		rigidbody.centerOfMass = new Vector3 (0,0.5f, 0);
		WheelTouched = false;
		// Rect is in GUI coordinates with y down; with size 256 on a 720-pixel screen it is x 26,
		// y 424, 256 square.
		SteerWheelRect = new Rect(SteerWheelSize - 230f, Screen.height - SteerWheelSize - 40, SteerWheelSize, SteerWheelSize);
		// Center is in screen coordinates with y up, to match touch.position; for the example
		// above it is (154, 168).
		SteerWheelCenter = new Vector2(SteerWheelRect.x + SteerWheelRect.width * 0.5f, Screen.height - SteerWheelRect.y - SteerWheelRect.height * 0.5f);
		SteerWheelAngle = 0f;
	}
	
	// Update is called once per frame
	void Update () {

		// GetInt returns 0 when the key is absent, so sound starts muted until the preference is
		// set to non-zero.
		if(PlayerPrefs.GetInt("Sound") == 0){
			audio.mute = true;
		}else{
			audio.mute = false;

		}
		if (IsPauseAd) {
			interstitialAd.showInterstitial ();
			IsPauseAd = false;
		}

		if (IsGameOverAd) {
			interstitialAd.showInterstitial ();
			IsGameOverAd = false;
		}

		if (IsLevelClearAd) {
			interstitialAd.showInterstitial ();
			IsLevelClearAd = false;
		}
		// Pitch rises with speed: 20 km/h gives 2, and from 40 km/h it is held at 3; negative
		// reverse speeds drop it below 1.
		audio.pitch = 1f + (CurrentSpeed / 20f);

		if(audio.pitch > 3){

			audio.pitch = 3f;
		}

		if(Input.GetKeyDown(KeyCode.Escape)){
			GamePaused = true;
			IsPauseAd = true;
		}

		GoalTimer = GoalTimer - Time.deltaTime;
		
		// For GoalTimer 75.37 this gives mins 1, secs 15, frac 37, shown as 01:15:37.
		mins = (int) ((GoalTimer)/60f);
		secs = (int) ((GoalTimer)%60);
		
		frac = (int)((GoalTimer*100)%100);
		
		Timertxt.text = mins.ToString("00") + ":" + secs.ToString("00") + ":" + frac.ToString("00");

		// Game over starts at the sixth crash, since the test is Crashes > 5, not >= 5; the ad is
		// asked for once, on the frame it starts.
		if (!GameOver && (GoalTimer < 0 || Crashes > 5)){
			GameOver = true;
			IsGameOverAd = true;
		}

		// Once the boarding group is inactive and the timer runs out, driving buttons return, the
		// main camera comes back and the second navigation object replaces the first.
		if(Pessengers.activeInHierarchy == false){
			timer -= Time.deltaTime;
			if(timer < 0){
				DisableButtons = false;
				MainCam.SetActive (true);
				PessengerCam.SetActive (false);
				Debug.Log ("ppsp");
				Nav1.SetActive (false);
				Nav2.SetActive (true);



			}
		

		}

		// LevelCompleted makes the clear screen, ad request and unlock happen once, and only after
		// pessengerDone was set by the end door button or key B.
		if(EndPessengers.activeInHierarchy == false){
			MainCam.SetActive (true);
			PessengerOutCam.SetActive (false);
			if(pessengerDone && !LevelCompleted){
				LevelCompleted = true;
				IsLevelClearAd = true;

			// Scene index 2 unlocks under key L1Completed and index 3 under L2Completed; other
			// scenes record nothing.
			if(Application.loadedLevel == 2){
				PlayerPrefs.SetInt("L1Completed",1);
			}
			if(Application.loadedLevel == 3){
				PlayerPrefs.SetInt("L2Completed",1);
			}
			}
				}
		
		// Same checks as above, only while TakeOffPessenger is set by key B; LevelCompleted still
		// limits them to one run.
		if(TakeOffPessenger){
			if(EndPessengers.activeInHierarchy == false){
				MainCam.SetActive (true);
				PessengerOutCam.SetActive (false);
				if(pessengerDone && !LevelCompleted){
					LevelCompleted = true;
					IsLevelClearAd = true;


					if(Application.loadedLevel == 2){
						PlayerPrefs.SetInt("L1Completed",1);
					}
					if(Application.loadedLevel == 3){
						PlayerPrefs.SetInt("L2Completed",1);
					}
				}
			}

		}

		// Keys A and B start the same scenes as the two door buttons, but without the stop
		// triggers, and they repeat every frame the key is held.
		if(Input.GetKey(KeyCode.A)){
		MainCam.SetActive (false);
		PessengerCam.SetActive (true);
			PatrolScript.enabled = true;
			PatrolScript2.enabled = true;
			PatrolScript3.enabled = true;
			PatrolScript4.enabled = true;

		}

		if(Input.GetKey(KeyCode.B)){
			PessengersOut.SetActive(true);
			MainCam.SetActive (false);
			PessengerOutCam.SetActive (true);
			PatrolScriptOut.enabled = true;
			PatrolScriptOut2.enabled = true;
			PatrolScriptOut3.enabled = true;
			PatrolScriptOut4.enabled = true;
			TakeOffPessenger = true;
			pessengerDone = true;
		}


			
		Crashtxt.text =  "Crashed: " + Crashes.ToString();
		// Door buttons show only while inside the matching stop trigger.
		if(DoorOpen){

			DoorT.enabled = true;

		}else{

			DoorT.enabled = false;
		}

		if(DoorClose){
			
			DoorCloseT.enabled = true;
			
		}else{
			
			DoorCloseT.enabled = false;
		}

		// Wheel speed in km/h, with 6 standing in for 2π: radius 0.5 and rpm 300 give
		// 6*0.5*300*60/1000 = 54; backward spin gives a negative value.
		CurrentSpeed = 6.0f *FL.radius * FL.rpm * 60f / 1000;
		CurrentSpeed = Mathf.Round (CurrentSpeed);
		SpeedText.text =  "Speed: " + CurrentSpeed.ToString() + " km/h";
		
		// Wheel angle 500 gives a 25-degree steer angle.
		steerAngle = SteerWheelAngle/20f;


		// Space brakes all four wheels fully while held and releases them on key up.
		if (Input.GetKeyDown (KeyCode.Space)){
			FL.brakeTorque = 100;
			FR.brakeTorque = 100;
			RL.brakeTorque = 100;
			RR.brakeTorque = 100;
		}
		if (Input.GetKeyUp (KeyCode.Space)){
			FL.brakeTorque = 0;
			FR.brakeTorque = 0;
			RL.brakeTorque = 0;
			RR.brakeTorque = 0;
		}

		// Torque is 500 times frame time, about 8.3 at 60 fps, so it changes with frame rate.
		if (!Reverse) {
			if (Input.GetMouseButton (0) && AccTexture.HitTest (Input.mousePosition) && DisableButtons == false) {
					FL.motorTorque = 500 * Time.deltaTime;
					FR.motorTorque = 500 * Time.deltaTime; 
					RL.motorTorque = 500 * Time.deltaTime;
					RR.motorTorque = 500 * Time.deltaTime;		
			
			}
		} else {
			if (Input.GetMouseButton (0) && AccTexture.HitTest (Input.mousePosition)) {
				// Reverse torque stops once the signed speed falls to ReverseTopSpeed, so a value
				// such as -20 caps backward speed at 20 km/h.
				if (CurrentSpeed > ReverseTopSpeed) {
					FL.motorTorque = -500 * Time.deltaTime;
					FR.motorTorque = -500 * Time.deltaTime; 
					RL.motorTorque = -500 * Time.deltaTime;
					RR.motorTorque = -500 * Time.deltaTime;
				} else {
					FL.motorTorque = 0;
					FR.motorTorque = 0;
					RL.motorTorque = 0;
					RR.motorTorque = 0;
				}
			}
		
		}

		// Reverse toggles once per press, on the frame the button goes down.
		if(Input.GetMouseButtonDown(0) && ReverseT.HitTest(Input.mousePosition)  ){
			Reverse = !Reverse;
		}
		// Only the front wheels steer.
		FL.steerAngle = steerAngle;
		FR.steerAngle = steerAngle;
		
		//Front right
		FR_Transform.Rotate (FR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		//Front left
		FL_Transform.Rotate (FL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		//Rear Left
		RL_Transform.Rotate (RL.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		//Rear Right
		RR_Transform.Rotate (RR.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		
		FR_Transform.localEulerAngles = new Vector3 (0,
		                                             (steerAngle - FR_Transform.localEulerAngles.z), 
		                                             0);
		FL_Transform.localEulerAngles = new Vector3 (0,
		                                             (steerAngle - FL_Transform.localEulerAngles.z), 
		                                             0);
		
		
		
		
		
		
		// Each touch is tested against every button in the same frame, so several buttons can act
		// at once.
		foreach (Touch touch in Input.touches) {
			
			if(touch.phase == TouchPhase.Began && PauseT.HitTest(touch.position)){
			GamePaused = true;
				IsPauseAd = true;
				
			}

			// Also needs DoorT.enabled, so the door works only inside the BusStop trigger; it
			// switches to the boarding camera and starts the walkers.
			if (touch.phase == TouchPhase.Began && DoorT.HitTest (touch.position) && DoorT.enabled) {
				DisableButtons = true;
				MainCam.SetActive (false);
				PessengerCam.SetActive (true);
				PatrolScript.enabled = true;
				PatrolScript2.enabled = true;
				PatrolScript3.enabled = true;
				PatrolScript4.enabled = true;

				Nav1.SetActive (false);
				Nav2.SetActive (true);

			}

			// The end-stop door starts the alighting scene and sets pessengerDone, which lets the
			// level clear once EndPessengers goes inactive.
			if (touch.phase == TouchPhase.Began && DoorCloseT.HitTest (touch.position) && DoorCloseT.enabled) {
				DisableButtons = true;
				PessengersOut.SetActive(true);
				MainCam.SetActive (false);
				PessengerOutCam.SetActive (true);
				PatrolScriptOut.enabled = true;
				PatrolScriptOut2.enabled = true;
				PatrolScriptOut3.enabled = true;
				PatrolScriptOut4.enabled = true;

				pessengerDone = true;
				
			}

			// Only the Stationary phase drives, so a finger moving on the button applies no
			// torque; lifting it from the button sets torque to zero.
			if (touch.phase == TouchPhase.Stationary && ReverseT.HitTest (touch.position) && DisableButtons == false) {
				if (CurrentSpeed > ReverseTopSpeed) {
					FL.motorTorque = -500 * Time.deltaTime;
					FR.motorTorque = -500 * Time.deltaTime; 
					RL.motorTorque = -500 * Time.deltaTime;
					RR.motorTorque = -500 * Time.deltaTime;

					FL.brakeTorque = 0f;
					FR.brakeTorque = 0f;
					RL.brakeTorque = 0f;
					RR.brakeTorque = 0f;		
				} else {
					FL.motorTorque = 0;
					FR.motorTorque = 0;
					RL.motorTorque = 0;
					RR.motorTorque = 0;
				}
			} else if (touch.phase == TouchPhase.Ended && ReverseT.HitTest (touch.position)) {
				FL.motorTorque = 0f;
				FR.motorTorque = 0f;
				RL.motorTorque = 0f;
				RR.motorTorque = 0f;
			}
			
			
			
			// Forward torque applies up to TopSpeed and also clears brakes; lifting the finger
			// leaves a light brake of 10.
			if (touch.phase == TouchPhase.Stationary && AccTexture.HitTest (touch.position)  && DisableButtons == false) {
				
				if (CurrentSpeed <= TopSpeed) {
					FL.motorTorque = 500 * Time.deltaTime;
					FR.motorTorque = 500 * Time.deltaTime; 
					RL.motorTorque = 500 * Time.deltaTime;
					RR.motorTorque = 500 * Time.deltaTime;

					FL.brakeTorque = 0f;
					FR.brakeTorque = 0f;
					RL.brakeTorque = 0f;
					RR.brakeTorque = 0f;	
				} else {
					FL.motorTorque = 0;
					FR.motorTorque = 0;
					RL.motorTorque = 0;
					RR.motorTorque = 0;
				}
			} else if (touch.phase == TouchPhase.Ended && AccTexture.HitTest (touch.position)) {
				FL.motorTorque = 0;
				FR.motorTorque = 0;
				RL.motorTorque = 0;
				RR.motorTorque = 0;
				FL.brakeTorque = 10f;
				FR.brakeTorque = 10f;
				RL.brakeTorque = 10f;
				RR.brakeTorque = 10f;
			}
			
			// Holding the brake button applies braking torque of 100, and releasing it there
			// clears all braking torque.
			if ( touch.phase == TouchPhase.Stationary && BrakeTexture.HitTest (touch.position)) {
				
				FL.brakeTorque = 100;
				FR.brakeTorque = 100;
				RL.brakeTorque = 100;
				RR.brakeTorque = 100;
				
				
			}else if(touch.phase == TouchPhase.Ended && BrakeTexture.HitTest (touch.position)){
				FL.brakeTorque = 0;
				FR.brakeTorque = 0;
				RL.brakeTorque = 0;
				RR.brakeTorque = 0;
				
			}
		}
		
		
		if (WheelTouched == true) {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == touchId) {
					touchPos = touch.position;
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						WheelTouched = false;
					}
				}
			}	
			// Vector2.Angle is unsigned, 0 to 180, so which side of center the touch is on picks
			// the sign: moving from straight up to 45 degrees right adds 45.
			float newWheelAngle = Vector2.Angle(Vector2.up, touchPos - SteerWheelCenter);
			// Touches within 20 pixels of center are ignored, where the angle would jump sharply.
			if (Vector2.Distance(touchPos,  SteerWheelCenter) > 20f) {
				if (touchPos.x > SteerWheelCenter.x) {
					SteerWheelAngle = SteerWheelAngle  + newWheelAngle - SteerWheelTempAngle;
				} else {
					SteerWheelAngle = SteerWheelAngle  - newWheelAngle + SteerWheelTempAngle;
				}
			}
			if (SteerWheelAngle > SteerMaxAngle) {
				SteerWheelAngle = SteerMaxAngle;
			} else if (SteerWheelAngle < -SteerMaxAngle) {
				SteerWheelAngle = -SteerMaxAngle;
			}
			// Stored even inside the dead zone, so leaving it does not cause a jump.
			SteerWheelTempAngle = newWheelAngle;
		} else {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					// Flipped to y-down only for Rect.Contains; the start angle uses the raw
					// position to match the y-up center.
					Vector2 guiTouchPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
					if (SteerWheelRect.Contains(guiTouchPos)) {
						WheelTouched = true;
						SteerWheelTempAngle = Vector2.Angle(Vector2.up, touch.position - SteerWheelCenter);
						touchId = touch.fingerId;
					}
				}
			}
			// Returns toward zero by a fixed step: from 100 degrees at 200 per second and 60 fps
			// that is about 3.3 per frame, and it snaps to 0 when the step exceeds the rest.
			if (!Mathf.Approximately(0, SteerWheelAngle)) {
				float deltaAngle = WheelBackSpeed * Time.deltaTime;
				if (Mathf.Abs(deltaAngle) > Mathf.Abs(SteerWheelAngle)) {
					SteerWheelAngle = 0;
				} else if (SteerWheelAngle > 0) {
					SteerWheelAngle -= deltaAngle;
				} else {
					SteerWheelAngle+= deltaAngle;
				}
			}
		}
	}


	/// <summary>
	/// Both stop textures swap for either tag, and the matching arrow hides while the bus is
	/// inside.
	/// </summary>
	void OnTriggerEnter (Collider box){
		
		if (box.collider.tag == "BusStop") {
			DoorOpen = true;
			BusStop1.renderer.material.mainTexture = BusonTop;
			BusStop2.renderer.material.mainTexture = BusonTop;
			Arrow.SetActive(false);
		}
		
		if(box.collider.tag == "BusStopEnd"){
			DoorClose = true;
			BusStop1.renderer.material.mainTexture = BusonTop;
			BusStop2.renderer.material.mainTexture = BusonTop;
			ArrowEnd.SetActive(false);
		}
		
	}

	
	/// <summary>
	/// Undoes OnTriggerEnter for the same tag: hides the door button, restores the stop texture and
	/// shows the arrow again.
	/// </summary>
	void OnTriggerExit (Collider box){

		if (box.collider.tag == "BusStop") {
			DoorOpen = false;
			BusStop1.renderer.material.mainTexture = BusStopT;
			BusStop2.renderer.material.mainTexture = BusStopT;
			Arrow.SetActive(true);
		}

		if(box.collider.tag == "BusStopEnd"){
			DoorClose = false;
			BusStop1.renderer.material.mainTexture = BusStopT;
			BusStop2.renderer.material.mainTexture = BusStopT;
			ArrowEnd.SetActive(true);
		}
		
	}

	/// <summary>
	/// Each new contact with a trafficCar object counts one crash, and the sixth ends the game.
	/// </summary>
	void OnCollisionEnter(Collision box){
		if (box.gameObject.collider.tag == "trafficCar") {
			audio.PlayOneShot(CarCrash);
			Crashes ++;
		}
	}

	


	void OnGUI(){

		GUI.skin = skin;

		// Time scale 0 stops physics and scaled timers, but Update and OnGUI keep running, so ad
		// flags are still handled.
		if (GamePaused) {
		
			audio.mute = true;
			Time.timeScale = 0f;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), GPBG);
		

			// Styles are chosen by index, so the skin needs at least 12 custom styles, up to index
			// 11.
			if (GUI.Button (new Rect (Screen.width * 0.8f, Screen.height * 0.9f, Screen.width * 0.15f, Screen.height * 0.09f),string.Empty, skin.customStyles[6])) {
				Time.timeScale = 1f;
				GamePaused = false;
				audio.mute = false;
			}
			if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[0])) {
				Time.timeScale = 1f;
				GamePaused = false;
				audio.mute = false;
			}
			if (GUI.Button (new Rect (Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[10])) {
				Time.timeScale = 1f;
				GamePaused = false;
				Application.LoadLevel (Application.loadedLevel);
				audio.mute = false;
			}
			if (GUI.Button (new Rect (Screen.width * 0.62f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[9])) {
				Time.timeScale = 1f;
				GamePaused = false;
				audio.mute = false;
				Application.LoadLevel (0);
			}
		}

		// Hides the Buttons object so that only the game-over choices remain.
		if (GameOver) {
			audio.mute = true;
			Time.timeScale = 0f;
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), GOBG);
			
			Buttons.SetActive(false);
			
			if (GUI.Button (new Rect (Screen.width * 0.28f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[10])) {
				Time.timeScale = 1f;
				GameOver = false;
				audio.mute = false;
				Application.LoadLevel (Application.loadedLevel);
			}
			if (GUI.Button (new Rect (Screen.width * 0.53f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[9])) {
				Time.timeScale = 1f;
				GameOver = false;
				audio.mute = false;
				Application.LoadLevel (0);
			}
		}

		if (LevelCompleted) {
			audio.mute = true;
			Time.timeScale = 0f;
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), LCBG);
		
			if (GUI.Button (new Rect (Screen.width * 0.18f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[11])) {
				Time.timeScale = 1f;
				LevelCompleted = false;
				audio.mute = false;
				// Loads the next scene by build index.
				Application.LoadLevel (Application.loadedLevel + 1);
			}	
			if (GUI.Button (new Rect (Screen.width * 0.4f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[10])) {
				Time.timeScale = 1f;
				LevelCompleted = false;
				audio.mute = false;

				Application.LoadLevel (Application.loadedLevel);
			}
			if (GUI.Button (new Rect (Screen.width * 0.62f, Screen.height * 0.35f, Screen.width * 0.2f, Screen.height * 0.3f),string.Empty, skin.customStyles[9])) {
				Time.timeScale = 1f;
				LevelCompleted = false;
				audio.mute = false;

				Application.LoadLevel (0);
			}
		}

		// The wheel is drawn only during play, not over an overlay screen.
		if (GameOver == false && GamePaused == false && LevelCompleted == false) {

			
			// RotateAroundPivot changes GUI.matrix, so it is saved and restored to keep later GUI
			// draws unrotated.
			Matrix4x4 backupMatrix = GUI.matrix;
			GUIUtility.RotateAroundPivot(SteerWheelAngle, SteerWheelRect.center + steeringWheelPivotPos);
			GUI.DrawTexture(SteerWheelRect, steeringWheelTexture);
			GUI.matrix = backupMatrix;
		}


	}
}
