/*
 * Starts loading a scene in the background from Awake and fills a bar as it goes, then shows a
 * button when loading is held just short of activation. A released click or single-finger tap lets
 * the scene activate, even if it comes before loading ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartUI_Scene_Control : MonoBehaviour
{
    public bool Is_PC;

    public string Set_Loading_Scene;
    public GameObject Show_Button;
    public Image Loading_Run_Bar;
    public GameObject Hide_Loading_Bar;

    bool Is_In;
    bool look;
    AsyncOperation asyn; //跳出此場景的物件

    void Awake ()
    {
        StartCoroutine(Load_Scene());
    }

    // Use this for initialization
    void Start ()
    {

	}
	
    void OnEnable()
    {
        // look makes activation happen once; both flags restart whenever the object is enabled.
        look = false;
        Is_In = false;
    }

	void Update ()
    {
        if (Is_PC)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Is_In = true;
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touchCount < 2)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        Is_In = true;
                    }
                }
            }
        }

        // The load operation exists only once the coroutine has run a frame; the tap waits for it.
        if (Is_In && !look && asyn != null)
        {
            asyn.allowSceneActivation = true;
            look = true;
        }
	}

    IEnumerator Load_Scene() //執行緒
    {
        yield return null; //開始下一個迭代

        asyn = SceneManager.LoadSceneAsync(Set_Loading_Scene);
        // With activation off, Unity holds progress at 0.9, and isDone stays false until a tap
        // allows activation.
        asyn.allowSceneActivation = false;

        // 載入中
        while (!asyn.isDone)
        {

            // Example: a progress of 0.45 fills half the bar, and 0.9 fills it.
            float run_progress = Mathf.Clamp01(asyn.progress / 0.9f );//把 0 ~ 1 的資料放進去
            Loading_Run_Bar.fillAmount = run_progress; //載入的程度
            if (run_progress == 1f)
            {
                Show_Button.SetActive(true);
                Hide_Loading_Bar.SetActive(false);
            }
            yield return null; //開始下一個迭代
        }
    }

}
