/*
 * Controls the main sheep across two AR cards, branching each frame on the static
 * Magic_Card_Control.Is_Show_Environment_object. Without the environment, it attaches the sheep to
 * the sheep card once, shows it with particles and an entrance animation, and makes it tappable.
 * With the environment, it finds waypoints, the second sheep and a drop point by name, and moves
 * onto the environment card. It then waits for Sheep_Show_Down to set the static Can_Play_Down and
 * plays the drop, then a random jump. After landing it walks the waypoints and starts the second
 * sheep. One-shot flags stop each step repeating every frame, and each side clears the other's
 * flag, so switching cards replays that side.
 */
using UnityEngine;

public class Sheep_Status : MonoBehaviour {

    /* 定义母卡 公卡 */
    public GameObject           Sheep_Card_ImageTarget;
    public GameObject           Environment_Card_ImageTarget;
    public Animator             Show_Down_Animation;
    /* 定义角色 */
    public GameObject           Sheep_Animation;                //绵羊动画
    public Renderer[]           Sheep_Material;                 //绵羊材质
    public GameObject           Sheep_Animation_pos;            //创建绵羊坐标

	public GameObject				Sheep_Show_Object_Animation;
	public GameObject[]				Sheep_Move_pos;					//绵羊移动坐标集
	public float					Move_Speed;						//绵羊移动速度
	public float					Rotate_line;					//绵羊角度变化率
	public float					dis;							//绵羊达到某个点所需距离
    public GameObject               ARCamera_Object;                //摄像头
    public GameObject               ParticleObject;                 //粒子系统
	private bool					Is_Show_Environment_Card;		//是否显示环境卡
	private bool					Is_Play_Environment_Animation;	//播放环境卡动画
	private bool                    Can_Jump;                       //绵羊是否跳跃
    private bool                    GO_Move;                        // 绵羊是否移动
    private bool                    End_play;                       // 绵羊是否完成移动
    private GameObject              Get_AI_Sheep_1;

    private int					    Get_Move_Pos;                   //切换目标点
    private float                   pos_dis;                        //每次更新所在点与目标点所需距离
    private int                     range_jump_Int;                 //随机数
    private bool                    Is_Play_Down;                   //是否可以下落
    /// <summary>
    /// Static, so shared by every instance; Sheep_Show_Down.Play_Down sets it, and it is cleared on
    /// enable and on each environment setup.
    /// </summary>
    public static bool              Can_Play_Down;              //是否可以下落2

    private GameObject              Get_ParticleObject;


    void Awake() {
        // Found by name, as Start finds both card targets, so these objects must exist in the
        // scene.
        ARCamera_Object                         = GameObject.Find("ARCamera");

    }

	// Use this for initialization
	void Start () {
        //绵羊卡
        Sheep_Card_ImageTarget			        = GameObject.Find("Card_Sheep_ImageTarget");
        //环境卡
        Environment_Card_ImageTarget	        = GameObject.Find("Card_Environment_ImageTarget");
	}
	
	void OnEnable() {
        /* 初始化移动相关的值 */
        Get_Move_Pos                            = 0;
        Can_Jump                                = false;
        End_play                                = false;
        GO_Move                                 = false;

        /* 初始化环境相关的 */
        Sheep_Material					        = Sheep_Animation.GetComponentsInChildren<Renderer>();
		Is_Show_Environment_Card		        = false;
        /* 下落的动画判断 */
        Can_Play_Down                           = false;
        Is_Play_Down                            = false;
        Is_Play_Environment_Animation           = false;
    }
	
