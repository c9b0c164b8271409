using UnityEngine;

/// <summary>
/// On the AR camera: puts back the scene's number of simultaneously tracked image targets when an
/// AR mode closes, and clears every AR mode for the close button.
/// </summary>
public class AR_Show_Control : MonoBehaviour {
    //場景設定的同時追蹤ImageTarget數量；各模式開始時會改成1或2
    public int Max_ImageTarget = 1;
    //場景中的各AR模式
    public Magic_Card_Control Magic_Card_Control_CS;
    public New_Capture_Camera New_Capture_Camera_CS;
    public DM_Video_Manager DM_Video_Manager_CS;

    //重新控制攝影機內ImageTarget的數量
    public void Show_ImageTarget() {
        ARController.SetMaxTrackImageTargets(Max_ImageTarget);
    }

    //AR物件清除
    public void Clear_Button() {
        Magic_Card_Control_CS.Clear_Object();
        New_Capture_Camera_CS.Button_Clean();
        DM_Video_Manager_CS.Clear_DMInfo();
    }
}
