/*
 * Moves a cow model between its own card and the environment card, following the static flag
 * Magic_Card_Control.Is_Show_Environment_object. In card mode it spawns an effect copy, restarts
 * the Breathe clip and snaps the cow to the card origin. In environment mode it places the cow at
 * the start node and plays an entry clip. When that clip ends, Move_pos walks the cow to the
 * drinking node each frame until it is within dis, then starts Drink_water. The private flags keep
 * each setup to one run per change of mode, and OnEnable clears them.
 */
using UnityEngine;

public class Cow_Status : MonoBehaviour
{
    public GameObject Cow_Card_ImageTarget;//動物的位置物件
    public GameObject Environment_Card_ImageTarget;//偵測圖片的位置物件
    public Animator Show_Down_Animation;//動畫控制
    public GameObject Cow_Animation;//動畫物件
    public Renderer[] Cow_Material;//材質控制
    public GameObject Cow_Drinking_pos;//牛喝水位置
    public GameObject Cow_Start_Pos;//牛初始位置
    public float Move_Speed;//移動速度
    public float Rotate_line;//轉向速度
    /// <summary>
    /// Arrival radius in world units, compared against the world distance to Cow_Drinking_pos.
    /// </summary>
    public float dis;//距離
    public GameObject ARCamera_Object;//ARCamera實體物件
    public GameObject ParticleObject;//畫面上方實體物件
    bool Is_Show_Environment_Card;//環境圖片是否出現
    bool Is_Play_Environment_Animation;//是否開始出現手機環境圖片
    /// <summary>
    /// Turns true when the cow arrives. It stops further Move_pos calls and keeps Drink_water from
    /// restarting.
    /// </summary>
    bool Can_Play_Driking;//是否可以開始表演喝水
    bool Is_Walk;//是否開始行走
    float pos_dis;//是否到達目的地
    GameObject Get_ParticleObject;//畫面上方實體複製物件
    void Awake()
    {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start()
    {
        Cow_Card_ImageTarget = GameObject.Find("Card_Cow_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
    }
    //遊戲即將重新開始預設參數
    void OnEnable()
    {
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Can_Play_Driking = false;
        Is_Walk = false;
        // Cow_Animation must be assigned before enabling, because OnEnable runs before Start.
        Cow_Material = Cow_Animation.GetComponentsInChildren<Renderer>();
    }
    // Update is called once per frame
    void Update()
    {
        if (!Magic_Card_Control.Is_Show_Environment_object)//如果環境圖片未出現
        {
            // The card setup runs once per return to card mode. Clearing
            // Is_Play_Environment_Animation lets the environment show start over next time.
            if (!Is_Show_Environment_Card)//這裡用來切換播完場景
            {
                gameObject.tag = "Rotation_Size";
                // Each return to card mode spawns another effect copy, and the field keeps only
                // the latest.
                Get_ParticleObject = Instantiate(ParticleObject);//相關特效生成
                Get_ParticleObject.transform.SetParent(Cow_Card_ImageTarget.transform, false);
                Cow_Animation.GetComponent<Animator>().Play("Breathe", -1, 0);//恢復物件狀態
                Show_Down_Animation.Play("Cow_Show_Move", -1, 0);//動畫恢復成初始狀態
                transform.SetParent(Cow_Card_ImageTarget.transform, true);
                transform.localPosition = new Vector3(0, 0, 0);
                transform.localEulerAngles = new Vector3(0, 180, 0);
                GetComponent<Collider>().enabled = true;
                for (int i = 0; i < Cow_Material.Length; i++)//顯示物件
                {
                    Cow_Material[i].enabled = true;
                }
                Is_Play_Environment_Animation = false;
                Is_Show_Environment_Card = true;
            }
        }
        else//表演環境圖片動畫
        {
            //如果場景是副本場景時重新節點
            if (Cow_Drinking_pos == null)
            {
                gameObject.tag = "Untagged";
                // eulerAngles sets the environment card's world rotation to zero before the nodes
                // are read.
                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                Control_Rotation_Size.Close_UI();
                Cow_Start_Pos = GameObject.Find("Cow_Start_pos");
                Cow_Drinking_pos = GameObject.Find("Cow_Drinking_pos");
            }
            //開始動畫
            if (!Is_Play_Environment_Animation && Cow_Drinking_pos != null)
            {
                Is_Show_Environment_Card = false;
                Can_Play_Driking = false;
                Is_Walk = false;
                GetComponent<Collider>().enabled = false;
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();
                Show_Down_Animation.Play("Cow_Show_Move1", -1, 0);
                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                // Position is copied in world space after reparenting, and rotation as local
                // angles.
                transform.position = Cow_Start_Pos.transform.position;
                transform.localEulerAngles = Cow_Start_Pos.transform.localEulerAngles;
                Is_Play_Environment_Animation = true;
            }
            //判斷動畫是否撥放完成
            if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Cow_Show_Move1"))
            {
                // A normalizedTime above 1 means the entry clip has played through once. The walk
                // then continues each frame until Move_pos sets Can_Play_Driking.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Can_Play_Driking == false)
                {
                    // Is_Walk stops Walk from restarting each frame; each scenery visit clears it.
                    if (!Is_Walk)
                    {
                        Is_Walk = true;
                        Cow_Animation.GetComponent<Animator>().Play("Walk", -1, 0);
                    }
                    Move_pos();
                }
            }
        }

    }
    void Move_pos()//移動坐標
    {
        // Vector3 inequality is approximate in Unity, so this step is skipped only when the local
        // positions nearly match.
        if (transform.localPosition != Cow_Drinking_pos.transform.localPosition)
        {
            // Moves along the cow's forward axis by a fixed step per frame. With Move_Speed 0.02
            // at 60 frames per second, that covers 1.2 world units per second, while Slerp turns
            // toward the target by the fraction Rotate_line of the remaining angle.
            transform.Translate(Vector3.forward * Move_Speed);
            Vector3 relativePos = Cow_Drinking_pos.transform.position - transform.position;
            Quaternion TargetRotation = Quaternion.LookRotation(relativePos);
            transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, Rotate_line);
        }
        // Arrival is measured between world positions, even though the step above compares local
        // positions.
        pos_dis = Vector3.Distance(transform.position, Cow_Drinking_pos.transform.position);
        if (pos_dis < dis)
        {
            Can_Play_Driking = true;
            Cow_Animation.GetComponent<Animator>().Play("Drink_water", -1, 0);
        }
    }
}
