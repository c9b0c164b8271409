/*
 * Moves a fish model from its own card onto the environment card and plays a two-fish scene, gated
 * each frame by Magic_Card_Control.Is_Show_Environment_object. With the flag false, Update sets
 * the fish up on its card once. With it true, it finds markers and a second fish by name, places
 * this fish at a start marker and plays a move clip. After that clip, Swim_pos and Kiss_Swim_pos
 * steer the two fish along separate marker paths each frame. When this fish reaches its last
 * marker, both play Kiss once.
 */
using UnityEngine;

public class Fish_Status : MonoBehaviour {

    public GameObject Fish_Card_ImageTarget;
    public GameObject Environment_Card_ImageTarget;

    public Animator Show_Down_Animation;
    public GameObject Fish_Animation;
    public GameObject Fish_Kiss_Animation;
    public Renderer[] Fish_Material;
    public GameObject Fish_Kiss_Object;

    public GameObject Fish_Animation_pos;
    public GameObject[] Fish_Move_pos;
    public GameObject[] Fish_Kiss_Move_pos;
    public float Swim_Move_Speed;
    public float Rotate_line;
    public float dis;
    public GameObject ARCamera_Object;
    public GameObject ParticleObject;
    private bool Is_Show_Environment_Card;
    private bool Is_Play_Environment_Animation;
    private bool Can_Kiss;
    private bool Is_Swim;
    private bool End_Play;

    private int Get_Move_Pos;
    private int Get_Move_Pos_1;
    private float pos_dis;
    private GameObject Get_ParticleObject;
    private void Awake() {
        ARCamera_Object = GameObject.Find("ARCamera");
    }
    // Use this for initialization
    void Start () {
        Fish_Card_ImageTarget = GameObject.Find("Card_Fish_ImageTarget");
        Environment_Card_ImageTarget = GameObject.Find("Card_Environment_ImageTarget");
    }
    private void OnEnable() {
        Get_Move_Pos = 0;
        Get_Move_Pos_1 = 0;
        // Refilled from the model's child renderers on each enable, replacing any array set in the
        // Inspector.
        Fish_Material = Fish_Animation.GetComponentsInChildren<Renderer>();
        Is_Show_Environment_Card = false;
        Is_Play_Environment_Animation = false;
        Can_Kiss = false;
        Is_Swim = false;
        End_Play = false;
    }
	// Update is called once per frame
	void Update () {
        if (Magic_Card_Control.Is_Show_Environment_object == false) {
            if (Is_Show_Environment_Card == false) {
                gameObject.tag = "Rotation_Size";
                Get_ParticleObject = Instantiate(ParticleObject) as GameObject;
                // Each entry into this branch adds a new particle instance under the fish card.
                Get_ParticleObject.transform.SetParent(Fish_Card_ImageTarget.transform, false);
                Show_Down_Animation.Play("Fish_Show_Move", -1, 0.0f);

                transform.SetParent(Fish_Card_ImageTarget.transform, true);
                Fish_Animation.GetComponent<Animator>().Play("Show", -1, 0.0f);

                // After reparenting with the world pose kept, the fish is put at the card origin,
                // turned 180 degrees about Y.
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = new Vector3(0 , 180, 0);

                for (int i = 0; i < Fish_Material.Length; i++) {
                    Fish_Material[i].enabled = true;
                }

                GetComponent<Collider>().enabled = true;

                Is_Play_Environment_Animation = false;
                Is_Show_Environment_Card = true;
            }
        } else {
            // Fish_Animation_pos is looked up last and guards this block, so while it stays null
            // every lookup here is redone each frame.
            if (Fish_Animation_pos == null) {
                gameObject.tag = "Untagged";
                Is_Show_Environment_Card = false;
                Control_Rotation_Size.Close_UI();
                GetComponent<Collider>().enabled = false;
                Environment_Card_ImageTarget.transform.eulerAngles = new Vector3(0, 0, 0);
                for (int i = 0; i < Fish_Move_pos.Length; i++) {
                    // The loop is bounded by Fish_Move_pos.Length but fills Fish_Kiss_Move_pos
                    // too, so the kiss array must be at least as long; both use names ending in 0,
                    // 1, 2 and so on.
                    Fish_Move_pos[i] = GameObject.Find("Fish_Move_Pos" + i);
                    Fish_Kiss_Move_pos[i] = GameObject.Find("Fish_Kiss_Move_Pos" + i);
                }
                Can_Kiss = false;
                Is_Swim = false;
                End_Play = false;
                // Both path indices restart, so a new visit begins at the first markers.
                Get_Move_Pos = 0;
                Get_Move_Pos_1 = 0;
                Fish_Kiss_Object = GameObject.Find("Fish_Kiss_Object");
                Fish_Kiss_Animation = GameObject.Find("Fish_Control");
                Fish_Animation_pos = GameObject.Find("Fish_Animation_pos");
            }

            if (Is_Play_Environment_Animation == false && Fish_Animation_pos != null) {
                Show_Down_Animation.Play("Fish_Show_Move1", -1, 0.0f);
                GetComponent<Touch_AnimationSound>().Is_Touch_Animation = false;
                GetComponent<Touch_AnimationSound>().Play_Animal_Animation_End();

                transform.SetParent(Environment_Card_ImageTarget.transform, true);
                transform.position = Fish_Animation_pos.transform.position;
                transform.localEulerAngles = Fish_Animation_pos.transform.localEulerAngles;
                // The model gets a fixed tilt for swimming, and a different tilt is set when Kiss
                // starts.
                Fish_Animation.transform.localEulerAngles = new Vector3(305, 0, 270);
                Is_Play_Environment_Animation = true;
            }

            if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).IsName("Fish_Show_Move1")) {
                // Once the move clip has played through, both fish are steered every frame until
                // Can_Kiss is set; Is_Swim starts Swim only on the first such frame.
                if (Show_Down_Animation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && Can_Kiss == false) {
                    Swim_pos();
                    Kiss_Swim_pos();
                    if (Is_Swim == false) {
                        Is_Swim = true;
                        Fish_Animation.GetComponent<Animator>().Play("Swim", -1, 0.0f);
                    }
                }
            }

