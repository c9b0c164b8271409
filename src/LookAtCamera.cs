using UnityEngine;

// LookAtCamera
public class LookAtCamera : MonoBehaviour {
	public GameObject MainCameraPosition;

	// Use this for initialization
	void Start () {
		// If no object named "ARCamera" exists, MainCameraPosition is null and Update throws.
		MainCameraPosition = GameObject.Find ("ARCamera");
	}
	
	// Update is called once per frame
	void Update () {
		// The object looks at the camera position mirrored through itself, so its forward axis
		// points away from the camera.
		gameObject.transform.LookAt (2 * gameObject.transform.position - MainCameraPosition.transform.position);
	}
}
