/*
 * Runs a random behaviour loop for one sheep that follows paths through an AILerp, until an object
 * tagged Dog touches it; the sheep then walks home and plays a final head shake. The static
 * In_Home_number counts touched sheep, and Dog_Status stops chasing when it reads 4. Start resets
 * that counter and Dog_Status.In_Environment, because static fields keep their values across scene
 * loads.
 */
using UnityEngine;

public class Dog_Environment_Control : MonoBehaviour
{
    public GameObject[] Random_Move_Pos;//綿羊控制
    public Transform Move_Home_Pos;//綿羊回家的位置
    public Animator Sheep_Object;
    public AILerp ailerp;
    int Get_Random_Status_Move;
    int Get_Random_Move_Pos;
    bool Is_Get;
    bool Is_Move;
    bool Is_Status_Move;
    bool Is_Status_Play;
    bool GO_Home;
    bool Standby;
    public static int In_Home_number;
    void Start()
    {
        In_Home_number = 0;
        Dog_Status.In_Environment = false;
    }
    void Update()
    {
        if (GO_Home == false)//如果綿羊不靠近狗的話
        {
            if (Is_Status_Move == false)//用來切換行走動畫 與 搖頭動畫 與 吃草動畫
            {
                // Integer Random.Range excludes the upper bound, so the roll is 0 to 9. A roll of
                // 6 to 9 (four in ten) plays Shake_Head, and 0 to 5 (six in ten) walks to a random
                // Random_Move_Pos entry.
                Get_Random_Status_Move = Random.Range(0, 10);
                Is_Status_Move = true;
                Is_Status_Play = false;
            }
            if (Is_Status_Move == true && Get_Random_Status_Move >= 6 && Is_Status_Play == false)//播放搖頭動畫
            {
                Is_Status_Play = true;
                Sheep_Object.Play("Shake_Head", -1, 0);
            }
            if (Is_Status_Move == true && Get_Random_Status_Move <= 5 && Is_Status_Play == false && Is_Get == false)//播放吃草動畫
            {
                Is_Get = true;
                Is_Status_Play = true;
                Get_Random_Move_Pos = Random.Range(0, Random_Move_Pos.Length);
                Sheep_Object.Play("Walk", -1, 0);//播放行走動畫
                ailerp.AI_Can_move = true;
                ailerp.target = Random_Move_Pos[Get_Random_Move_Pos].transform;//讓綿羊自動尋找可以行走的距離
                Is_Move = false;
            }
            //播放吃草動畫後將動物的狀態改成可以播放其他動畫
            if (Is_Get == true && Is_Move == false && ailerp.AI_Can_move == false)
            {
                Is_Move = true;
                Is_Get = false;
                Is_Status_Move = false;
            }
            //播放搖頭動畫
            if (Sheep_Object.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shake_Head"))
            {
                if (Sheep_Object.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    if (Is_Status_Move == true)
                    {
                        Is_Status_Move = false;
                    }
                }
            }
        }
        if (GO_Home == true)//如果綿羊靠近狗的話
        {
            if (Standby == false)//讓綿羊可以行走回家
            {
                // The home target is reapplied every frame until Standby is set.
                GetComponent<AILerp>().target = Move_Home_Pos;
            }
            // Arrival is detected by AI_Can_move reading false; Standby then makes Shake_Head_Home
            // start only once.
            if (ailerp.AI_Can_move == false && Standby == false)//播放動畫
            {
                Standby = true;
                Is_Status_Move = true;
                Sheep_Object.Play("Shake_Head_Home", -1, 0);//搖頭看回家路徑
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // GO_Home keeps a sheep from being counted twice when it touches the dog again.
        if (other.gameObject.tag == "Dog" && GO_Home == false)//如果碰觸到狗的話
        {
            GO_Home = true;
            GetComponent<AILerp>().AI_Can_move = true;
            // Dropping the Sheep tag removes this sheep from Dog_Status's FindGameObjectsWithTag
            // lookup before Re_Get_Random_Sheep runs, so the dog picks among the sheep that
            // remain.
            gameObject.tag = "Untagged";
            In_Home_number++;
            other.gameObject.GetComponent<Dog_Status>().Re_Get_Random_Sheep();//狗在亂找可以碰什麼羊
        }
    }
}