            // End_Play makes the kiss start once: both models get the same tilt and both Animators
            // play Kiss from the beginning.
            if (Can_Kiss == true && End_Play == false) {
                End_Play = true;
                Fish_Animation.transform.localEulerAngles = new Vector3(270, 0, 270);
                Fish_Kiss_Animation.transform.localEulerAngles = new Vector3(270, 0, 270);
                Fish_Animation.GetComponent<Animator>().Play("Kiss", -1, 0.0f);
                Fish_Kiss_Animation.GetComponent<Animator>().Play("Kiss", -1, 0.0f);
            }
        }
    }
    //位置移动
    private void Swim_pos() {
        // Steps a fixed distance along the fish's forward axis, then turns it toward the marker by
        // the fraction Rotate_line of the remaining angle.
        if (transform.localPosition != Fish_Move_pos[Get_Move_Pos].transform.localPosition) {
            transform.Translate(Vector3.forward * Swim_Move_Speed);
            Vector3 targetDir = Fish_Move_pos[Get_Move_Pos].transform.position - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Rotate_line);
        }

        // pos_dis is scratch shared with Kiss_Swim_pos and is rewritten before each use.
        pos_dis = Vector3.Distance(transform.position, Fish_Move_pos[Get_Move_Pos].transform.position);
        // Close enough moves on to the next marker; at the last one Can_Kiss is set, which ends
        // these calls. With four markers the fish visits 0 to 3 and then the kiss plays.
        if (pos_dis < dis) {
            if (Get_Move_Pos < Fish_Move_pos.Length - 1) {
                Get_Move_Pos += 1;
            } else {
                Can_Kiss = true;
            }
        }
    }
    //位置移动
    private void Kiss_Swim_pos() {
        // Same steering for the second fish, using its own index Get_Move_Pos_1 and the
        // Fish_Kiss_Move_pos path.
        if (Fish_Kiss_Object.transform.localPosition != Fish_Kiss_Move_pos[Get_Move_Pos_1].transform.localPosition) {
            Fish_Kiss_Object.transform.Translate(Vector3.forward * Swim_Move_Speed);
            Vector3 targetDir = Fish_Kiss_Move_pos[Get_Move_Pos_1].transform.position - Fish_Kiss_Object.transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            Fish_Kiss_Object.transform.rotation = Quaternion.Slerp(Fish_Kiss_Object.transform.rotation, targetRotation, Rotate_line);
        }

        pos_dis = Vector3.Distance(Fish_Kiss_Object.transform.position, Fish_Kiss_Move_pos[Get_Move_Pos_1].transform.position);
        // This index stays on the last marker instead of wrapping; only Can_Kiss, set by the first
        // fish's path, ends the calls from Update.
        if (pos_dis < dis && Get_Move_Pos_1 < Fish_Kiss_Move_pos.Length - 1) {
            Get_Move_Pos_1 += 1;
        }
    }
}
