/*
 * Switches an animal model between two modes, chosen each frame by the static flag
 * Magic_Card_Control.Is_Show_Environment_object. While the flag is false, the model sits on its
 * own card with a spawned effect copy and the Fly clip. While it is true, the model moves onto the
 * environment card and plays an entry clip, then Move_pos steers it to the singing node and starts
 * Singing. The private flags let each setup run once per change of mode, and OnEnable clears them
 * so that re-enabling repeats both setups.
 */
using UnityEngine;

public class Bird_Status : MonoBehaviour
{
    public GameObject Bird_Card_ImageTarget;//動物的位置物件
    public GameObject Environment_Card_ImageTarget;//偵測圖片的位置物件
    public Animator Show_Down_Animation;//動畫控制
    public GameObject Bird_Animation;//動畫物件
    public Renderer[] Bird_Material;//材質控制
    public GameObject Bird_Start_Pos;//戲劇表演位置
    public GameObject Bird_Singing_Pos;//唱歌的位置
    public float Move_Speed;//移動速度
    public float Rotate_line;//轉向速度
    /// <summary>
    /// Arrival radius in world units: once the world distance to Bird_Singing_Pos drops below it,
    /// Move_pos sets Can_Play_Sing and the walk stops.
    /// </summary>
    public float dis;//距離
    public GameObject ARCamera_Object;//ARCamera實體物件
    public GameObject ParticleObject;//畫面上方實體物件
    bool Is_Show_Environment_Card;//是否出現環境圖片
    bool Is_Play_Environment_Animation;//是否開始出現手機環境圖片
    bool Can_Play_Sing;//是否可以開始唱歌
    bool Is_Fly;//是否開始飛行
    float pos_dis;//是否到達目的地
    GameObject Get_ParticleObject;//畫面上方實體複製物件
    void Awake()
    {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start()
    {
        Bird_Card_ImageTarget = GameObject.Find("Card_Bird_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
    }
    //重新開始
    void OnEnable()
    {
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Can_Play_Sing = false;
        Is_Fly = false;
        // Bird_Animation must be assigned before enabling, because OnEnable runs before Start. The
        // renderers are collected again on each enable.
        Bird_Material = Bird_Animation.GetComponentsInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Magic_Card_Control.Is_Show_Environment_object) //如果環境圖片未出現
        {
            // The card setup runs once per return to card mode. Clearing
            // Is_Play_Environment_Animation below lets the environment show start over on the next
            // visit.
            if (!Is_Show_Environment_Card) //這裡用來切換播完場景
            {
                gameObject.tag = "Rotation_Size";
                // A new effect copy is spawned on each return to card mode, and the field keeps
                // only the latest one.
                Get_ParticleObject = Instantiate(ParticleObject);//相關特效生成
                Get_ParticleObject.transform.SetParent(Bird_Card_ImageTarget.transform, false);
                Bird_Animation.GetComponent<Animator>().Play("Fly", -1, 0);//恢復物件狀態
                Show_Down_Animation.Play("Bird_Show_Move", -1, 0);//動畫恢復成初始狀態
                // SetParent with true keeps the world pose, then the next two lines snap the bird
                // to the card origin, turned 180 degrees about Y.
                transform.SetParent(Bird_Card_ImageTarget.transform, true);
                transform.localPosition = new Vector3(0, 0, 0);
                transform.localEulerAngles = new Vector3(0, 180, 0);
                GetComponent<Collider>().enabled = true;
                for (int i = 0; i < Bird_Material.Length; i++)//顯示物件
                {
                    Bird_Material[i].enabled = true;
                }
                Is_Play_Environment_Animation = false;
                Is_Show_Environment_Card = true;
            }
        }
        else  //表演環境圖片動畫
        {
            //如果場景是副本場景時重新節點
            if (Bird_Start_Pos == null)
            {
                gameObject.tag = "Untagged";
                Control_Rotation_Size.Close_UI();
                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                Bird_Singing_Pos = GameObject.Find("Bird_Singing_Pos");
                Bird_Start_Pos = GameObject.Find("Bird_Start_Pos");
            }
            //表演動畫
            if (!Is_Play_Environment_Animation && Bird_Start_Pos != null)
            {
                Is_Show_Environment_Card = false;
                Can_Play_Sing = false;
                Is_Fly = false;
                GetComponent<Collider>().enabled = false;
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();
                Show_Down_Animation.Play("Bird_Show_Move1", -1, 0);
                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                // Position is copied in world space after reparenting, while rotation is copied as
                // local angles.
                transform.position = Bird_Start_Pos.transform.position;
                transform.localEulerAngles = Bird_Start_Pos.transform.localEulerAngles;
                Is_Play_Environment_Animation = true;
            }
            //判斷場景動畫是否播完
            if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Bird_Show_Move1"))
            {
                // A normalizedTime above 1 means the entry clip has played through once. When
                // Move_pos sets Can_Play_Sing, this block stops, so Singing is started only once.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Can_Play_Sing == false)
                {
                    if (!Is_Fly)
                    {
                        Is_Fly = true;
                        Bird_Animation.GetComponent<Animator>().Play("Fly", -1, 0);
                    }
                    Move_pos();
                }
            }
        }

    }
    void Move_pos()//小鳥會慢慢移動到樹上
    {
        // Unity's Vector3 inequality is approximate, so the step is skipped only when both local
        // positions nearly coincide. The world-distance test below is what sets Can_Play_Sing.
        if (transform.localPosition != Bird_Singing_Pos.transform.localPosition)
        {
            // Translate moves along the bird's own forward axis by Move_Speed per frame, not
            // scaled by frame time. Slerp then closes the fraction Rotate_line of the remaining
            // turn; with 0.1, a 90 degree gap becomes 81 degrees after one frame.
            transform.Translate(Vector3.forward * Move_Speed);
            Vector3 relativePos = Bird_Singing_Pos.transform.position - transform.position;
            Quaternion TargetRotation = Quaternion.LookRotation(relativePos);
            transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, Rotate_line);
        }
        pos_dis = Vector3.Distance(transform.position, Bird_Singing_Pos.transform.position);
        if (pos_dis < dis)
        {
            Can_Play_Sing = true;
            Bird_Animation.GetComponent<Animator>().Play("Singing", -1, 0);
        }
    }
}
