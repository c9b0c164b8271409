/*
 * Plays a video when a tracked image target is seen and no other AR mode is showing. Start fetches
 * a text file whose contents replace DMVideo_Path. Update starts Play_Video once per showing,
 * guarded by Is_Show. Play_Video first checks that the URL can be reached, then loads it into the
 * MPMP player. Clear_DMInfo resets the flags so the video can play again, and the static DM_Show
 * exposes that state to other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using talvirel;
using Vuforia;


public class DM_Video_Manager : MonoBehaviour
{

    public GameObject DM_ImageTarget, DM_Video_Show;
    public MPMP DMVideo_Control;
    public string DMVideo_Path;
    public GameObject Not_NetWork_LoadVideo_Prompt;
    public Text Not_NetWork_LoadVideo_PromptText;
    public RawImage Video_UI;

    private bool Is_Show;
    public static bool DM_Show;

    IEnumerator Start()
    {//載入網路資源 透過網址

        UnityWebRequest getyoutubeurl = UnityWebRequest.Get("http://files.example/user/shared/AR童書Youtube網址轉換/youtube_urlmp4.txt");
        yield return getyoutubeurl.Send();
        if (!getyoutubeurl.isError) DMVideo_Path = getyoutubeurl.downloadHandler.text; // 失敗時保留 Inspector 網址
    }

    void Update()
    {

        // All three static flags must be false and the target TRACKED. Is_Show keeps this from
        // starting another coroutine every frame while tracking continues.
        if (!New_Capture_Camera.Show_AR_Color && !Magic_Card_Control.Show_Environment_Card && !Magic_Card_Control.Animail_Card_Card && DM_ImageTarget.GetComponent<TrackableBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED && Is_Show == false)
        {//當回復相機模式 魔法卡 ARColor與DMINFO都沒開

            Is_Show = true;
            DM_Show = true;
            StartCoroutine(Play_Video());
        }
        //判斷如果現在正在撥放影片，就關掉網路提示
        if (DMVideo_Control.IsPlaying() && Not_NetWork_LoadVideo_Prompt.activeSelf)
        {
            Not_NetWork_LoadVideo_Prompt.SetActive(false);
        }
    }
    IEnumerator Play_Video()
    {
        yield return null;
        // The URL is requested first only as a reachability check; its body is not used, and the
        // player then loads the same URL itself.
        UnityWebRequest checkurl = UnityWebRequest.Get(DMVideo_Path);
        yield return checkurl.Send(); // isError is known only once the request is done
        if (!Is_Show) yield break; // Clear_DMInfo 在等待中關掉了
        // The prompt is shown in both cases; Update hides it once the player reports it is
        // playing.
        Not_NetWork_LoadVideo_Prompt.SetActive(true);
        if (checkurl.isError)
        {
            Not_NetWork_LoadVideo_PromptText.text = "網路尚未連線";
        }
        else
        {
            Not_NetWork_LoadVideo_PromptText.text = "影片載入中......";
            // Destroys the player's previous video texture before the new load.
            Destroy(DMVideo_Control.GetVideoTexture());   //釋放video2d
            Resources.UnloadUnusedAssets();
            DM_Video_Show.SetActive(true);
            DMVideo_Control.Load(DMVideo_Path);   //撥放影片
        }
    }


    public void Clear_DMInfo()
    {//清空DMINFO
        Not_NetWork_LoadVideo_Prompt.SetActive(false);
        Is_Show = false;
        DM_Show = false;
        DMVideo_Control.Stop();
        DM_Video_Show.SetActive(false);
    }

}
