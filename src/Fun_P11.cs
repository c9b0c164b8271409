using UnityEngine;

public class Fun_P11 : MonoBehaviour {

    /* 赋值 - 组件 */
    public Animator             Duck_Anim;
    public Transform            Start_Position;
    public Fun_P7               Fun_P7_CS;


	// Update is called once per frame
	void Update () {
        // Calls every frame to keep Fun_P7's start position updated on this page.
        Fun_P7_CS.P10_Start_Pos();
    }

    /// <summary>
    /// 起飞
    /// </summary>
    public void Start_Fly() {
        Duck_Anim.Play("UP", -1, 0.0f);
    }

    /// <summary>
    /// 触发动画
    /// </summary>
    public void Play_Flys() {
        /* 开启动画层 */
        Duck_Anim.Play("Fly", -1, 0.0f);
        // Layer 1 plays movement while the default layer plays the wing animation.
        Duck_Anim.Play("P11_Duck_Move", 1, 0.0f);
    }

    /// <summary>
    /// 触发动画-收回
    /// </summary>
    public void Play_Down() {
        /* 开启动画层 */
        Duck_Anim.Play("down", -1, 0.0f);
        Duck_Anim.Play("Stop", 1, 0.0f);
    }

    /// <summary>
    /// 切换坐标
    /// </summary>
    public void Start_Postition_F() {
        Duck_Anim.transform.position    = Start_Position.position;
        Duck_Anim.transform.rotation    = Start_Position.rotation;
    }

}
