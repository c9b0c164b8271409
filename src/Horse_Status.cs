/*
 * Carries a horse model from its card to the environment card and walks it along a marker path to
 * a bathing scene, gated each frame by Magic_Card_Control.Is_Show_Environment_object. With the
 * flag false, Update puts the horse on its own card once and plays Breathe. With it true, it finds
 * markers and a companion object by name, places the horse at a start marker and plays a move
 * clip. After that clip, Move_pos steers it each frame, and reaching the last marker starts Bathe
 * on both objects once.
 */
using UnityEngine;

public class Horse_Status : MonoBehaviour {

    public GameObject Horse_Card_ImageTarget;
    public GameObject Environment_Card_ImageTarget;

    public Animator Show_Down_Animation;
    public GameObject Horse_Animation;
    public Renderer[] Horse_Material;
    public GameObject Horse_Animation_pos;
    public GameObject Horse_Work;
    public GameObject[] Horse_Move_pos;
    public float Move_Speed;
    public float Rotate_line;
    public float dis;
    public GameObject ARCamera_Object;
    public GameObject ParticleObject;
    private bool Is_Show_Environment_Card;
    private bool Is_Play_Environment_Animation;
    private bool Can_Bathe;
    private bool Is_Walk;
    private bool End_play;

    private int Get_Move_Pos;
    private float pos_dis;
    private GameObject Get_ParticleObject;
    private void Awake() {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start () {
        Horse_Card_ImageTarget = GameObject.Find("Card_Horse_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
    }
    private void OnEnable() {
        Get_Move_Pos = 0;
        // Refilled from child renderers on every enable, replacing the Inspector array.
        Horse_Material = Horse_Animation.GetComponentsInChildren<Renderer>();
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Can_Bathe = false;
        Is_Walk = false;
        End_play = false;
    }
	// Update is called once per frame
	void Update () {
        if (Magic_Card_Control.Is_Show_Environment_object == false) {
            if (Is_Show_Environment_Card == false) {
                gameObject.tag = "Rotation_Size";
                // A new particle instance is made on each entry into this branch, parented under
                // the horse card.
                Get_ParticleObject = Instantiate(ParticleObject) as GameObject;
                Get_ParticleObject.transform.SetParent(Horse_Card_ImageTarget.transform, false);
                Show_Down_Animation.Play("Horse_Show_Move", -1, 0.0f);

                transform.SetParent(Horse_Card_ImageTarget.transform, true);
                Horse_Animation.GetComponent<Animator>().Play("Breathe", -1, 0.0f);

                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = new Vector3(0, 180, 0);

                for (int i = 0; i < Horse_Material.Length; i++) {
                    Horse_Material[i].enabled = true;
                }

                GetComponent<Collider>().enabled = true;

                Is_Play_Environment_Animation = false;
                Is_Show_Environment_Card = true;
            }
        } else {
            // Horse_Animation_pos is found last and guards this block, so if it is missing, every
            // lookup repeats next frame.
            if (Horse_Animation_pos == null) {
                gameObject.tag = "Untagged";
                Is_Show_Environment_Card = false;
                Control_Rotation_Size.Close_UI();
                GetComponent<Collider>().enabled = false;
                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                for (int i = 0; i < Horse_Move_pos.Length; i++) {
                    // Markers are named Horse_Move_Pos0, Horse_Move_Pos1 and so on; the Inspector
                    // length of Horse_Move_pos sets the count.
                    Horse_Move_pos[i] = GameObject.Find("Horse_Move_Pos" + i);
                }
                // Resetting the index and flags makes each visit walk the path from the first
                // marker.
                Get_Move_Pos = 0;
                Can_Bathe = false;
                Is_Walk = false;
                End_play = false;
                Horse_Work = GameObject.Find("Horse_Work");
                Horse_Animation_pos = GameObject.Find("Horse_Animation_pos");
            }

            if (Is_Play_Environment_Animation == false && Horse_Animation_pos != null) {
                Show_Down_Animation.Play("Horse_Show_Move1", -1, 0.0f);
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();

                // The world pose is kept while reparenting, then position and local rotation are
                // snapped to the start marker.
                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                transform.position = Horse_Animation_pos.transform.position;
                transform.localEulerAngles = Horse_Animation_pos.transform.localEulerAngles;
                Is_Play_Environment_Animation = true;
            }

            if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Horse_Show_Move1")) {
                // After the move clip has played through once, Walk starts on the first frame
                // only, and Move_pos runs each frame until Can_Bathe is set.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && Can_Bathe == false) {
                    if (Is_Walk == false) {
                        Is_Walk = true;
                        Horse_Animation.GetComponent<Animator>().Play("Walk", -1, 0.0f);
                    }
                    Move_pos();
                }
            }

            // End_play starts Bathe just once, on the companion object and the horse together.
            if (Can_Bathe == true && End_play == false) {
                End_play = true;
                Horse_Work.GetComponent<Animator>().Play("Bathe", -1, 0.0f);
                Horse_Animation.GetComponent<Animator>().Play("Bathe", -1, 0.0f);
            }
        }
    }
    //位置移动
    private void Move_pos() {
        if (transform.localPosition != Horse_Move_pos[Get_Move_Pos].transform.localPosition) {
            // A fixed step along the horse's forward axis each frame, then a partial turn toward
            // the current marker by the fraction Rotate_line.
            transform.Translate(Vector3.forward * Move_Speed);
            Vector3 targetDir = Horse_Move_pos[Get_Move_Pos].transform.position - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Rotate_line);
        }

        pos_dis = Vector3.Distance(transform.position, Horse_Move_pos[Get_Move_Pos].transform.position);
        // With three markers the horse goes 0, 1, 2; within dis of marker 2, Can_Bathe is set,
        // which stops Move_pos and triggers Bathe.
        if (pos_dis < dis) {
            if (Get_Move_Pos < Horse_Move_pos.Length - 1) {
                Get_Move_Pos += 1;
            } else {
                Can_Bathe = true;
            }
        }
    }
}
