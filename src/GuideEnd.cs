/*
 * Drives the end of a guide sequence from mouse or touch input every frame. Releasing on
 * teachingGUI plays this object's animation, Guidefish and every startani animation, then disables
 * teachingGUI. Skip and close presses count only after that, since both test !teachingGUI.enabled.
 * Skip, or the static GuideGUI.opendie flag set by GuideGUI.senddie, destroys dieobj and shows
 * hideobj, while close destroys the object looked up by name in Start. Start also resets the
 * shared static bloodvaule to 5, which blood reads on each OnGUI.
 */
using UnityEngine;

[System.Serializable]
public class GuideEnd : MonoBehaviour {
    private int index = 0;
    public bool Is_PC;
    public GUITexture teachingGUI;	
	public Animation Guidefish;	
	public GameObject dieobj;
	public GameObject hideobj;
	public GUITexture skipGUI;	
	public GameObject fishobj;	
	public GUITexture duckhead;	
	public Texture duckheadtexture;	
	public Animation GUIAni;	
	public AudioSource diesound;	
	public GameObject[] startani;
	public GameObject stopobj;	
	public GUITexture closeGUI;	
	public GameObject allDestroy;	
	public SpriteRenderer guidemask;
	public GUITexture titlemask;	
	public AudioSource Touch_Sound;
	
	[System.NonSerialized]
	public static float bloodvaule;
    
    public virtual void Awake () {
	}
	 
    // Use this for initialization
    public virtual void Start () {
    	// GameObject.Find returns null when no active object has this name, and it replaces any
    	// value set in the inspector.
    	allDestroy = GameObject.Find("DuckCurrenthastilystick_Guide(Clone)");
        hideobj.SetActive(false);
        // Five is the full value: blood draws the bar as bloodvaule/5 of its width and labels it
        // out of 5.
        bloodvaule = 5;
    }
    // Update is called once per frame
    public virtual void Update () {
	if (Input.GetMouseButtonUp(0 ) && teachingGUI.HitTest(Input.mousePosition)) { 
			    Touch_Sound.Play();
	        gameObject.GetComponent<Animation>().Play();	       
	        Guidefish.Play();
	       	for(index=0;index<startani.Length;index++){
        		startani[index].GetComponent<Animation>().Play();
       		}
       		teachingGUI.enabled = false;
        }	
 	if (Input.GetMouseButtonDown(0 ) && skipGUI.HitTest(Input.mousePosition)  && !teachingGUI.enabled) { 
 				Touch_Sound.Play();
 				GameObject.Destroy(dieobj);	
       			hideobj.SetActive(true);
       			Resources.UnloadUnusedAssets();
        } 
       	if(GuideGUI.opendie){
       		GameObject.Destroy(dieobj);	
       		hideobj.SetActive(true);
			Resources.UnloadUnusedAssets();	
      }      
      if (Input.GetMouseButtonDown(0 ) && closeGUI.HitTest(Input.mousePosition) && !teachingGUI.enabled) { 
      	Touch_Sound.Play();
   		GameObject.Destroy(allDestroy);
 		Resources.UnloadUnusedAssets();	
 		// Pressing shrinks the close button to 0.01 in x and y, and the release branch below sets
 		// both to 0.
 		closeGUI.transform.localScale = new Vector3(0.01f, 0.01f, 1);
       } else if (Input.GetMouseButtonUp(0 ) && closeGUI.HitTest(Input.mousePosition)) { 
 		closeGUI.transform.localScale = new Vector3(0, 0, 1);
       }
        }  
    public virtual void duckdie() {
   		   	for(index=0;index<startani.Length;index++){
        		startani[index].SetActive(false);
       		}
       		duckhead.texture = duckheadtexture;
 	 		fishobj.SetActive(true);
 	 		GUIAni.Play();
	 		diesound.Play();
	 		stopobj.SetActive(true);
	 		guidemask.enabled = false;
   }
      public virtual void die() {
        }    
}
