/*
 * Holds the reader's shared state: current page, language, page count, and whether narration or
 * recordings play. It also turns pages. Next_Page and Up_Page stop the audio, swap the visible
 * page object, update the story text and restart playback in the last mode used. Fun_Play_Audio
 * also calls Next_Page when a clip ends. A separate counter of Next_Page calls, capped at 11,
 * switches to a closing set of objects at 11 and back when Up_Page is pressed. Each frame the page
 * label is rebuilt from three language-specific text pieces.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fun_System : MonoBehaviour {

    /* 声明 - 页面号 - 语言号 - 播放标记 */
    public int                      This_Page;
    public int                      Language_Num;
    public bool                     Is_Play_Rector;

    /* 声明 - 一共多少页 - 每一页的语言有多少个 */
    /* 赋值 - 管理上 */
    public int                      All_Page;
    public int                      All_Length;

    /* 赋值 - 开始场景 */
    public GameObject               Start_BG;
    /* 赋值 - 开始场景动画的属性组件 */
    public Animator                 Start_Anim;
    /* 声明 - 判断玩家是否点击了开始触摸屏幕 */
    private bool                    Touch_Start;
    /* 声明 - 判断是否播放原声 还是 播放读取的声音 0为原声 */
    public int                      Play_Wav_or_Original;                                                     
    /* 赋值 - 播放的音频 */
    public Fun_Play_Audio           Fun_Play_Audio_CS;

    /* 赋值 - 页面 */
    public GameObject[]             Page_Obj;
    /* 赋值 - 按钮 */
    public GameObject               Next_Btn;
    public GameObject               Up_Btn;

    /* 下面是翻页显示文字的 */
    public Text                     this_Page_Text;                                                 
    public string[]                 Page_Text_1;                                                       
    public string[]                 Page_Text_2;                                                       
    public string[]                 Page_Text_3;

    /* 下面是往上翻页内容的 */
    public string[]                 Page_Story;
    public Text                     story_Text;
	/* 下面是点击角色动画重置用的 */
	public int						Re_Play_Anims;

    /* 计算点击下一页的和上一页 */
    private int Show_AtlastPage_int;
    /* 赋值 - 动画第十一页是 */
    public GameObject[]             Atlast_Page_Object;
    public Animator                 StartAll_UI_Anim;


    void Start () {

        
        /* 计算点击了下一页多少次 */
        Show_AtlastPage_int         = 0;
    }
	
	// Update is called once per frame
	void Update () {
        // For example, page index 2 of 10 gives Page_Text_1 + "3" + Page_Text_2 + "10" +
        // Page_Text_3 in the chosen language.
        this_Page_Text.text     =  Page_Text_1[Language_Num] +  (This_Page + 1) + Page_Text_2[Language_Num] + All_Page + Page_Text_3[Language_Num];
	}

    /// <summary>
    /// 点击任意点开始
    /// </summary>
    public void Start_FunRead() {
        // Touch_Start lets the opening animations start only on the first touch.
        if (!Touch_Start) {
            Start_Anim.Play("Start_BG", -1, 0);
            StartAll_UI_Anim.Play("Start_All_Ani", -1, 0);
            Touch_Start         = true;
        }
    }

    /// <summary>
    /// 下一页
    /// </summary>
    public void Next_Page() {
        if (This_Page + 1 < All_Page) {
            Fun_Play_Audio_CS.Stop_Audios();
            // Several pages may share one GameObject; it is swapped only when the next page uses a
            // different one.
            if(Page_Obj[This_Page] != Page_Obj[This_Page + 1]) {
                Page_Obj[This_Page].SetActive(false);
                This_Page++;
                Page_Obj[This_Page].SetActive(true); 
            }else {
                This_Page++;
            }
            // Story strings hold a literal backslash-n, turned here into a real line break.
            story_Text.text     = Page_Story[This_Page].Replace("\\n", "\n");
            if (Play_Wav_or_Original == 0) {
                Fun_Play_Audio_CS.Play_Original_Sound();
            }else if (Play_Wav_or_Original == 1) {
                Fun_Play_Audio_CS.Play_Wav_Audios();
            }
            Up_Btn.SetActive(true);
        }
        /* 新增 - 第11页 */
        if (Show_AtlastPage_int < 11) {
            Show_AtlastPage_int++;
        }

        // At 11, page object 10 is hidden and replaced by the Atlast_Page_Object set, and Next_Btn
        // disappears.
        if (Show_AtlastPage_int > 10) {
            Fun_Play_Audio_CS.Stop_Audios();
            Page_Obj[10].SetActive(false);
            Next_Btn.SetActive(false);
            for (int a = 0; a < Atlast_Page_Object.Length; a++) {
                Atlast_Page_Object[a].SetActive(true);
            }
            Up_Btn.SetActive(true);
        }
    }

    /// <summary>
    /// 上一页
    /// </summary>
    public void Up_Page() {
        // While the counter is 11 the page stays put; the block below restores page object 10
        // instead.
        if (This_Page > 0 && Show_AtlastPage_int < 11) {
            Fun_Play_Audio_CS.Stop_Audios();
            if (Page_Obj[This_Page] != Page_Obj[This_Page - 1]) {
                Page_Obj[This_Page].SetActive(false);
                This_Page--;
                Page_Obj[This_Page].SetActive(true); 
            }else {
                This_Page--;
            }
            story_Text.text     = Page_Story[This_Page].Replace("\\n", "\n");
            if (Play_Wav_or_Original == 0) {
                Fun_Play_Audio_CS.Play_Original_Sound();
            }else if (Play_Wav_or_Original == 1) {
                Fun_Play_Audio_CS.Play_Wav_Audios();
            }
            // Up_Btn hides only on the first page; Next_Btn is always shown again after moving
            // back.
            if (This_Page == 0) {
                Up_Btn.SetActive(false);
            }
            Next_Btn.SetActive(true);
        }
        

        // Leaving the closing screen replays the page's audio and shows page object 10 and Next
        // again.
        if (Atlast_Page_Object[0].activeSelf) {
            if (Play_Wav_or_Original == 0) {
                Fun_Play_Audio_CS.Play_Original_Sound();
            } else if (Play_Wav_or_Original == 1) {
                Fun_Play_Audio_CS.Play_Wav_Audios();
            }
            for (int b = 0; b < Atlast_Page_Object.Length; b++) {
                Atlast_Page_Object[b].SetActive(false);
            }
            Page_Obj[10].SetActive(true);
            Next_Btn.SetActive(true);
        }

        /* 新增 - 第11页 */
        if (Show_AtlastPage_int > 0) {
            Show_AtlastPage_int--;
        }
    }
	
	
	/* 播放动画 */
	public void ReAnimmationp(){
		Re_Play_Anims++;
	}
}
