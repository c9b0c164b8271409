using UnityEngine;

/// <summary>
/// On the coloured AR animal while it is posed for a picture: a press on the animal drags it in the
/// camera's plane until release. The press on the picture button while posing only clears Is_TouchPicture.
/// </summary>
public class Touch_Move_Object : MonoBehaviour {

    public bool Is_PC;
    //按下拍照按鈕時設定，該次按下不移動角色
    public static bool Is_TouchPicture;

    private Ray ray;
    private RaycastHit hit;
    private bool Is_Touch, Is_Up, Is_Drag;
    private Vector3 Touch_Pos;      //觸控的螢幕座標
    private Vector3 Screen_Pos;     //角色的螢幕座標，z為與攝影機的距離
    private Vector3 Offset;         //按下點與角色位置的差

    //按下拍照按鈕進入擺姿勢的那次按下，不佔用之後的觸控
    void OnEnable () {
        Is_TouchPicture = false;
    }

    void Update () {
        if (Is_PC) { // is pc
            Touch_Pos = Input.mousePosition;
            Is_Touch = Input.GetMouseButtonDown(0);
            Is_Up = Input.GetMouseButtonUp(0);
        } else {    // is mobile
            Is_Touch = false;
            Is_Up = false;
            if (Input.touchCount == 1) {
                Touch_Pos = Input.GetTouch(0).position;
                Is_Touch = Input.GetTouch(0).phase == TouchPhase.Began;
                Is_Up = Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
            }
        }

        if (Is_Touch) {
            if (Is_TouchPicture) {
                //這次按下屬於拍照按鈕
                Is_TouchPicture = false;
            } else {
                ray = Camera.main.ScreenPointToRay(Touch_Pos);
                if (Physics.Raycast(ray, out hit, 100000) && hit.collider.gameObject == gameObject) {
                    Is_Drag = true;
                    Screen_Pos = Camera.main.WorldToScreenPoint(transform.position);
                    Offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Touch_Pos.x, Touch_Pos.y, Screen_Pos.z));
                }
            }
        }
        //角色跟著觸控點在攝影機平面上移動
        if (Is_Drag) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Touch_Pos.x, Touch_Pos.y, Screen_Pos.z)) + Offset;
        }
        if (Is_Up) {
            Is_Drag = false;
        }
    }
}
