/*
 * Shows timed subtitle lines from subtitle_JSs for the current page and language while
 * Fun_Play_Audio_CS reports the original sound playing. Subtitl_set rearms the sequence, and
 * subtitle_Open_Close toggles the text and its button sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class subtitle_CS : MonoBehaviour
{
    public subtitle_JS[] subtitle_JSs;
    public Fun_Play_Audio Fun_Play_Audio_CS;
    public Fun_System Fun_System_CS;

    float times;

    public int this_Line;

    public Text subtitle_Text;

    int Text_All_Line;

    float Re_Times;

    public Image subtitle_Btn_Img;
    public Sprite[] subtitle_Btn_Sprite;

    void Update()
    {
        
        if (Fun_Play_Audio_CS.Is_Original_Sound_Plays) {

            // Re_Times is never reset between lines, so each settime entry is a cumulative time;
            // e.g. {2, 5} shows the first line at 2 s and the second at 5 s.
            if (Re_Times < times)
            {
                Re_Times += Time.deltaTime;
            }
            else
            {
                this_Line += 1;
                if (this_Line < Text_All_Line)
                {
                    show_Text();
                    times = subtitle_JSs[Fun_System_CS.This_Page].languagetexttime[Fun_System_CS.Language_Num].settime[this_Line];
                    show_Text();
                }
                else {
                    show_Text();
                    // Stepping back keeps the last line on screen, and it is re-shown every frame
                    // after the final time.
                    this_Line -= 1;
                }
                
            }
        }
    }

    public void Subtitl_set()
    {
        Re_Times = 0;
        this_Line = 0;
        
        subtitle_Text.text = String.Empty;
        Text_All_Line = subtitle_JSs[Fun_System_CS.This_Page].languagetexttime[Fun_System_CS.Language_Num].settime.Length;
        times = subtitle_JSs[Fun_System_CS.This_Page].languagetexttime[Fun_System_CS.Language_Num].settime[this_Line];
    }
    public void show_Text() {
        // Reads the entry before this_Line, so this_Line must be at least 1.
        subtitle_Text.text = subtitle_JSs[Fun_System_CS.This_Page].languagetexttime[Fun_System_CS.Language_Num].subtittle_Text[this_Line-1];
    }
    public void subtitle_Open_Close() {
        subtitle_Text.gameObject.SetActive(!subtitle_Text.gameObject.activeSelf);
        if (subtitle_Btn_Img.sprite == subtitle_Btn_Sprite[0])
        {
            subtitle_Btn_Img.sprite = subtitle_Btn_Sprite[1];
        }
        else {
            subtitle_Btn_Img.sprite = subtitle_Btn_Sprite[0];
        }
    }
}
