/*
 * Animates scenery that depends on Fun_System_CS.This_Page, every frame. On pages 6 and 7 a duck
 * shuttles between Start_Position and Target_Position at 80 units per second with Famil_Obj
 * hidden, and page 8 hides the duck and shows Famil_Obj. On page 7 a second figure waits
 * Woment_Times seconds, then moves to its target at 600 units per second. On page 9 a swimming
 * duck follows the Swim_Duck_Target_Position waypoints in order. Off those pages each is sent back
 * to its start.
 */
using DG.Tweening;
using UnityEngine;

public class Fun_P7 : MonoBehaviour {
    
    public Animator Duck_Anim;
    
    int Duck_Event;

    public Transform Start_Position;
    public Transform Target_Position;
    public Transform Duck_Position;

    public Transform Women_Start_Position;
    public Transform Women_Target_Position;
    public Transform Women_Position;

    public float Woment_Times;
 
    public GameObject Famil_Obj;

    //鴨子下水超下游
    public Transform Swim_Duck_Start_Position;
    /// <summary>
    /// Waypoints for page 9 in visiting order; index 0 is read as soon as page 9 shows, so the
    /// array needs at least one entry.
    /// </summary>
    public Transform[] Swim_Duck_Target_Position;
    public Transform Swim_Duck_Position;

    public float Swim_Duck_Speed;

    /// <summary>
    /// Index of the current waypoint; it is held at the last one after arrival.
    /// </summary>
    int Swim_Duck_Events = 0;

    public Fun_System Fun_System_CS;

    float reciprocal_Time;
    public Fun_P11 Fun_P11_CS;

    int Re_Set_Num = 0;
    void Start () {

        Duck_Position.LookAt(Target_Position);
        reciprocal_Time = Woment_Times;
    }

    void Update () {
        if (Fun_System_CS.Re_Play_Anims != Re_Set_Num)
        {
            Re_Set_Num = Fun_System_CS.Re_Play_Anims;
            Re_Set();
        }
        if (Fun_System_CS.This_Page ==6 || Fun_System_CS.This_Page == 7 ) {
            Duck_Anim.gameObject.SetActive(true);
            Famil_Obj.SetActive(false);
            // Duck_Event only takes 0 and 2, so the duck goes straight from arrival into the
            // return walk.
            switch (Duck_Event)
            {
                case 0:
                    if (Duck_Position.position != Target_Position.position)
                    {
                        Duck_Position.position = Vector3.MoveTowards
                            (Duck_Position.position, Target_Position.position,80f* Time.deltaTime);
                    }
                    else {
                        Duck_Event = 2;
                        Duck_Position.LookAt(Start_Position);
                    }
                    break;   
                case 2:
                    if (Duck_Position.position != Start_Position.position)
                    {
                        Duck_Position.position = Vector3.MoveTowards
                            (Duck_Position.position, Start_Position.position, 80f * Time.deltaTime);
                    }
                    else
                    {
                        Duck_Event = 0;
                        Duck_Position.LookAt(Target_Position);
                    }
                    break;
                default:
                    break;
            }
        }
        if (Fun_System_CS.This_Page == 8)
        {
            Duck_Anim.gameObject.SetActive(false);
            Famil_Obj.SetActive(true);
        }
        if (Fun_System_CS.This_Page == 7)
        {
            if (reciprocal_Time > 0)
            {
                reciprocal_Time -= Time.deltaTime;
            }
            else {
                Women_Position.position = Vector3.MoveTowards
                    (Women_Position.position, Women_Target_Position.position,600f* Time.deltaTime);
            }
        }
        else
        {
            // Held at start with a full timer on every other page, so entering page 7 always
            // starts the wait afresh.
            Women_Position.position = Women_Start_Position.position;
            reciprocal_Time = Woment_Times;
        }

        if (Fun_System_CS.This_Page == 9)
        {
            Fun_P11_CS.Start_Postition_F();
            Swim_Duck_Position.gameObject.SetActive(true);
            if (Swim_Duck_Position.position != Swim_Duck_Target_Position[Swim_Duck_Events].position)
            {
                Swim_Duck_Position.position = Vector3.MoveTowards
                    (Swim_Duck_Position.position, Swim_Duck_Target_Position[Swim_Duck_Events].position, Swim_Duck_Speed * Time.deltaTime);
                // Checked again after the move, so LookRotation is not given a zero direction on
                // the frame the waypoint is reached.
                if (Swim_Duck_Position.position != Swim_Duck_Target_Position[Swim_Duck_Events].position)
                {
                    Quaternion rotation = Quaternion.LookRotation(Swim_Duck_Target_Position[Swim_Duck_Events].position - Swim_Duck_Position.position);
                    // t = deltaTime × 5, e.g. 0.083 at 60 fps, closes about 8% of the remaining
                    // turn each frame.
                    Swim_Duck_Position.rotation = Quaternion.Slerp(Swim_Duck_Position.rotation, rotation, Time.deltaTime * 5f);
                }
            }
            else
            {
                // Advances one waypoint per arrival; at the last index the swimmer simply stays
                // put.
                if (Swim_Duck_Events < Swim_Duck_Target_Position.Length - 1)
                {
                    Swim_Duck_Events += 1;
                }
            }
        }
        else
        {
            Swim_Duck_Events = 0;
            Swim_Duck_Position.gameObject.SetActive(false);
            Swim_Duck_Position.position = Swim_Duck_Start_Position.position;
        }
    }

    /// <summary>
    /// Moves the swimmer to its start without touching its visibility or waypoint index.
    /// </summary>
    public void P10_Start_Pos() {
        Swim_Duck_Position.position = Swim_Duck_Start_Position.position;
    }
    //重新系乃
    void Re_Set()
    {
        // Only pages 7 and 9 are restarted here; the shuttling duck and Famil_Obj are left as they
        // are.
        if (Fun_System_CS.This_Page == 7)
        {
            Women_Position.position = Women_Start_Position.position;
            reciprocal_Time = Woment_Times;
        }
        if (Fun_System_CS.This_Page == 9)
        {
            Swim_Duck_Events = 0;
            Swim_Duck_Position.gameObject.SetActive(false);
            Swim_Duck_Position.position = Swim_Duck_Start_Position.position;
        }
    }
}
