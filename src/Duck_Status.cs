/*
 * Stages a duck model on two tracked cards, steered each frame by the static flag
 * Magic_Card_Control.Is_Show_Environment_object. While the flag is false, Update runs a one-time
 * setup that puts the duck on its own card, spawns a particle effect and plays the show
 * animations. When the flag is true, it looks up scene markers by name, moves the duck onto the
 * environment card at the diving marker, and chains a move clip, Diving and Swim. Swim_pos then
 * steers the duck round the swim markers in a loop, and the flags reset in OnEnable keep each step
 * to a single run.
 */
using UnityEngine;

public class Duck_Status : MonoBehaviour {

    public GameObject Duck_Card_ImageTarget;
    public GameObject Environment_Card_ImageTarget;

    public GameObject Get_Duck_DivingPos;

    public Animator Show_Down_Animation;
    public GameObject Duck_Animation;
    public Renderer[] Duck_Material;
    public GameObject[] Swim__Move_pos;
    public float Swim_Move_Speed;
    public float Rotate_line;
    public float dis;
    public GameObject ARCamera_Object;
    public GameObject ParticleObject;
    private bool Is_Show_Environment_Card;
    private bool Is_Play_Environment_Animation;
    private bool Can_Play_Swim;
    private bool Is_swim;

    private int Get_Move_Pos;
    private float pos_dis;
    private GameObject Get_ParticleObject;
    private void Awake() {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start () {
        Duck_Card_ImageTarget = GameObject.Find("Card_Duck_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
	}
    private void OnEnable () {
        Get_Move_Pos = 0;
        // Refilled from the duck model's child renderers on every enable, so any array set in the
        // Inspector is replaced.
        Duck_Material = Duck_Animation.GetComponentsInChildren<Renderer>();
        Can_Play_Swim = false;
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Is_swim = false;
    }
	// Update is called once per frame
	void Update () {
        if (Magic_Card_Control.Is_Show_Environment_object == false) {
            // Is_Show_Environment_Card makes this block run once per return to the duck card; the
            // environment branch clears it again.
            if (Is_Show_Environment_Card == false) {
                gameObject.tag = "Rotation_Size";
                // A new particle instance is made each time this block runs, parented to the card
                // without keeping its world pose.
                Get_ParticleObject = Instantiate(ParticleObject) as GameObject;
                Get_ParticleObject.transform.SetParent(Duck_Card_ImageTarget.transform, false);
                Show_Down_Animation.Play("Duck_Show_Move", -1, 0.0f);

                // The world pose is kept while reparenting and then overwritten: the duck goes to
                // the card origin, turned 180 degrees about Y.
                transform.SetParent(Duck_Card_ImageTarget.transform, true);
                Duck_Animation.GetComponent<Animator>().Play("Show", -1, 0.0f);

                transform.localPosition = new Vector3(0, 0, 0);
                transform.localEulerAngles = new Vector3(0, 180, 0);

                for (int i = 0; i < Duck_Material.Length; i++) {
                    Duck_Material[i].enabled = true;
                }

                GetComponent<Collider>().enabled = true;

                Is_Play_Environment_Animation = false;
                Is_swim = false;

                Is_Show_Environment_Card = true;
            }
        } else {
            // Get_Duck_DivingPos marks whether the environment lookup has run; if Find returns
            // null, the whole block runs again next frame.
            if (Get_Duck_DivingPos == null) {
                gameObject.tag = "Untagged";
                Is_Show_Environment_Card = false;
                Control_Rotation_Size.Close_UI();
                Can_Play_Swim = false;
                Is_swim = false;

                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                GetComponent<Collider>().enabled = false;
                for (int i = 0; i < Swim__Move_pos.Length; i++) {
                    // Markers are found as Duck_Swim_Move_Pos0, Duck_Swim_Move_Pos1 and so on, and
                    // the Inspector length of Swim__Move_pos sets how many are fetched.
                    Swim__Move_pos[i] = GameObject.Find("Duck_Swim_Move_Pos" + i);
                }
                Get_Duck_DivingPos = GameObject.Find("Duck_Diving_Pos");
            }

            if (Is_Play_Environment_Animation == false && Get_Duck_DivingPos != null) {
                Show_Down_Animation.Play("Duck_Show_Move1", -1, 0.0f);
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();

                // Reparenting with the world pose kept, then snapping position and local rotation
                // to the diving marker, places the duck on the marker whatever the card's pose.
                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                transform.position = Get_Duck_DivingPos.transform.position;
                transform.localEulerAngles = Get_Duck_DivingPos.transform.localEulerAngles;
                Is_Play_Environment_Animation = true;
            }

            if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Duck_Show_Move1")) {
                // normalizedTime above 1 means the move clip has played through once;
                // Can_Play_Swim stops Diving being restarted on later frames.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && Can_Play_Swim == false) {
                    Can_Play_Swim = true;
                    Duck_Animation.GetComponent<Animator>().Play("Diving", -1, 0.0f);
                }
            }
            if (Duck_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Diving")) {
                // When Diving has played through once, the duck jumps to the first swim marker,
                // Swim starts, and Is_swim turns on Swim_pos for every later frame.
                if (Duck_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && Is_swim == false) {
                    Is_swim = true;
                    transform.position = Swim__Move_pos[0].transform.position;
                    Duck_Animation.GetComponent<Animator>().Play("Swim", -1, 0.0f);
                }
            }
            if (Is_swim == true) {
                Swim_pos();
            }
        }
    }
    //Duck 游泳
    private void Swim_pos() {
        // Moves a fixed distance along the duck's own forward axis each frame, then turns it part
        // of the way toward the current marker.
        if (transform.localPosition != Swim__Move_pos[Get_Move_Pos].transform.localPosition) {
            transform.Translate(Vector3.forward * Swim_Move_Speed);
            Vector3 targetDir = Swim__Move_pos[Get_Move_Pos].transform.position - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            // Rotate_line is the fraction of the remaining turn done per frame; with 0.1 the duck
            // closes a tenth of the angle each frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Rotate_line);
        }
        pos_dis = Vector3.Distance(transform.position, Swim__Move_pos[Get_Move_Pos].transform.position);
        // Within dis of the marker the target advances and wraps: with three markers the index
        // runs 0, 1, 2, 0.
        if (pos_dis < dis) {
            if (Get_Move_Pos < Swim__Move_pos.Length - 1) {
                Get_Move_Pos += 1;
            } else {
                Get_Move_Pos = 0;
            }
        }
    }
}
