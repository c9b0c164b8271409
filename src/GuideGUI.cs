using UnityEngine;

[System.Serializable]
public class GuideGUI : MonoBehaviour {
	/// <summary>
	/// Static flag read by GuideEnd.Update; Start clears it and senddie sets it.
	/// </summary>
	[System.NonSerialized]
	public static bool opendie;
	// Use this for initialization
	public virtual void Start () {
		 opendie = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	public virtual void senddie(){
		opendie = true;
	}
}
