/*
 * Plays either the built-in narration for the current language and page or the user's recording
 * for the page, through one AudioSource, and keeps both buttons' animations in step. Each play
 * method is a toggle, and starting one clears the other's flag. A coroutine adds up frame time
 * against the expected length. If playback is still flagged when that time runs out, it resets the
 * buttons and calls Fun_System.Next_Page, which restarts playback in the same mode, so pages
 * advance on their own. Stop_Audios clears both flags, which ends the running count without
 * turning the page.
 */
using UnityEngine;
using System.Collections;

public class Fun_Play_Audio : MonoBehaviour {

    /* 赋值 - 决定自己读取的内容 还是 配置文件的内容 */
    public AudioSource          Play_AudioSource;

    /* 赋值 - 用来读取音频 */
    public Fun_Load_Wav         Fun_Load_Wav_CS;
    public subtitle_CS          subtitle_CS_CS;
    /* 声明 - 是否自课后的播放中 */
    private bool                Is_Wav_Plays;                   //标记请求

    /* 声明 - 是否原声播放中 - 还需要一个工具来辅助判断播放进度 - 于是创建数组 */
    /* 赋值 - 配置文件的读取 */
    public bool                 Is_Original_Sound_Plays;        //判断是否按下
    /// <summary>
    /// Indexed [language, page]; Start fills it from Fun_Set_Audio_JS, which needs All_Length
    /// entries with All_Page clips each.
    /// </summary>
    public AudioClip[,]         Original_Clip;
    public Fun_Set_Audio        Fun_Set_Audio_JS;

    /* 赋值 - 判断当前进度 */
    public Fun_System           Fun_System_CS;                  //用来判断当前显示语言和当前显示页数
    /* 赋值 - 播放条 */
    public Animator             Original_Btn_Anim;              //切换目标
    public Animator             Wav_Btn_Anim;
    /* 辅助判断播放进度 */
    public float                j;
    /// <summary>
    /// Seconds the count must reach before the page turns: the stored recording length for the
    /// user's clip, or the clip length for narration.
    /// </summary>
    public float                Plays_Times;                    //决定了语音播放时间


    void Start() {
        Original_Clip       = new AudioClip[Fun_System_CS.All_Length, Fun_System_CS.All_Page];

        for (int p = 0; p < Fun_System_CS.All_Length; p++) {
            for (int g = 0; g < Fun_System_CS.All_Page; g++) {
                Original_Clip[p, g] = Fun_Set_Audio_JS.Original[p].Audio_Clip[g];
            }
        }
    }

    /// <summary>
    /// 播放自己的声音
    /// </summary>
    public void Play_Wav_Audios() {
        if (!Is_Wav_Plays) {
            // With no recording for this page nothing happens and the buttons keep their state.
            if(Fun_Load_Wav_CS.Rector_Wav[Fun_System_CS.This_Page] != null) {

                Play_AudioSource.clip       = Fun_Load_Wav_CS.Rector_Wav[Fun_System_CS.This_Page];
                Plays_Times                 = Fun_Load_Wav_CS.Rector_Time[Fun_System_CS.This_Page];

                /* 把标记激活 - 可以运动了 */
                Play_AudioSource.Play();
                Is_Wav_Plays            = true;

                /* 负责角色动画 */
                Fun_System_CS.Is_Play_Rector         = true;
                // 1 makes Fun_System's page turns keep playing recordings on later pages.
                Fun_System_CS.Play_Wav_or_Original   = 1;
                
                
                /* 播放按钮 */
                Wav_Btn_Anim.Play("Play_Anim", -1, 0.0f);
                Original_Btn_Anim.Play("Play_Audio_Standby_Anim",-1,0.0f);

			
			
			
				/* 辅助计算声音的播放时间 */
				StopCoroutine("reciprocal");
				j = 0.0f;
				StartCoroutine("reciprocal");
			
			
			
                /* 重置 - 按钮 */
                Is_Original_Sound_Plays = false;
            }
        }else {
            // Clearing the flag makes the running count break at its next check without turning
            // the page.
            Play_AudioSource.Pause();
            Is_Wav_Plays            = false;
            
            Wav_Btn_Anim.Play("Play_Standby_Anim",-1,0.0f);
        }
    }

    /// <summary>
    /// 播放原声的声音
    /// </summary>
    public void Play_Original_Sound() {
        if (!Is_Original_Sound_Plays) {

            Play_AudioSource.clip       = Original_Clip[Fun_System_CS.Language_Num, Fun_System_CS.This_Page];
            
            /* 标记 */
            Play_AudioSource.Play();
            subtitle_CS_CS.Subtitl_set();
            Is_Original_Sound_Plays     = true;

            /* 负责角色动画 */
            Fun_System_CS.Is_Play_Rector        = false;
            // For example, a 4.5 s clip sets a 4.5 s count, about 270 frames at 60 fps.
            Plays_Times                         = Play_AudioSource.clip.length;
            Fun_System_CS.Play_Wav_or_Original  = 0;

            /* 辅助计算原声的播放时间 */
            StopCoroutine("reciprocal");
            j                       = 0.0f;
            StartCoroutine("reciprocal");

            /* 播放按钮 */
            Original_Btn_Anim.Play("Play_Audio", -1, 0.0f);
            Wav_Btn_Anim.Play("Play_Standby_Anim",-1,0.0f);

            /* 重置 - 按钮 */
            Is_Wav_Plays            = false;
            // Increments Fun_System's Re_Play_Anims counter.
            Fun_System_CS.ReAnimmationp();

        }else {
            Play_AudioSource.Stop();
            Is_Original_Sound_Plays = false;

            /*播放按钮*/
            Original_Btn_Anim.Play("Play_Audio_Standby_Anim",-1,0.0f);
        }
    }

    /// <summary>
    /// 停止声音
    /// </summary>
    public void Stop_Audios() {
        Play_AudioSource.Stop();
        /*标记*/
        Is_Original_Sound_Plays = false;
        Is_Wav_Plays            = false;

        /*播放按钮*/
        Original_Btn_Anim.Play("Play_Audio_Standby_Anim", -1, 0.0f);
        Wav_Btn_Anim.Play("Play_Standby_Anim",-1,0.0f);
    }

    /// <summary>
    /// 循环函数 - 跟踪是否播放完成 - 完成触发跳转
    /// </summary>
    IEnumerator reciprocal() {
        j       = 0.0f;
        // j grows by each frame's deltaTime until it reaches Plays_Times, and the loop breaks
        // early once neither flag is set.
        while (j < Plays_Times) {

            if(!Is_Original_Sound_Plays && !Is_Wav_Plays) {
                break;
            }

            /* 暂停一帧再走 */
            yield return 1;
            j += Time.deltaTime;
        }

        // Only a count that ran out with a flag still set turns the page; stopped or paused
        // playback does not.
        if (Is_Original_Sound_Plays || Is_Wav_Plays) {
            Is_Original_Sound_Plays     = false;
            Is_Wav_Plays                = false;

            Original_Btn_Anim.Play("Play_Audio_Standby_Anim",-1,0.0f);
            Wav_Btn_Anim.Play("Play_Standby_Anim",-1,0.0f);
            Fun_System_CS.Next_Page();
        }
    }
}
