using UnityEngine;

// A passenger's walk: the scene leaves it disabled and CanControlScript enables it when the doors open.
// The passenger walks to Target and leaves the scene on arrival (boarded, or walked off).
public class PatrolMecScript : MonoBehaviour {

	public Transform Target;
	public float Speed;

	void Update () {
		transform.position = Vector3.MoveTowards (transform.position, Target.position, Speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, Target.position) == 0f) {
			gameObject.SetActive (false);
		}
	}
}
