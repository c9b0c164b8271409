/*
 * Drives a sheep that walks a chain of waypoints, halting to keep its distance from Next_Sheep and
 * attempting a jump at waypoint Stop_Jump. Each frame, Update decides whether to move and switches
 * between Breathe and Walk. It also retries a failed jump, and after a jump it snaps to a fixed
 * local position and walks on. Move_pos steers toward the current waypoint and advances the index.
 * Sheep_Status sets the public Go_Move when its own jump ends.
 */
using UnityEngine;

public class Sheep_Jump_Animation : MonoBehaviour {

    /* check */
    public bool   Is_first;
    public int    Stop_Jump;
    public float  Stop_Dis;
    public bool   Go_Move;
    /* end */
    public GameObject   Sheep_Animation;
    public GameObject[] Sheep_Move_pos;
    public float                Move_Speed;
    public float                Rotate_line;
    public float                dis;
    public GameObject           Next_Sheep;

    private int    Get_Move_Pos;
    private float  pos_dis;
    private bool   Stop;
    private bool   CanJump;
    private int    range_jump_Int;
	private bool   End;
    private bool   Play_Walk;
    private bool   Close_Get;


    void Start() {
	
    }

    void OnEnable() {
        Get_Move_Pos    = 0;
        Stop            = false;
        CanJump         = false;
        Play_Walk       = false;
        Go_Move         = false;
        Close_Get       = false;


        if (Is_first) {
            // With Is_first set, the sheep ahead is looked up by name on each enable.
            Next_Sheep  = GameObject.Find("Sheep_Object(Clone)");
        }

        Sheep_Animation.GetComponent<Animator>().Play("Breathe",-1,0.0f);
    }


	
	// Update is called once per frame
	void Update () {


        // Holds the sheep while it is within Stop_Dis of the one ahead; once a jump has started
        // (Close_Get), distance no longer decides.
        if (Next_Sheep != null && !Close_Get){
            float Next_Sheep_Dis = Vector3.Distance(this.transform.position,Next_Sheep.transform.position);

            if (Next_Sheep_Dis < Stop_Dis) {
                Go_Move     = false;
            }else {
                Go_Move     = true;
            }
        }
       

        if ( Go_Move && !End ) {
            if( !Stop ){
				Move_pos();
			}
            
			// Play_Walk starts Walk once per move instead of restarting it every frame.
			if (!Play_Walk) {
				Play_Walk = true;
				Sheep_Animation.GetComponent<Animator>().Play("Walk",-1,0.0f);
			}
			
			
			
			if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jump_failure")) {
                // normalizedTime above 1 means the failed jump played through once; CanJump ties
                // the retry to the random attempt.
                if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    CanJump) {

                    Sheep_Animation.GetComponent<Animator>().Play("Jump",-1,0.0f);
                    Close_Get    = true;

				}
			}
			
			if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jump")) {
				if (Sheep_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
					// Fixed landing point relative to the parent after the jump.
					this.transform.localPosition = new Vector3(0.1364f, 0.0222f, -0.460752f);
					Sheep_Animation.GetComponent<Animator>().Play("Walk",-1,0.0f);
					Stop = false;
				}
			}
		}else if ( !Go_Move && Play_Walk) {
			Play_Walk = false;
			Sheep_Animation.GetComponent<Animator>().Play("Breathe",-1,0.0f);
		}
	}
	
	void Move_pos () {
		if (this.transform.localPosition != Sheep_Move_pos[Get_Move_Pos].transform.localPosition) {
			//绵羊面向所需坐标点
			transform.Translate( Vector3.forward *  Move_Speed );
			Vector3 Roto = Sheep_Move_pos[Get_Move_Pos].transform.position - this.transform.position;
			Quaternion Rotome = Quaternion.LookRotation( Roto );
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Rotome, Rotate_line);
		}
		
		//计算距离
		pos_dis = Vector3.Distance(this.transform.position,Sheep_Move_pos[Get_Move_Pos].transform.position);
		if( pos_dis < dis ) {
			if (Get_Move_Pos < Sheep_Move_pos.Length-1) {
                // Only the first arrival at Stop_Jump tries a jump: Random.Range(0, 10) gives 0 to
                // 9, so 0–5 (six in ten) jump at once and the rest fail and retry in Update.
                if ( Get_Move_Pos == Stop_Jump && !CanJump) {
                    Stop                    = true;
                    range_jump_Int          = Random.Range(0, 10);
                    if (range_jump_Int < 6) {
                        Sheep_Animation.GetComponent<Animator>().Play("Jump",-1,0.0f);
                        Close_Get           = true;
                    }else {
                        Sheep_Animation.GetComponent<Animator>().Play("Jump_failure",-1,0.0f);
                    }
					
                    CanJump = true;
				}
				Get_Move_Pos++;
			}else {
                // After the last waypoint, End blocks further movement in Update.
                End = true;
                Sheep_Animation.GetComponent<Animator>().Play("Breathe",-1,0.0f);
            }
		}
	}
}
