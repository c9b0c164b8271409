/*
 * Handles taps on the P5 sheep and duck, letting only one of them run a sequence at a time. A
 * sheep tap plays its sound and starts Sheep_Animation_Control, which runs each frame. It walks
 * the sheep through Sheep_Move1, eat, Sheep_Move2, eat and Sheep_Move3, then resets and idles. A
 * duck tap sets the static Is_Touch_P5Duck, which Duck_Move_Animation reads and later clears.
 */
using UnityEngine;

public class P5_AR_Touch_Animation : MonoBehaviour {
	

		public bool Is_PC;

		public GameObject Audio_Control; // 控制動物音效

		public AudioClip[] Animal_Music; // 動物聲音陣列

		public GameObject Touch_P5Sheep_Object;
		public GameObject Touch_P5Duck_Object;

		public GameObject Touch_Audio; //點擊的音效

		
		private Ray ray;
		
		private bool Is_Touch;


		private bool Is_Touch_P5Sheep;
		private bool[] Is_Sheep_Move;
		private bool[] Is_Sheep_Eat;

		private int Sheep_Move_Int; //羊第幾次走動
		private int Sheep_Eat_Int;

		/// <summary>
		/// Static so Duck_Move_Animation can read and clear it; while true, sheep and duck taps are
		/// both ignored.
		/// </summary>
		public static bool Is_Touch_P5Duck;



	void  Start (){

	
	}
	
	// Update is called once per frame
	void  Update (){


			if (Is_PC) { // is pc
				
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if (Input.GetMouseButtonDown (0)) {
					Is_Touch = true;
				} else {
					Is_Touch = false;
				}
				
			} else {    // is mobile
				
				for (int i = 0; i < Input.touchCount; i++) {
					if (Input.touchCount < 2) { //set touch count 2		
						ray = Camera.main.ScreenPointToRay (Input.GetTouch (i).position);
						
						
						if (Input.GetTouch (i).phase == TouchPhase.Began) { //touch phase
							Is_Touch = true;
							
						} else {
							Is_Touch = false;
							
						}
					}
				}
				
			}






		RaycastHit hit;

		if(Physics.Raycast(ray, out hit, 100000) && Is_Touch){ //點到頁面上模型


			// Both guards are needed so a tap during either sequence is ignored; the sheep flag
			// clears only after the third walk ends.
			if(hit.transform.gameObject == Touch_P5Sheep_Object && Is_Touch_P5Sheep == false && Is_Touch_P5Duck == false){// 如果點到羊
				Is_Touch_P5Sheep = true; //點到羊後進行判斷

				Is_Touch_P5Duck = false;

				Audio_Control.GetComponent<AudioSource>().clip = Animal_Music[0]; // 播放羊的音效
						Audio_Control.GetComponent<AudioSource>().Play();
						Touch_Audio.GetComponent<AudioSource>().Play();
				
			}


			if(hit.transform.gameObject == Touch_P5Duck_Object && Is_Touch_P5Sheep == false && Is_Touch_P5Duck == false){ //如果點到鴨子
					Is_Touch_P5Duck = true; //點到鴨子
					Is_Touch_P5Sheep = false;
				Touch_Audio.GetComponent<AudioSource>().Play();
				
			}
		
			



			}
		
		
		
		
		if (Is_Touch_P5Sheep == true) { // 如果點到羊時開始撥放羊吃草

				Sheep_Animation_Control();
		}
		





	
	}

	void OnEnable(){

			Touch_Audio = GameObject.Find ("Touch_Sound"); // 頁面切換後 開啟點擊聲音
			Audio_Control = GameObject.Find("Animal_Music_Control");

			// Three walks and two eats; the arrays are recreated on each enable, so the sheep
			// counters start again from the first walk.
			Is_Sheep_Move = new bool[3]; // 設定羊三次吃草判斷
			Is_Sheep_Eat = new bool[2];
			Re_Sheep_Animation();

	}



	
	void  Sheep_Animation_Control (){ // 控制觸碰到羊後動畫的控制方式
			// This runs every frame, so the flag makes each walk start once; e.g. with
			// Sheep_Move_Int 1, Sheep_Move2 plays once.
			if (Is_Sheep_Move [Sheep_Move_Int] == false) { // 走路
				Is_Sheep_Move [Sheep_Move_Int] = true;
			Touch_P5Sheep_Object.GetComponent<Animation>().Play("Sheep_Move"+(Sheep_Move_Int+1) );
			Touch_P5Sheep_Object.GetComponent<Animator>().Play("Walk",-1,0);

			}
			
			if (Sheep_Move_Int < 2 ) { // 吃草動作
				
				// Animation.isPlaying false means the legacy walk clip has ended, so eating starts
				// only after the sheep arrives.
				if (Is_Sheep_Move [Sheep_Move_Int] == true && Touch_P5Sheep_Object.GetComponent<Animation>().isPlaying == false && Is_Sheep_Eat [Sheep_Eat_Int] == false ) {
					Is_Sheep_Eat [Sheep_Eat_Int] = true;
				Touch_P5Sheep_Object.GetComponent<Animator>().Play("Eat_AR_Touch",-1,0);
				}
				
				if (Is_Sheep_Eat [Sheep_Eat_Int] == true) {
				
				if(Touch_P5Sheep_Object.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Eat_AR_Touch")){
					
					// After Eat_AR_Touch plays through, both counters advance so the next frame
					// starts the next walk; from 1 this reaches the third walk, which has no eat.
					if(Touch_P5Sheep_Object.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&  Is_Sheep_Move [Sheep_Move_Int + 1] == false && Sheep_Move_Int < 2){
						
							
							Sheep_Move_Int++; // 控制到第二次吃之前
							Sheep_Eat_Int++;
							
							
						}
						
					}
				}
				
				
			}else if(Sheep_Move_Int == 2 && Is_Sheep_Move [Sheep_Move_Int] == true &&  Touch_P5Sheep_Object.GetComponent<Animation>().isPlaying == false && Sheep_Move_Int == 2){ //走三次後的動作
				
				Is_Touch_P5Sheep = false; // 重新進行判斷
				Re_Sheep_Animation();
				
				Touch_P5Sheep_Object.GetComponent<Animator>().Play("Eat_Idle",-1,0); //播放吃草
				
				
				
			}
		
		}




	/// <summary>
	/// Called from OnEnable and after the third walk; both arrays must already exist.
	/// </summary>
	void Re_Sheep_Animation(){ // 將羊移動與吃草的值設為0

				Sheep_Move_Int = 0;
				Sheep_Eat_Int = 0;
		
		for(int i = 0; i < Is_Sheep_Move.Length; i++){
				
				Is_Sheep_Move [i] = false;
				
			}
		
		for(int b = 0; b < Is_Sheep_Eat.Length; b++){
				
				Is_Sheep_Eat[b] = false;
		}

		}
}
