/*
 * Drives the AR button scene in stages. First it scans until any page or card target is tracked,
 * then switches Vuforia to two simultaneous targets. Next it waits for a matching page and card
 * pair plus a collider flag before spawning content. After that it keeps the spawned content and
 * music tied to tracking and reveals the game when the time animation ends. Close_Button_Control
 * resets all of this so the scan can start again.
 */
using UnityEngine;

public class AR_Button_Control : MonoBehaviour {
    public bool Close_Detection;
    public static bool Start_ARButton;//可讓第二台開啟事件
    public GameObject[] Page_ImageTarget,Card_ImageTarget,P9_Control_Hide,Hide_ImageTarget_Object,Add_Show_Object,Page_dis,Card_dis;
    public Camera Check_Cam;
    public AudioSource Play_Start_Home_Narration, Play_Home_BackgroundMusic;
    public GameObject[] Get_Add_Object;
    public GameObject Prompt_UI,AR_Camera,TimeAnimation_Object;
    public Animator TimeAnimation;
    private Vector3 Set_Page_ImageTarget_Pos,Card_ImageTarget_Pos;
    private bool Is_Add,Is_Show;
    private int hide_imagetarget_int = 0;
    private bool Is_Play_BackgroundMusic = false,Is_Show_Game=false;
    public static bool One_show = false;

	// Use this for initialization
	void Start () {
	    
	}
    /// <summary>
    /// Re-enabling the component clears per-session flags. The static Start_ARButton is not cleared
    /// here.
    /// </summary>
    void OnEnable()
    {
        Close_Detection = false;
        One_show = false;
        Is_Show = false;
        Is_Add = false;
        Is_Play_BackgroundMusic = false;
        Is_Show_Game = false;
    }
    
	// Update is called once per frame
	void Update () {
            // The scan pauses while another mode owns the camera, and once Close_Detection is set.
            if (!New_Capture_Camera.Show_AR_Color && !Magic_Card_Control.Show_Environment_Card && !Magic_Card_Control.Animail_Card_Card && !Puzzle_Control.Is_Target_Puzzle && !Close_Detection)
            {
                //一開始偵測的事件，只有把其中一個辨識出來就會偵測
                for (int i = 0; i < Page_ImageTarget.Length; i++)
                {
                    // Card_ImageTarget is read at each index of Page_ImageTarget, so it must be at
                    // least as long.
                    if (Page_ImageTarget[i].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED
                        || Card_ImageTarget[i].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED)
                    {
                        
                        // Camera-centred world mode with tracking limited to two targets lets one
                        // page and one card be tracked together. Close_Detection then stops this
                        // scan from repeating every frame.
                        ARController.SetMaxTrackImageTargets(2);
                        Vuforia.VuforiaARController.Instance.SetWorldCenterMode(Vuforia.VuforiaARController.WorldCenterMode.CAMERA);
                        Vuforia.VuforiaARController.Instance.UpdateState(true,false);
                        Close_Detection = true;
                        Start_ARButton = true;
                        
                    }
                }
            }
            if (Start_ARButton)
            {      
                // Both targets of a pair must be tracked in the same frame. Index 0 is the home
                // pair and index 1 is the time pair.
                if (Page_ImageTarget[0].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED
                    && Card_ImageTarget[0].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED)
                {
                    Check(0);
                }
                if (Page_ImageTarget[1].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED
                    && Card_ImageTarget[1].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED)
                {
                    Check(1);
                }
                // After spawning, the home object is shown only while page 0 is tracked.
                // Background music starts on the first tracked frame. When tracking is lost, the
                // music and the narration stop.
                if (Is_Add)
                {
                    if (Page_ImageTarget[0].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED && Get_Add_Object[0] != null)
                    {
                        Get_Add_Object[0].SetActive(true);
                        if (!Is_Play_BackgroundMusic)
                        {
                            Is_Play_BackgroundMusic = true;
                            Play_Home_BackgroundMusic.Play();
                        }

                    }
                    else if (Page_ImageTarget[0].GetComponent<Vuforia.TrackableBehaviour>().CurrentStatus != Vuforia.TrackableBehaviour.Status.TRACKED && Get_Add_Object[0] != null)
                    {
                        Get_Add_Object[0].SetActive(false);
                        if (Is_Play_BackgroundMusic)
                        {
                            Is_Play_BackgroundMusic = false;
                            Play_Home_BackgroundMusic.Stop();
                            Play_Start_Home_Narration.Stop();
                        }
                    }

                    // normalizedTime above 1.0 means the Time1 state has played through once.
                    // Is_Show_Game limits the game reveal to a single run.
                    if (TimeAnimation.GetCurrentAnimatorStateInfo(0).IsName("Time1"))
                    {
                        if (TimeAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !Is_Show_Game)
                        {
                            Is_Show_Game = true;
                            TimeAnimation_Object.SetActive(false);
                            Get_Add_Object[1] = (GameObject)Instantiate(Add_Show_Object[1]);
                            // The AR camera's listener is muted once the game object is spawned.
                            // Close_Button_Control turns it back on.
                            AR_Camera.GetComponent<AudioListener>().enabled = false;
                            for (int i = 0; i < P9_Control_Hide.Length; i++)
                            {
                            P9_Control_Hide[i].SetActive(false);
                            }
                        }

                    }
                }
            }
    }

    /// <summary>
    /// Acts only while a collider flag is set. Is_Add allows a single spawn per session, so if both
    /// pairs are tracked in one frame, only pair 0 spawns.
    /// </summary>
    void Check(int number)
    {
        if (AR_Button_Collider.Is_TouchHome || AR_Button_Collider.Is_TouchP9 )
        {
           
            if (!Is_Add)
            {   
                if (number == 0)
                {
                    Is_Add = true;
                    Get_Add_Object[number] = (GameObject)Instantiate(Add_Show_Object[number]);
                    // Passing false keeps the prefab's local transform relative to the page
                    // target.
                    Get_Add_Object[number].transform.SetParent(Page_ImageTarget[0].transform, false);
                    Play_Start_Home_Narration.Play();
                }
                else
                {
                    // Pair 1 only starts the time animation. The game is spawned later by Update
                    // once that animation finishes.
                    Is_Add = true;
                    TimeAnimation_Object.SetActive(true);
                }
                
                
            }

        }
    }
    /// <summary>
    /// Clears every flag, including the static ones, so the next Update scans for targets again.
    /// </summary>
    public void Close_Button_Control()
    {
        Close_Detection = false;
        Start_ARButton = false;
        One_show = false;
        Prompt_UI.SetActive(false);
        Is_Add = false;
        Is_Show_Game = false;
        Is_Play_BackgroundMusic = false;
        Play_Home_BackgroundMusic.Stop();
        Play_Start_Home_Narration.Stop();
        AR_Camera.GetComponent<AudioListener>().enabled = true;
        AR_Camera.GetComponent<AR_Show_Control>().Show_ImageTarget();
        // Each spawned object is destroyed, with an unused-asset unload after each destroy. Null
        // slots are skipped.
        for (int i = 0; i < Get_Add_Object.Length; i++)
        {
            if (Get_Add_Object[i] != null)
            {
                Destroy(Get_Add_Object[i]);
                Resources.UnloadUnusedAssets();

            }
        }
    }
}
