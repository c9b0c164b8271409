/*
 * Drives a loading screen. Each time the object is enabled it hooks SceneManager.sceneLoaded. On
 * the first load event after that, it reads the static GO_Scene_Number, spawns a matching
 * loading-animation prefab from Resources under Loading_Animation, and loads the named scene
 * asynchronously while filling this object's Image. Activation is held back until loading reaches
 * its ready point; at that moment the handler is unhooked and unused assets are released.
 * "CardPlay_GameMenu" is redirected to load "GameMenu".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading_Control : MonoBehaviour
{
    public GameObject Loading_Animation;

    //如果直接把物件放進迴圈內會出現誤差
    public string[] LoadingUI_Object;

    bool Is_in=false;

    private GameObject add_UI;

    public static string GO_Scene_Number;

    public static string CardPlay_String;

    private void Awake()
    {
    }
    private void Start()
    {
        
    }
    private void OnEnable()
    {
        // Cleared on each enable, so one load runs per enable.
        Is_in = false;
        SceneManager.sceneLoaded += OnScenein;
    }
    // Update is called once per frame
    void Update()
    {
    }
    //當場景時
    public void OnScenein(Scene scene, LoadSceneMode loadmod)
    {
        //執行一次
        if (Is_in == false)
        {
            Is_in = true;
            //檢測到字串的關要加哪一個被忘記到的東西
            if (Loading_Control.GO_Scene_Number != "Start_UI_Menu" && Loading_Control.GO_Scene_Number != "CardPlay_GameMenu") {
                // A name not listed here gets no animation but is still loaded below.
                switch (Loading_Control.GO_Scene_Number)
                {
                    case "Read":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[0]));
                        break;
                    case "Recording":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[1]));
                        break;
                    case "GameMenu":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[2]));
                        break;
                    case "AR_Color":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[3]));
                        break;
                    case "CaptureScene":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[4]));
                        break;
                    case "SoundMatchGame":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[5]));
                        break;
                    case "CardMatchGame":
                        StartCoroutine(Add_Loading_Ani(LoadingUI_Object[5]));
                        break;
                }
                StartCoroutine(Scene_Loading(Loading_Control.GO_Scene_Number));
            }
            else if(Loading_Control.GO_Scene_Number == "Start_UI_Menu"&& Loading_Control.GO_Scene_Number != "CardPlay_GameMenu")
            {
                StartCoroutine(Add_Loading_Ani(LoadingUI_Object[5]));
                StartCoroutine(Scene_Loading(Loading_Control.GO_Scene_Number));
            }
            if (Loading_Control.GO_Scene_Number == "CardPlay_GameMenu")
            {
                StartCoroutine(Add_Loading_Ani(LoadingUI_Object[5]));
                StartCoroutine(Scene_Loading("GameMenu"));
            }
        }
    }
    //場景加載跟進度條控制
    IEnumerator Scene_Loading(string number)
    {
        yield return new WaitForEndOfFrame();
        SingletonObject<SoundManager>.Instance.StopAllSound();
        AsyncOperation asyn = SceneManager.LoadSceneAsync(number);
        // With activation off, the reported progress stops at 0.9 until activation is allowed.
        asyn.allowSceneActivation = false;
        while (!asyn.isDone)
        {
            // Dividing by 0.9 maps progress to a 0–1 fill; e.g. progress 0.45 gives 0.5.
            float run_progress = Mathf.Clamp01(asyn.progress / .9f);
            GetComponent<UnityEngine.UI.Image>().fillAmount = run_progress;

            if (run_progress == 1.0f)
            {
                GetComponent<UnityEngine.UI.Image>().fillAmount = 1.0f;
                asyn.allowSceneActivation = true;
                // Unhooked before the new scene activates, so its sceneLoaded event does not
                // re-enter OnScenein.
                SceneManager.sceneLoaded -= OnScenein;
                Resources.UnloadUnusedAssets();
            }
            yield return null;
        }
    }
    //事件控制跟你加入的東西都要由這邊在生成
    IEnumerator Add_Loading_Ani(string obj)
    {
        ResourceRequest request;//for Loading obj
        request = Resources.LoadAsync("Loading_UI/" + obj, typeof(GameObject));
        yield return request;
        // add_UI keeps only the most recent instance.
        add_UI = Instantiate((GameObject)request.asset) as GameObject;
        add_UI.transform.SetParent(Loading_Animation.transform, false);
    }
    
}