	void Update () {

        if (!Magic_Card_Control.Is_Show_Environment_object) {
            // Runs once per arrival on the sheep card; the environment branch clears this flag, so
            // coming back repeats it.
            if (!Is_Show_Environment_Card) {
                /* 更改Tag */
                this.gameObject.tag                     = "Rotation_Size";
                /* 关闭界面 */
                Control_Rotation_Size.Close_UI();
                /* 创建粒子 */
                Get_ParticleObject                      = Instantiate(ParticleObject);
                // false keeps the particle object's local pose, placing it at the card.
                Get_ParticleObject.transform.SetParent(Sheep_Card_ImageTarget.transform, false);
                /* 设置出场动画 */
                Show_Down_Animation.Play("Sheep_Show_Move",-1,0.0f);
                /* 动画 */
                this.transform.SetParent(Sheep_Card_ImageTarget.transform,true);
                Sheep_Animation.GetComponent<Animator>().Play("Breathe",-1,0.0f);
			
			    /* 坐标&大小 */
			    this.transform.localPosition            = Vector3.zero;
			    this.transform.localEulerAngles         = new Vector3(0f,180f,0f);
			
			    /* 可见 */
			    for (int kk = 0; kk < Sheep_Material.Length; kk++) {
				    Sheep_Material[kk].enabled  = true;
			    }
                this.GetComponent<Collider>().enabled   = true;

                // Cleared so the next switch to the environment moves and drops the sheep again.
                Is_Play_Environment_Animation   = false;
			    Is_Show_Environment_Card        = true;
            }
		
		}else {
			/* 相关设定 */
			if (Sheep_Animation_pos == null) {
                this.gameObject.tag                 = "Untagged";
				Is_Show_Environment_Card            = false;
                this.GetComponent<Collider>().enabled   = false;
                Environment_Card_ImageTarget.transform.eulerAngles  = new Vector3(0f, 0f, 0f);
                /* 创建坐标 */
                for (int re = 0; re < Sheep_Move_pos.Length; re++) {
                    // Finds Main_Sheep_Move_Pos0, Main_Sheep_Move_Pos1 and so on, one per slot of
                    // the array.
                    Sheep_Move_pos[re]      = GameObject.Find("Main_Sheep_Move_Pos"+ re);
                }

                Get_Move_Pos                            = 0;
                Can_Jump                                = false;
                End_play                                = false;
                GO_Move                                 = false;               
                // A new visit drops and jumps again: the drop waits for Sheep_Show_Down anew.
                Is_Play_Down                            = false;
                Can_Play_Down                           = false;

                // The second sheep, started once this sheep lands.
                Get_AI_Sheep_1                          = GameObject.Find("Sheep_Object (1)");

                
                Sheep_Animation_pos                     = GameObject.Find("Sheep_Animation_pos");
                
            }

            /* 确认移动 */
            if ( Sheep_Animation_pos != null && !Is_Play_Environment_Animation) {
                Sheep_Animation.GetComponent<Animator>().Play("Breathe", -1, 0.0f);
                Show_Down_Animation.Play("Sheep_Show_Move1", -1, 0.0f);        //下落动画
                Sheep_Show_Object_Animation             = GameObject.Find("Sheep_Environment_Animation(Clone)");    //动画坐标
                this.GetComponent<Touch_AnimationSound>().Is_Touch_Animation    = false;
                this.GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();
                /* 更改 */
                this.transform.SetParent(Environment_Card_ImageTarget.transform, true);
			    this.transform.position                 = Sheep_Animation_pos.transform.position;
                this.transform.localEulerAngles         = Sheep_Animation_pos.transform.localEulerAngles;
                Is_Play_Environment_Animation           = true;
            }

            // Is_Play_Down makes the drop object's animation start only once per visit.
            if (Can_Play_Down && !Is_Play_Down) {
                Is_Play_Down                        = true;
                Sheep_Show_Object_Animation.GetComponent<Animator>().Play("Sheep_Show_Object_Ani", -1, 0.0f);
            }

            if (Sheep_Show_Object_Animation != null) {
                if (Sheep_Show_Object_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sheep_Show_Object_Ani")) {
                    // After the drop animation plays through, one random attempt: 0–5 of 0–9 (six
                    // in ten) jumps, otherwise a failed jump that is retried below.
                    if (Sheep_Show_Object_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f
                        && !Can_Jump) {
                        range_jump_Int                                                  = Random.Range(0, 10);
                        if (range_jump_Int < 6) {
                            Sheep_Animation.GetComponent<Animator>().Play("Jump", -1, 0.0f);
                        }else {
                            Sheep_Animation.GetComponent<Animator>().Play("Jump_failure", -1, 0.0f);
                        }

                        Can_Jump        = true;
                    }
                }
            }
            

            // Can_Jump ties the retry to the random attempt, not to any Jump_failure state.
            if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jump_failure")) {
                if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f 
                    && Can_Jump) {
                    Sheep_Animation.GetComponent<Animator>().Play("Jump",-1,0.0f);
                }
            }

            if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jump")) {
                if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
                    // Landing spot relative to the environment card.
                    this.transform.localPosition            = new Vector3(0.1364f, 0.0000f, -0.4624f);
                    Sheep_Animation.GetComponent<Animator>().Play("Walk",-1,0.0f);
                    Get_AI_Sheep_1.GetComponent<Sheep_Jump_Animation>().Go_Move     = true;
                    // Starts both the second sheep's walk and this sheep's waypoint walk.
                    GO_Move                                                         = true;
                }
            }
            
            // End_play stops movement after the last waypoint.
            if ( !End_play && GO_Move ) {
                Move_pos();
            }
        }
	}
	
	void Move_pos () {
		// Moves Move_Speed units forward per frame and turns a Rotate_line fraction toward the
		// waypoint.
		if (this.transform.localPosition != Sheep_Move_pos[Get_Move_Pos].transform.localPosition) {

            //绵羊面向所需坐标点
            transform.Translate( Vector3.forward *  Move_Speed );
            Vector3 Roto                            = Sheep_Move_pos[Get_Move_Pos].transform.position - this.transform.position;
			Quaternion Rotome                       = Quaternion.LookRotation( Roto );
			this.transform.rotation                 = Quaternion.Slerp(this.transform.rotation, Rotome, Rotate_line);
        }

		pos_dis = Vector3.Distance(this.transform.position,Sheep_Move_pos[Get_Move_Pos].transform.position);

        // Within dis of the waypoint, the target advances; past the last one the sheep stops and
        // breathes.
        if(pos_dis < dis) {
            if (Get_Move_Pos < Sheep_Move_pos.Length - 1) {
                Get_Move_Pos++;
            } else {
                End_play            = true;
                Sheep_Animation.GetComponent<Animator>().Play("Breathe",-1,0.0f);
            }
        }
		
		
	}
}
