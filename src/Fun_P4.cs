/*
 * Runs two independent sequences each frame. A duck walks once from its current spot to
 * Target_Position and then idles in "Take 001". A cow stands for Cow_Talk_Time, talks for
 * Cow_Talking_Time, then stands until reset. Re_Set, triggered when Fun_System_CS.Re_Play_Anims
 * changes, returns the duck to Start_Position and restarts both sequences.
 */
using DG.Tweening;
using UnityEngine;

public class Fun_P4 : MonoBehaviour {

    public GameObject Duck_Obj;

    //起點位置
    public Transform Start_Position;
    //鴨子要去的位置
    public Transform Target_Position;
    //步行速度
    public float Move_Speeds;
    //目前的腳本事件
    public int This_Event;
    //鴨子的動畫
    public Animator Duck_Anim;
    public Animator Cow_Anim;

    /// <summary>
    /// Set on the first moving frame, so the Walk clip and LookAt run once per trip rather than
    /// every frame.
    /// </summary>
    bool Is_Looks = false;

    //容器再起那個函數內最後面
    int Re_Set_Num = 0;

    public Fun_System Fun_System_CS;

    public float Cow_Talk_Time;
    public float Cow_Talking_Time;
    int Cow_Talk_Event=0;

    float Time_Countdown=0;

    void Start ()
    {
    }
    void Update ()
    {
        if (This_Event == 0) {
            if (Duck_Obj.transform.position != Target_Position.position)
            {
                Duck_Obj.transform.position = Vector3.MoveTowards
                    (Duck_Obj.transform.position, Target_Position.position, Move_Speeds*Time.deltaTime);
                if (Is_Looks == false) {
                    Duck_Anim.Play("Walk", -1, 0f);
                    Duck_Obj.transform.LookAt(Target_Position);
                    Is_Looks = true;
                }
            }
            else {
                // Stage 1 has an empty branch, so the duck stays here until the next reset.
                This_Event = 1;                    
                Duck_Anim.Play("Take 001", -1, 0f);
            }
        }
        else if (This_Event == 1)
        {
      
        }

        if (Fun_System_CS.Re_Play_Anims != Re_Set_Num)
        {
            Re_Set_Num = Fun_System_CS.Re_Play_Anims;
            Re_Set();
        }
        // Because the reset check runs just above, a reset restarts the cow's stand phase in the
        // same frame.
        if (Cow_Talk_Event == 0) {
            Cow_Anim.Play("Stand");
            Time_Countdown = Cow_Talk_Time;
            Cow_Talk_Event = 1;
        }
        else if (Cow_Talk_Event == 1) {
            if (Time_Countdown >0) {
                Time_Countdown -= Time.deltaTime;
            }
            else {
                Cow_Talk_Event = 2;
                Cow_Anim.Play("Talk");
                Time_Countdown = Cow_Talking_Time;
            }
        }
        else if (Cow_Talk_Event == 2)
        {
            if (Time_Countdown > 0)
            {
                Time_Countdown -= Time.deltaTime;
            }
            else
            {
                // Stage 3 has no branch, so the cow stays standing.
                Cow_Talk_Event = 3;
                Cow_Anim.Play("Stand");
            }
        }
    }
    //重新系乃
    void Re_Set()
    {
        Duck_Anim.Play("Walk", -1, 0f);
        Is_Looks = false;
        Duck_Obj.transform.position = Start_Position.position;
        This_Event = 0;
        Cow_Talk_Event = 0;
        Cow_Anim.Play("Stand");
    }
}
