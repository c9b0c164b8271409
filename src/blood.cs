/*
 * Draws a health bar with immediate-mode GUI. Start converts every position and size from a
 * 1024x768 layout to the current screen. Each OnGUI reads GuideEnd.bloodvaule and sets the visible
 * width w to that value out of 5. While open is true, it draws the bar, a light strip and a
 * numeric label.
 */
using UnityEngine;


[System.Serializable]
public class blood : MonoBehaviour {


	public Texture2D bloodbarlighttexture;	
	public Texture2D bloodbartexture;	
	
	 
	public float Value;
	
	public float bartexturew = 234;
	public int bartextureh = 46;
	
	public int barlighttexturew = 222;
	public int barlighttextureh = 8;
	
	
				
			
	public float x;
     
    public float y;
    
	public float lx;
     
    public float ly;
    
    	public float tx;
     
    public float ty;
	
	public GUIStyle mystyle;
	
    public float w;
    
    public bool open;
  
		
public virtual void Start () {
	GUIposition();	
	open = false;
	}
	// Update is called once per frame
	public virtual void Update () {
	}
	  
	  public virtual void GUIposition () {
	x = x * Screen.width / 1024;
	 y = y * Screen.height / 768;
	 lx = lx * Screen.width / 1024;
	 ly = ly * Screen.height / 768;
	 tx = tx * Screen.width / 1024;
	 ty = ty * Screen.height / 768;
	 
		 bartexturew = bartexturew * Screen.width / 1024;
		  // bartextureh is an int, so the result truncates: 46 on a 1080-high screen gives 64, not
		  // 64.69.
		  bartextureh = bartextureh * Screen.height / 768;
		   
		 barlighttexturew = barlighttexturew * Screen.width / 1024;
		  barlighttextureh = barlighttextureh * Screen.height / 768;
		  
		  w = w * Screen.width / 1024;
	  }
	
	public virtual void OnGUI() {
	Value = GuideEnd.bloodvaule;
	if (w<= bartexturew){	  
	 	// w is refreshed only while it does not exceed bartexturew. A Value of 3 with a
	 	// 438.75-wide bar gives 263.25.
	 	w = Value/5*bartexturew;
	 	}
		
	 if (open == true){
		// The group's floored width clips the full-width texture drawn inside it, so the bar
		// shortens instead of squashing.
		GUI.BeginGroup(new Rect(x, y,  Mathf.FloorToInt(w), bartextureh));
		GUI.DrawTexture (new Rect(0,0,bartexturew,bartextureh), bloodbartexture);
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(lx, ly, barlighttexturew,barlighttextureh));
		GUI.DrawTexture (new Rect(0,0,barlighttexturew,barlighttextureh), bloodbarlighttexture);
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(tx, ty, bartexturew,bartextureh));
		GUI.Label(new Rect(0, 0, bartexturew, bartextureh), Mathf.FloorToInt(Value).ToString() +"/5", mystyle);
		GUI.EndGroup();
	}
}
}
