/*
 * Pairs a duck and a sheep in a loop kept in Duck_Event. The duck walks at a fixed 80 units per
 * second to Target_Position while the sheep eats. It then plays Sad for Sad_Time seconds, during
 * which the sheep may turn angry and Angry_Obj is shown. It walks back to Start_Position with the
 * sheep angry, and on arrival the sheep returns to Eat and the marker is hidden. Sheep_Angre_Time
 * is a second countdown, armed on arrival, that delays the reveal. A change in
 * Fun_System_CS.Re_Play_Anims calls Re_Set, which restores the opening state from any stage.
 */
using UnityEngine;
using DG.Tweening;

public class Fun_P5: MonoBehaviour {

    public Animator Sheep_Anim;
    public Animator Duck_Anim;
    //叼嘴巴
    public float Sad_Time;
    float reciprocal_Time;

    int Duck_Event;
    //起點位置
    public Transform Start_Position;
    //鴨子要去的位置
    public Transform Target_Position;
    public Transform Duck_Position;

    public Fun_System Fun_System_CS;

    //容器再起那個函數內最後面
    int Re_Set_Num = 0;

    public GameObject Angry_Obj;
    /// <summary>
    /// Armed when the duck reaches the target and cleared once the angry reveal has run, so the
    /// reveal happens once per visit.
    /// </summary>
    public bool sheep_Event;

    float Sheep_Angre_Time;
    public float Sheep_Set_Angre_Time;

    
	void Start () {
        reciprocal_Time = Sad_Time;
        Duck_Position.LookAt(Target_Position);
        Duck_Anim.Play("Walk", -1, 0f);
        Sheep_Anim.Play("Eat", -1, 0f);
        Angry_Obj.SetActive(false);
    }
    void Update () {
        if (Fun_System_CS.Re_Play_Anims != Re_Set_Num)
        {            
            Re_Set_Num = Fun_System_CS.Re_Play_Anims;
            Re_Set();
        }

        switch (Duck_Event)
        {
            case 0:
                if (Duck_Position.position != Target_Position.position)
                {
                    Duck_Position.position = Vector3.MoveTowards
                        (Duck_Position.position, Target_Position.position, 80 * Time.deltaTime);
                    // Hidden on every walking frame, so the marker stays off on the way out.
                    Angry_Obj.SetActive(false);
                    if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.Walk"))
                    {
                        Duck_Anim.Play("Walk", -1, 0f);
                        Sheep_Anim.Play("Eat", -1, 0f);                        
                    }
                }
                else {
                    Duck_Event = 1;
                    Duck_Anim.Play("Sad", -1, 0f);
                    sheep_Event = true;
                    // E.g. a Sheep_Set_Angre_Time of 1.5 makes the reveal wait at least 1.5 s
                    // after arrival.
                    Sheep_Angre_Time = Sheep_Set_Angre_Time;
                }
                break;
            case 1:
                if (reciprocal_Time > 0)
                {
                    reciprocal_Time -= Time.deltaTime;
                    if (Duck_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.Sad"))
                    {
                        Duck_Anim.Play("Sad", -1, 0f);
                        Sheep_Anim.Play("angry", -1, 0f);
                    }
                    if (sheep_Event) {
                        
                       
                        // This countdown only runs while the duck's own hold is still counting, so
                        // it must run out before the hold does for the reveal to fire in this
                        // visit.
                        if (Sheep_Angre_Time > 0) {
                            Sheep_Angre_Time -= Time.deltaTime;
                        }
                        else if (Sheep_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.angry")) {

                            Sheep_Anim.Play("angry", -1, 0f);
                            sheep_Event = false;
                            Angry_Obj.SetActive(true);
                        }
                    }


                }
                else
                {
                    Duck_Position.LookAt(Start_Position);
                    Duck_Event = 2;
                    
                    Duck_Anim.Play("Walk", -1, 0f);
                    // Refilled here for the next visit, since stage 0 never touches it.
                    reciprocal_Time = Sad_Time;
                }
                break;
            case 2:
                if (Duck_Position.position != Start_Position.position)
                {
                    Duck_Position.position = Vector3.MoveTowards
                        (Duck_Position.position, Start_Position.position, 80 * Time.deltaTime);
                    // Tests the sheep's state rather than the duck's, and replays both clips
                    // whenever the sheep has left angry.
                    if (Sheep_Anim.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.angry"))
                    {
                        Duck_Anim.Play("Walk", -1, 0f);
                        Sheep_Anim.Play("angry", -1, 0f);                        
                    }
                }
                else
                {
                    Duck_Event = 0;
                    Duck_Position.LookAt(Target_Position);
                    
                    Sheep_Anim.Play("Eat", -1, 0f);
                    Angry_Obj.SetActive(false);
                }
                break;
            default:
                break;
        }
        
    }
    void Re_Set()
    {
        reciprocal_Time = Sad_Time;
        Duck_Position.position = Start_Position.position;
        Duck_Position.LookAt(Target_Position);
        Duck_Anim.Play("Walk", -1, 0f);
        Sheep_Anim.Play("Eat", -1, 0f);
        Duck_Event = 0;
        Angry_Obj.SetActive(false);
    }
}
