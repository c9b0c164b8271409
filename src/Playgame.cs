/*
 * touchplay starts play by hiding each hideGUI texture and showing the line and handduck sprites.
 * It then disables this component and plays the DuckMove clip on goani.
 */
using UnityEngine;

[System.Serializable]
public class Playgame : MonoBehaviour {
	public GUITexture[] hideGUI;	
	public SpriteRenderer line;		
	public SpriteRenderer handduck;	
	public Animation goani;	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	public virtual void touchplay () {
		 for (int i = 0; i < hideGUI.Length; ++i) {
		 		hideGUI[i].enabled = false;
		 	}
 		line.enabled = true;
 		handduck.enabled = true;
 		enabled = false;
	
		 	
		 	goani.Play("DuckMove");
	}
}
