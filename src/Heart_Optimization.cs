using UnityEngine;
using UnityEngine.UI;
public class Heart_Optimization :  MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Every leftover heart is removed as soon as the duck's bar is full or the card round is
		// cleared.
		if (Duck_Get_Heart_Control.Close_Touch || New_Capture_Camera.Is_Optimization) {
			Destroy (gameObject);
			Resources.UnloadUnusedAssets ();

		}
	}
}
