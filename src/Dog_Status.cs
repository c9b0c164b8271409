/*
 * Controls the dog model. On its own card it plays a show clip followed by random idle clips. When
 * the environment card is active, it hides, reappears at Dog_Show_Pos, chases sheep tagged Sheep
 * along an A* path, and goes back once Dog_Environment_Control.In_Home_number reaches 4. Update
 * chooses a branch from Magic_Card_Control.Show_Environment_Card, then from the sheep count and
 * Standby. It then checks Magic_Card_Control.Is_Show_Environment_object to return the dog to its
 * card. Standby_Ani and Start_Standby share Is_end and Is_Get_Random_Start_Status, so a new idle
 * starts only after the previous one ends.
 */
using UnityEngine;
using Pathfinding;

public class Dog_Status : MonoBehaviour
{
    /// <summary>
    /// Names of Dog_ani states used as idles. At least one entry is needed, because Standby_Ani
    /// indexes this array on every call.
    /// </summary>
    public string[] Dog_Start_Status;
    public Animator Dog_ani;
    public GameObject[] Get_Sheep_Object;
    public AILerp ailerp;
    public Renderer Control_Dog_renderer;
    public Animator Dog_Show_Control;
    public GameObject ARCamera_Object;//ARCamera實體物件
    public GameObject ParticleObject;//畫面上方實體物件
    bool Is_end;//場景是否撥放完成
    bool Is_Get_Random_Start_Status;
    int Random_Start_Status;
    GameObject Dog_Card_ImageTarget;//動物的位置物件
    GameObject Environment_Card_ImageTarget;//偵測圖片的位置物件
    GameObject Environment_Start_Pos;
    bool Is_GO;
    int Get_Random_Sheep;//亂數
    bool Is_Get_number;
    bool Is_Run;
    int delect_number;
    bool Standby;
    bool Is_Play_show;
    Vector3 Start_Position;//起始位置
    Vector3 Start_Rotation;//起始角度
    GameObject Get_ParticleObject;//畫面上方實體複製物件
    bool Is_Show_Environment_Card;//環境圖片是否出現
    /// <summary>
    /// Static, so it keeps its value across instances and scene loads. It marks that the
    /// environment setup has already run, and Dog_Environment_Control.Start clears it.
    /// </summary>
    public static bool In_Environment;
    void Awake()
    {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start()
    {
        Is_end = false;
        Dog_Card_ImageTarget = GameObject.Find("Card_Dog_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
        // The card-relative pose is recorded once here and reapplied when the dog returns to its
        // card.
        Start_Position = transform.localPosition;
        Start_Rotation = transform.localEulerAngles;
    }
    // Update is called once per frame
    void Update()
    {
        if (!Magic_Card_Control.Show_Environment_Card)
        {
            // Is_end turns true once Dog_Show has played through, which lets Standby_Ani start the
            // first random idle.
            if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).IsName("Dog_Show"))
            {
                if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Is_end == false)
                {
                    Is_end = true;
                }
            }
            Standby_Ani();
            if (Is_Show_Environment_Card == false)
            {
                Is_Show_Environment_Card = true;
                gameObject.tag = "Rotation_Size";
                Get_ParticleObject = Instantiate(ParticleObject);//相關特效生成
                Get_ParticleObject.transform.SetParent(Dog_Card_ImageTarget.transform, false);
            }
        }
        else
        {
            // The show node is looked up on a frame of its own. Because of the else-if chain, no
            // herding step runs on the frame it is found.
            if (Environment_Start_Pos == null)//狗的表演位置
            {
                Environment_Start_Pos = GameObject.Find("Dog_Show_Pos");
            }
            else if(Dog_Environment_Control.In_Home_number != 4)
            {
                // This setup runs once per visit. The Dog tag set here is what the sheep's trigger
                // looks for.
                if(In_Environment == false)
                {
                    In_Environment = true;
                    gameObject.tag = "Dog";
                    Dog_ani.Play("Hide", -1, 0);
                    Environment_Card_ImageTarget.transform.localPosition = new Vector3(16542, 0, 0);
                    Environment_Card_ImageTarget.transform.localEulerAngles = Vector3.zero;
                    Is_GO = false;
                    Is_Get_number = false;
                    Standby = false;
                    Is_Play_show = false;
                    Is_end = false;
                    Is_Get_Random_Start_Status = false;
                    GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                    transform.SetParent(Environment_Card_ImageTarget.transform, true);
                    GetComponent<Collider>().enabled = true;
                }
                //計算距離
                if (Dog_ani.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hide"))
                {
                    // After Hide has played through, the dog is placed at the show node with a
                    // smaller scale, Dog_Show_1 starts, and the current sheep are collected. Is_GO
                    // limits this to once per visit.
                    if (Dog_ani.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && In_Environment == true && Is_GO == false)
                    {
                        transform.position = Environment_Start_Pos.transform.position;
                        transform.localScale = new Vector3(0.0009919779f, 0.0009919779f, 0.0009919779f);
                        float dis = Vector3.Distance(transform.localPosition, Environment_Start_Pos.transform.localPosition);
                        if (dis <= 9958.374 || dis >= 9958.374)
                        {
                            Is_GO = true;
                            Dog_Show_Control.Play("Dog_Show_1", -1, 0);
                            Get_Sheep_Object = GameObject.FindGameObjectsWithTag("Sheep");
                        }
                    }
                }

                if (Is_GO == true && Is_Get_number == false)
                {
                    if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).IsName("Dog_Show_1"))
                    {
                        if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                        {
                            Is_Get_number = true;
                            ailerp.enabled = true;
                            // Rebuilds the A* graph before the AILerp is sent after a random
                            // sheep. The exclusive upper bound of integer Random.Range keeps the
                            // index within 0 to Length-1.
                            AstarPath.active.Scan();
                            Get_Random_Sheep = Random.Range(0, Get_Sheep_Object.Length);
                            ailerp.AI_Can_move = true;
                            ailerp.target = Get_Sheep_Object[Get_Random_Sheep].transform;
                            Dog_ani.Play("Run", -1, 0);
                        }
                    }
                }
            }
            else if(Standby == false)//跑完回家
            {
                if (ailerp.AI_Can_move == false)
                {
                    Standby = true;
                }
                else
                {
                    ailerp.AI_Can_move = true;
                    ailerp.target = Environment_Start_Pos.transform;
                }
            }
            else//回家後播放動畫
            {
                // Is_Play_show is cleared on each of these frames, so when the environment object
                // is also hidden, the card reset below runs again every frame.
                Is_end = true;
                Is_Play_show = false;
                Standby_Ani();
            }
            //如果場景是運行場景時重新節點
            if (!Magic_Card_Control.Is_Show_Environment_object)
            {
                if (Is_Play_show == false)
                {
                    Dog_Show_Control.Play("Dog_Show", -1, 0);
                    ailerp.enabled = false;
                    transform.SetParent(Dog_Card_ImageTarget.transform, true);
                    Dog_Card_ImageTarget.transform.localPosition = new Vector3(16542, 0, 0);
                    Control_Dog_renderer.enabled = true;
                    GetComponent<Collider>().enabled = true;
                    transform.position = Start_Position;
                    transform.localScale = new Vector3(0.005786892f, 0.005786892f, 0.005786892f);
                    transform.localEulerAngles = Start_Rotation;
                    Is_end = false;
                    Is_Get_Random_Start_Status = false;
                    In_Environment = false;
                    Is_Show_Environment_Card = false;
                    Is_Play_show = true;
                }
                Start_Standby();//回家後播放待機動畫
                //相關特效生成
                if(Is_Show_Environment_Card == false && Get_ParticleObject == null)
                {
                    Is_Show_Environment_Card = true;
                    gameObject.tag = "Rotation_Size";
                    Get_ParticleObject = Instantiate(ParticleObject);
                    Get_ParticleObject.transform.SetParent(Dog_Card_ImageTarget.transform, false);
                }
            }
        }
    }
    /// <summary>
    /// These resets make the next card-mode Update wait for Dog_Show again and spawn a fresh effect
    /// copy.
    /// </summary>
    void OnEnable()
    {
        Is_end = false;
        Is_Get_Random_Start_Status = false;
        Is_Show_Environment_Card = false;
    }
    /// <summary>
    /// If the last lookup held more than one sheep, the list is refreshed and a new random target
    /// is set; the touched sheep has already dropped its tag. Otherwise the list is refreshed and
    /// the index is reset to 0 without retargeting.
    /// </summary>
    public void Re_Get_Random_Sheep()//重新尋找可以碰觸的綿羊
    {
        if (Get_Sheep_Object.Length > 1)
        {
            Get_Sheep_Object = GameObject.FindGameObjectsWithTag("Sheep");
            Get_Random_Sheep = Random.Range(0, Get_Sheep_Object.Length);
            ailerp.target = Get_Sheep_Object[Get_Random_Sheep].transform;
        }
        else
        {
            Get_Sheep_Object = GameObject.FindGameObjectsWithTag("Sheep");
            Get_Random_Sheep = 0;
        }

    }
    void Standby_Ani()//播放待機動畫
    {
        if (Is_end == true && Is_Get_Random_Start_Status == false)
        {
            Is_Get_Random_Start_Status = true;
            // A random idle is played; the check below waits for that one to end.
            Random_Start_Status = Random.Range(0, Dog_Start_Status.Length);
            Dog_ani.GetComponent<Animator>().Play(Dog_Start_Status[Random_Start_Status], -1, 0);
        }
        // Random_Start_Status starts at 0, so before the first pick this check compares against
        // the first idle name.
        if (Dog_ani.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(Dog_Start_Status[Random_Start_Status]))
        {
            // Once the chosen idle has played through, clearing the flag lets the next call pick
            // again. With three names, each pick is index 0, 1 or 2.
            if (Dog_ani.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Is_Get_Random_Start_Status == true)
            {
                Is_Get_Random_Start_Status = false;
            }
        }
    }
    /// <summary>
    /// While idling on the card, this pins the dog to its recorded local position every frame, sets
    /// Is_end once Dog_Show finishes, then drives the idle cycle.
    /// </summary>
    void Start_Standby()
    {
        transform.localPosition = Start_Position;
        if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).IsName("Dog_Show"))
        {
            if (Dog_Show_Control.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Is_end == false)
            {
                Is_end = true;
            }
        }
        Standby_Ani();
    }
}
