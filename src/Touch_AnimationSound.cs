/*
 * Plays a tap reaction on an animal: a movement animation on Animal_Move_Animation, an animation
 * on Animal_Animation, and a sound. The sound player is created once under the AR camera and
 * reused. The collider is off during the reaction. Update turns it back on when the
 * Touch_Animation state has played through, and returns the animal to Play_Initial_Animation.
 * Sheep_Status clears Is_Touch_Animation and calls Play_Animal_Animation_End to cut a reaction
 * short.
 */
using UnityEngine;

public class Touch_AnimationSound : MonoBehaviour {


    public GameObject           ARCamera_Object;                //摄像头
    /* 声明动画对象 */
    public GameObject	        Animal_Animation;				//动物的动画组件
    /* 声明声音的对象 */
    public GameObject		    Animal_Move_Animation;			//为控制动画是否运动所创建的空物体组件
    /* 声明声音创建体 */
    public GameObject		    Add_Sound_Object;               //需要播放的声音对应的播放器
    public AudioClip		    Self_Sound;						//这个声音组件对应的声音

    /* 声明播放的动画 */
    public string 			    Play_Animation;					//Animation_Animal对应需要播放的动画
    public string 			    Play_Initial_Animation;			//点击后再返回的动画

    /*标记*/
    public bool 			    Is_Touch_Animation;				//判断是否触发动画，默认为否

    /// <summary>
    /// Instance made from Add_Sound_Object, kept so later taps reuse it.
    /// </summary>
    private GameObject		    Get_Add_Sound_Object;            //创建的声音对象

    void Awake() {
        ARCamera_Object                 = GameObject.Find("ARCamera");              //调出摄像头
    }

	void Start () {
        Is_Touch_Animation              = false;                                    //默认为false
	}
	
	void Update () {
        if (Is_Touch_Animation) {
            if (Animal_Move_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Touch_Animation")) {
			    // normalizedTime above 1 means Touch_Animation has played through once.
			    if (Animal_Move_Animation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
                    /* 结束动画 */
                    Animal_Move_Animation.GetComponent<Animator>().Play("Stop_Move", -1, 0.0f);
                    Play_Animal_Animation_End();
                    this.GetComponent<Collider>().enabled   = true;
				    Is_Touch_Animation          = false;
				
			    }
            }
        }
	}

    /// <summary>
    /// 结束播放动作
    /// </summary>
    public void Play_Animal_Animation_End() {
        Animal_Animation.GetComponent<Animator>().Play(Play_Initial_Animation, -1, 0.0f);
    }

	/// <summary>
	/// 动物动画和声音
	/// </summary>
	public void Play_Animal_Sound_Animation() {
		// Only the first tap instantiates; true keeps the player's world pose under the camera.
		if( Get_Add_Sound_Object == null ) {
			Get_Add_Sound_Object						= Instantiate(Add_Sound_Object);		//创建声音
			Get_Add_Sound_Object.GetComponent<AudioSource>().clip		= Self_Sound;
            Get_Add_Sound_Object.transform.SetParent(ARCamera_Object.transform, true);
		}
		
		Animal_Move_Animation.GetComponent<Animator>().Play ("Touch_Animation", -1, 0.0f);		//Animation_Animal动画播放
		Get_Add_Sound_Object.GetComponent<AudioSource>().Play();									//声音播放

        /* 播放动画 */
		Animal_Animation.GetComponent<Animator>().Play(Play_Animation, -1, 0.0f);					//Animation_Animal下的动画播放

		/* 防止过度触发 */
		this.GetComponent<Collider>().enabled		= false;
		Is_Touch_Animation							= true;
		
	}
	
}
