/*
 * Plays an intro clip, then a second clip, and then leaves for the start menu. Touch_number drives
 * the flow: the first tap loads clip 1, and the second stops playback and goes through the loading
 * scene. With no taps, clip 0 ending loads clip 1 and counts as a tap, and clip 1 ending loads the
 * start menu scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Start_Movie_Control : MonoBehaviour
{
    public bool Is_PC; //是否在 PC 操作

    public talvirel.MPMP Video_Script; //控制該物件播放的腳本
    public string[] Video_Play_Path; //要播放的影片名稱
    public string GO_StartMenu_Scene; //載入的場景名稱
    public string GO_Loading_Scene;

    Ray ray;   //  從正交相機中打出一條射線
    RaycastHit hit;  //  在場景中射出射線，用於取得點選到的集合物件。
    bool Is_Touch;
    bool Is_Go_Scene;

    /// <summary>
    /// Counts taps and clicks, plus one when clip 0 ends by itself, and is used to index
    /// Video_Play_Path.
    /// </summary>
    int Touch_number;
    int Get_Now_Time;
    bool Is_Play;
    bool Is_load;

    AsyncOperation asyn; //跳出此場景的物件
    AsyncOperation asy; //跳出此場景的物件

    void Awake ()
    {
        Video_Script.Load(Video_Play_Path[0]);
    }

    void Start()
    {
        Is_load = false;
        Is_Go_Scene = false;
        Touch_number = 0;
        Is_Play = true;

    }
    
    void Update ()
    {
        if (Is_PC)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Is_Touch = true;
                Touch_number++;
            }
            else
            {
                Is_Touch = false;
            }
        }
        else
        {
            // No tap this frame unless one finger begins below, also with two fingers or none.
            Is_Touch = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touchCount < 2)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        Is_Touch = true;
                        Touch_number++;
                    }
                    else
                    {
                        Is_Touch = false;
                    }
                }
            }
        }

        // Touch_number has already been incremented here, so the first tap loads
        // Video_Play_Path[1].
        if(Touch_number < 2 && Is_Touch == true)
        {
            Video_Script.Load(Video_Play_Path[Touch_number]); //根據點擊的數量放進影片

        }


        if (Touch_number > 1 && Is_Go_Scene == false && Is_Touch == true)
        {
            Video_Script.Stop();
            RunLoadingSecen();
        }

        if(Is_Play == true)
        {
            Get_Now_Time = Mathf.FloorToInt((float)Video_Script.GetCurrentPosition());
        }

        // Runs the frame after clip 0's end loaded clip 1: playback tracking resumes and the count
        // moves to 1, so the next clip end leads to the start menu.
        if (Is_Play == false && Is_load == true)
        {
            Is_Play = true;
            Touch_number++;
            Is_load = false;
        }


        if (Is_Touch == false && Video_Script.IsLoading() == false )
        {
            // Times are compared in whole seconds, so the end is reached once the position reaches
            // the floored duration.
            if(Get_Now_Time >= Mathf.FloorToInt(((float)Video_Script.GetDuration())) && Touch_number == 0)
            {
                Is_Play = false;
                Video_Script.Load(Video_Play_Path[1]);
                Get_Now_Time = 0;
                Is_load = true;
            }


            if ( Get_Now_Time >= Mathf.FloorToInt(((float)Video_Script.GetDuration())) && Touch_number > 0 && Is_Go_Scene == false)
            {
                Is_Go_Scene = true;
                SceneManager.LoadScene(GO_StartMenu_Scene);
            }
        }

        
    }

    IEnumerator Start_Menu_Scene() //執行緒
    {
        yield return null; //開始下一個迭代

        asyn = SceneManager.LoadSceneAsync(GO_StartMenu_Scene);
        asyn.allowSceneActivation = false; // 設定為不主動切換場景

    }

    void RunLoadingSecen()
    {
        Is_Go_Scene = true;
        // Hands the start menu scene name to Loading_Control before the loading scene opens.
        Loading_Control.GO_Scene_Number = GO_StartMenu_Scene;
        SceneManager.LoadScene(GO_Loading_Scene);
    }

    /// <summary>
    /// Reads asyn, so Start_Menu_Scene must have set it first; it activates one second after
    /// starting.
    /// </summary>
    IEnumerator Delay_Load()
    {
        yield return new WaitForSeconds(1.0f);
        asyn.allowSceneActivation = true; // 設定為主動切換場景
    }
}
