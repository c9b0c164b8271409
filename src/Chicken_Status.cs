/*
 * Moves a hen model between its own card and the environment card, following the static flag
 * Magic_Card_Control.Is_Show_Environment_object as the bird and cow scripts do, but without
 * walking. In the environment it plays an entry clip and then chains timed steps. When the entry
 * clip ends, the chick object plays Born. When Born ends, the hen and the chick start their
 * pecking clips together. Private flags make each step fire once, and OnEnable clears them so
 * re-enabling restarts the sequence.
 */
using UnityEngine;

public class Chicken_Status : MonoBehaviour
{
    public GameObject Chicken_Card_ImageTarget;//動物的位置物件
    public GameObject Environment_Card_ImageTarget;//偵測圖片的位置物件
    public Animator Show_Down_Animation;//動畫控制
    public GameObject Chicken_Animation;//動畫物件
    public GameObject Chick_Animation;//雞寶寶物件
    public Renderer[] Chicken_Material;//材質控制
    public GameObject Chicken_Animation_pos;//位置控制
    public GameObject ARCamera_Object;//ARCamera物件
    public GameObject ParticleObject;//畫面上方實體物件
    bool Is_Show_Environment_Card;//環境圖片是否出現
    bool Is_Play_Environment_Animation;//是否開始出現手機環境圖片
    /// <summary>
    /// Set when Born is started; each new environment entry clears it, so the hatching replays on
    /// every visit.
    /// </summary>
    bool Is_Born;//決定什麼時候開始
    bool Can_Peck;//是否開始啄食
    GameObject Get_ParticleObject;//畫面上方實體複製物件
    void Awake()
    {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start()
    {
        Chicken_Card_ImageTarget = GameObject.Find("Card_Chicken_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
    }
    //重新開始
    void OnEnable()
    {
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Is_Born = false;
        Can_Peck = false;
        // Chicken_Animation must be assigned before enabling, because OnEnable runs before Start.
        Chicken_Material = Chicken_Animation.GetComponentsInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Magic_Card_Control.Is_Show_Environment_object) //如果環境圖片未出現
        {
            if (!Is_Show_Environment_Card) //這裡用來切換播完場景
            {
                gameObject.tag = "Rotation_Size";
                Get_ParticleObject = Instantiate(ParticleObject);//相關特效生成
                Get_ParticleObject.transform.SetParent(Chicken_Card_ImageTarget.transform, false);
                // Restarts the hen's card clip from its first frame, so returning from the
                // environment does not leave it in the pecking clip.
                Chicken_Animation.GetComponent<Animator>().Play("Show_Nod", -1, 0);//恢復物件狀態
                Show_Down_Animation.Play("Chicken_Show_Move", -1, 0);//動畫恢復成初始狀態
                transform.SetParent(Chicken_Card_ImageTarget.transform, true);
                transform.localPosition = new Vector3(0, 0, 0);
                transform.localEulerAngles = new Vector3(0, 180, 0);
                GetComponent<Collider>().enabled = true;
                for (int i = 0; i < Chicken_Material.Length; i++)//顯示物件
                {
                    Chicken_Material[i].enabled = true;
                }
                Is_Play_Environment_Animation = false;
                Is_Show_Environment_Card = true;
            }
        }
        else//表演環境圖片動畫
        {
            //如果場景是副本場景時重新節點
            if (Chick_Animation == null || Chicken_Animation_pos == null)
            {
                gameObject.tag = "Untagged";
                Control_Rotation_Size.Close_UI();
                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                Chicken_Animation_pos = GameObject.Find("Chicken_Animation_pos");
                Chick_Animation = GameObject.Find("Hen+chick");
            }
            //表演動畫
            if (!Is_Play_Environment_Animation && Chick_Animation != null && Chicken_Animation_pos != null)
            {
                Is_Show_Environment_Card = false;
                Is_Born = false;
                Can_Peck = false;
                GetComponent<Collider>().enabled = false;
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();
                Show_Down_Animation.Play("Chicken_Show_Move1", -1, 0);
                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                transform.position = Chicken_Animation_pos.transform.position;
                transform.localEulerAngles = Chicken_Animation_pos.transform.localEulerAngles;
                Is_Play_Environment_Animation = true;
            }
            //當表演動畫開始後，雞蛋的動畫播完後開始破殼
            if (Chick_Animation != null)
            {
                // A normalizedTime above 1 means one full pass of the entry clip. Is_Born stops
                // Born from restarting on later frames while the controller stays in that state.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Chicken_Show_Move1"))
                {
                    if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Is_Born == false)
                    {
                        Is_Born = true;
                        Chick_Animation.GetComponent<Animator>().Play("Born", -1, 0);
                    }
                }
                // This check runs on every frame, but it passes only after the chick has entered
                // Born and played through it. Can_Peck then starts both peck clips a single time.
                if (Chick_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Born"))
                {
                    if (Chick_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && Can_Peck == false)
                    {
                        Can_Peck = true;
                        Chicken_Animation.GetComponent<Animator>().Play("Peck_chick", -1, 0);
                        Chick_Animation.GetComponent<Animator>().Play("Peck", -1, 0);
                    }
                }
            }

        }
    }

}
