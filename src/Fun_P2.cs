/*
 * Moves a duck back and forth between two transforms in a looping four-stage cycle kept in
 * Duck_Event. It walks to Target_Position with Anim_Naqme_1, holds Anim_Naqme_2 for Sad_Time
 * seconds, walks back to Start_Position, then turns round and repeats. reciprocal_Time is the
 * countdown for the hold. Each frame first compares Fun_System_CS.Re_Play_Anims with the last
 * value seen, and when it has changed Re_Set snaps the duck back to the start of stage 0.
 */
using DG.Tweening;
using UnityEngine;

public class Fun_P2 : MonoBehaviour {


    public Animator Duck_Anim;

    public Transform Start_Position;
    public Transform Target_Position;

    public Transform Duck_Position;    

    public int Duck_Event;
   
    //叼嘴巴
    public float Sad_Time;

    float reciprocal_Time;

    public string Anim_Naqme_1;
    public string Anim_Naqme_2;
 
    //速度
    public float Speeds;

    AnimatorStateInfo currentState;

    public Fun_System Fun_System_CS;
    /// <summary>
    /// Starts at 0, so a nonzero replay counter on the first frame also triggers a reset.
    /// </summary>
    int Re_Set_Num = 0;
    void Start () {
        reciprocal_Time = Sad_Time;
        Duck_Position.LookAt(Target_Position);
    }
    void Update () {
        if (Fun_System_CS.Re_Play_Anims != Re_Set_Num)
        {            
            Re_Set_Num = Fun_System_CS.Re_Play_Anims;
            Re_Set();
        }
        if (Duck_Event == 0)
        {            
            // Exact equality is reached because MoveTowards lands on the target once it is within
            // one step; e.g. Speeds 100 at deltaTime 0.02 moves 2 units per frame.
            if (Duck_Position.position != Target_Position.position)
            {                
                Duck_Position.position = Vector3.MoveTowards
                    (Duck_Position.position, Target_Position.position, Speeds* Time.deltaTime);
                // Only restarts the clip when layer 0 is in another state, so the clip keeps
                // playing instead of restarting every frame.
                if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer." + Anim_Naqme_1))
                {
                    Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
                }
            }
            else {
                Duck_Event = 1;
                Duck_Anim.Play(Anim_Naqme_2, -1, 0f);
            }         
        }
        else if (Duck_Event == 1) 
        {
            if (reciprocal_Time > 0)
            {
                reciprocal_Time -= Time.deltaTime;
                if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer." + Anim_Naqme_2))
                {
                    Duck_Anim.Play(Anim_Naqme_2, -1, 0f);
                }
            }
            else
            {
                Duck_Position.LookAt(Start_Position);
                Duck_Event = 2;
                Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
            }           
        }
        else if (Duck_Event == 2)
        {
            if (Duck_Position.position != Start_Position.position)
            {
                Duck_Position.position = Vector3.MoveTowards
                    (Duck_Position.position, Start_Position.position, Speeds * Time.deltaTime);
                if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer." + Anim_Naqme_1))
                {
                    Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
                }
            }
            else
            {
                Duck_Event = 3;
            }
        }
        else if (Duck_Event == 3)
        {
            // Lasts a single frame: it re-aims, refills the hold timer and loops to stage 0.
            Duck_Position.LookAt(Target_Position);
            reciprocal_Time = Sad_Time;
            Duck_Event = 0;
        }     
    }
    void Re_Set()
    {
        reciprocal_Time = Sad_Time;
        Duck_Position.position = Start_Position.position;
        Duck_Position.LookAt(Target_Position);
        Duck_Event = 0;
    }
}
