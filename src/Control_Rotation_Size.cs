using UnityEngine;

/// <summary>
/// A tap on an animal tagged "Rotation_Size" selects it, shows the panel and plays its tap sound and
/// motion. While it is selected, a drag turns it about its up axis (horizontal) and resizes it
/// (vertical).
/// </summary>
public class Control_Rotation_Size : MonoBehaviour {

    public bool Is_PC;
    public GameObject Rotation_Size_UI;         //選取動物後顯示的面板
    public float Rotation_Speed = 0.5f;         //每像素轉動的角度
    public float Size_Speed = 0.002f;           //每像素縮放的比例

    private static Control_Rotation_Size Control_Rotation_Size_CS;
    private GameObject Select_Animal;           //選取的動物
    private Ray ray;
    private RaycastHit hit;
    private bool Is_Touch, Is_Up, Is_Drag;
    private Vector3 Touch_Pos, Last_Pos;

    void Awake() {
        Control_Rotation_Size_CS = this;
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
            ray = Camera.main.ScreenPointToRay(Touch_Pos);
            //點到動物：選取、顯示面板、播放聲音與動作
            if (Physics.Raycast(ray, out hit, 100000) && hit.collider.tag == "Rotation_Size") {
                Select_Animal = hit.collider.gameObject;
                Rotation_Size_UI.SetActive(true);
                Select_Animal.GetComponent<Touch_AnimationSound>().Play_Animal_Sound_Animation();
            }
            Is_Drag = true;
            Last_Pos = Touch_Pos;
        }
        //拖曳：左右轉動、上下縮放
        if (Is_Drag && Select_Animal != null) {
            Select_Animal.transform.Rotate(Vector3.up, -(Touch_Pos.x - Last_Pos.x) * Rotation_Speed);
            Select_Animal.transform.localScale *= 1 + (Touch_Pos.y - Last_Pos.y) * Size_Speed;
        }
        Last_Pos = Touch_Pos;
        if (Is_Up) {
            Is_Drag = false;
        }
    }

    //關閉面板並取消選取
    public static void Close_UI() {
        Control_Rotation_Size_CS.Rotation_Size_UI.SetActive(false);
        Control_Rotation_Size_CS.Select_Animal = null;
    }
}
