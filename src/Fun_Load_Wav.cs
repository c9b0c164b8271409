/*
 * Starts one load per page for recorded WAV files named Wav_Name plus the page index in the
 * persistent data folder, then polls them each frame until each has finished or failed. A finished
 * load fills Rector_Wav for that page and reads its stored length from PlayerPrefs into
 * Rector_Time, which Fun_Play_Audio later uses. Each frame the record button is greyed out when
 * the current page has no clip.
 */
using UnityEngine;
using UnityEngine.UI;
public class Fun_Load_Wav : MonoBehaviour {

    /* 赋值 - 仪表盘 */
    public Fun_System           Fun_System_CS;


    /* 声明 - 读取声音用 */
    public string               Wav_Name;
    public float[]              Rector_Time;
    public AudioClip[]          Rector_Wav;
    private bool[]              Is_Loadings;
    private bool                Is_All_Loads;
    private WWW[]               Load_Audio_www;
    private int                 i;
    /* 赋值 - 按钮 */
    public Image                Wav_Btn;

    // Use this for initialization
    void Start () {
        // Sized by Fun_System's All_Page, which must be set before this Start runs; Rector_Wav and
        // Rector_Time are not allocated here and must hold at least All_Page entries.
        Load_Audio_www          = new WWW[Fun_System_CS.All_Page];
        Is_Loadings             = new bool[Fun_System_CS.All_Page];

        for (int o = 0; o < Fun_System_CS.All_Page; o++) {
            Load_Audio_www[o]   = new WWW("file://" + Application.persistentDataPath + "/"+ Wav_Name + o +".wav");
        }

        Is_All_Loads            = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!Is_All_Loads) {
            for (int pp = 0; pp < Fun_System_CS.All_Page; pp++) {
                if (Load_Audio_www[pp].isDone) {
                    // Is_Loadings marks a page as handled so each clip is read once; a failed load
                    // is also marked handled and leaves that page's clip null.
                    if (string.IsNullOrEmpty(Load_Audio_www[pp].error) && !Is_Loadings[pp]) {
                        Rector_Wav[pp]          = Load_Audio_www[pp].GetAudioClipCompressed();
                        // GetFloat returns 0 when the key is absent.
                        Rector_Time[pp]         = PlayerPrefs.GetFloat(Wav_Name + "Time_" + pp);
                        Is_Loadings[pp]         = true;
                    }else if (!string.IsNullOrEmpty(Load_Audio_www[pp].error) && !Is_Loadings[pp]) {
                        Is_Loadings[pp]     = true;
                    }
                }
            }

            // Assume all pages are handled, then clear the flag at the first one still pending;
            // once it stays set, polling stops.
            Is_All_Loads    = true;
            for (int ll = 0; ll < Fun_System_CS.All_Page; ll++) {
                if (!Is_Loadings[ll]) {
                    Is_All_Loads    = false;
                    break;
                }
            }
        }

        if (Rector_Wav[Fun_System_CS.This_Page] == null) {
            // Grey and partly transparent when there is nothing to play, opaque white otherwise.
            Wav_Btn.color = new Color32(100, 100, 100, 100);
        }else if (Rector_Wav[Fun_System_CS.This_Page] != null) {
            Wav_Btn.color = new Color32(255, 255, 255, 255);
        }
	}
}
