/*
 * Closes the AR view when either GUI close texture is clicked. It plays a touch sound, shows the
 * P9_Control_Hide objects again, clears AR objects through the camera's AR_Show_Control, and
 * resets AR_Button_Control.
 */
using UnityEngine;

public class Current_hastily_stick_CloseButton : MonoBehaviour {
    public GUITexture Close_UI,Close_UI_1;
    public GameObject ar_button_control;
    public AudioSource Touch_Sound;
    public GameObject AR_Show_Control_Obj;

	// Use this for initialization
	void Start () {
        // Both objects are looked up by name once. Delect_Object needs both to exist.
        ar_button_control = GameObject.Find("AR_Button");
	    AR_Show_Control_Obj=GameObject.Find("ARCamera");
	}
	
	// Update is called once per frame
	void Update () {
        if (this.Close_UI != null && Input.GetMouseButtonDown(0) &&
            this.Close_UI.HitTest(Input.mousePosition))
        {
            Touch_Sound.Play();
            Delect_Object();
        }
        // Each texture is tested separately, so a click landing on both runs the close steps
        // twice.
        if (Close_UI_1 != null && Input.GetMouseButtonDown(0) &&
            Close_UI_1.HitTest(Input.mousePosition))
        {
            Touch_Sound.Play();
            Delect_Object();
        }
	}
    private void Delect_Object()//關閉時執行的動作
    {
        // These objects were hidden when the game was shown. They are re-enabled before the
        // control resets.
        for (int i = 0; i < ar_button_control.GetComponent<AR_Button_Control>().P9_Control_Hide.Length; i++)
        {
            ar_button_control.GetComponent<AR_Button_Control>().P9_Control_Hide[i].SetActive(true);
        }
        AR_Show_Control_Obj.GetComponent<AR_Show_Control>().Clear_Button();//AR物件清除
        ar_button_control.GetComponent<AR_Button_Control>().Close_Button_Control();//關閉AR一些事件
    }
}
