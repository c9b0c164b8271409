/*
 * Loops a duck through five stages kept in Duck_Event. It waits Start_Times seconds playing
 * Anim_Naqme_2, walks to Target_Position with Anim_Naqme_1, holds Anim_Naqme_2 for Sad_Time, walks
 * back to Start_Position, then refills the first wait and restarts. The single reciprocal_Time
 * countdown serves both waits, so it is reloaded at each hand-off. A change in
 * Fun_System_CS.Re_Play_Anims, checked at the top of Update, calls Re_Set, which puts the duck
 * back at the start of the first wait.
 */
using DG.Tweening;
using UnityEngine;

public class Fun_P3 : MonoBehaviour {

    public Animator Duck_Anim;

    public Transform Start_Position;
    public Transform Target_Position;

    public Transform Duck_Position;

    public int Duck_Event;
    //航跡時間
    public float Start_Times;
    //叼嘴巴
    public float Sad_Time;

    /// <summary>
    /// Shared countdown: it holds Start_Times during stage 0 and Sad_Time during stage 2.
    /// </summary>
    float reciprocal_Time;

    public string Anim_Naqme_1;
    public string Anim_Naqme_2;

    //速度
    public float Speeds;

    AnimatorStateInfo currentState;

    public Fun_System Fun_System_CS;

    int Re_Set_Num = 0;

    void Start () {
        reciprocal_Time = Start_Times;
    }
    void Update () {
        if (Fun_System_CS.Re_Play_Anims != Re_Set_Num)
        {
            Re_Set_Num = Fun_System_CS.Re_Play_Anims;
            Re_Set();
        }
        if (Duck_Event == 0)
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
                // Aims at the target only now, as the walk begins; the facing set by Re_Set lasts
                // through the first wait.
                Duck_Position.LookAt(Target_Position);
                Duck_Event = 1;
                Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
                // Loaded here, before the walk, so the stage 2 hold starts full.
                reciprocal_Time = Sad_Time;
            }
        }
        else if (Duck_Event == 1)
        {
            if (Duck_Position.position != Target_Position.position)
            {
                Duck_Position.position = Vector3.MoveTowards
                    (Duck_Position.position, Target_Position.position, Speeds * Time.deltaTime);
                if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer." + Anim_Naqme_1))
                {
                    Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
                }
            }
            else
            {
                Duck_Event = 2;
                Duck_Anim.Play(Anim_Naqme_2, -1, 0f);
            }
        }
        else if (Duck_Event == 2)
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
                Duck_Event = 3;
                Duck_Anim.Play(Anim_Naqme_1, -1, 0f);
            }         
        }
        else if (Duck_Event == 3)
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
                Duck_Event = 4;
            }
        }
        else if (Duck_Event == 4)
        {
            // One-frame stage that rearms the opening wait; the duck keeps facing Start_Position
            // until stage 0 ends.
            reciprocal_Time = Start_Times;
            Duck_Event = 0;
        }
    }
    void Re_Set()
    {
        reciprocal_Time = Start_Times;
        // Faces Start_Position from wherever the duck is, then moves there; stage 0 re-aims before
        // walking.
        Duck_Position.LookAt(Start_Position);
        Duck_Position.position = Start_Position.position;
        Duck_Event = 0;
    }
}
