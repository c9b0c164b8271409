using UnityEngine;

public class Fun_Start_Anim : MonoBehaviour {

    /* 赋值 - 开始场景 */
    public GameObject           Start_BG;
    /* 赋值 - 播放的音频 */
    public Fun_Play_Audio       Fun_Play_Audio_CS;
    /* 赋值 - 开始场景UI */
    public GameObject           StartAll_UI;

	/// <summary>
    /// 动画播放完触发 - 播放声音 - 关闭遮罩
	/// </summary>
    public void Start_Anim_End() {
        // Animation event at the end of the intro: start narration for the current page and hide
        // the intro screens.
        Fun_Play_Audio_CS.Play_Original_Sound();
        Start_BG.SetActive(false);
        StartAll_UI.SetActive(false);
    }
}
