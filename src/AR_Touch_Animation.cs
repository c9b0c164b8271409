/*
 * Turns a click or single-finger tap on one of the page's animated models into that model's
 * animation and sounds, and runs a follow-up sequence when index 2 (the duck) is tapped. Update
 * builds a ray and a one-frame tap flag from mouse or touch input. It then raycasts and compares
 * the hit collider's object with each Animator. Index 1 also sets the shared static
 * Animal_Animation_Move.Is_Touch, and index 0 reacts only while no duck sequence is running. The
 * duck sequence plays the guidance audio once, then Touch_Sleep on animator 0, and resets to
 * Breathe once Shake_head has played through.
 */
using UnityEngine;

public class AR_Touch_Animation : MonoBehaviour {

		public bool Is_PC;

		/// <summary>
		/// Indexes 0 and 1 must also exist in Touch_Play_Animation_name and Animal_Music, matched
		/// by position.
		/// </summary>
		public Animator[] Touch_Play_Animation; //可以點擊後播放動畫的模型

		public string[] Touch_Play_Animation_name; //可點擊後播放動畫的名稱


		public GameObject Audio_Control; //控制音樂物件

		public AudioClip[] Animal_Music; // 當前模型的音樂


		public GameObject Duck_Help_Audio; // 鴨子語音引導

		private Ray ray;
	
		private bool Is_Touch;


		private int Touch_number;



		private bool Is_Touch_Duck; //是否觸碰到小鴨

		private bool Is_Duck_Talk; // 小鴨在說話

		private bool Is_Cow_End;

		public GameObject Touch_Audio; // 點擊的音效

		// Use this for initialization
	void  Start (){
	
	}
	
	// Update is called once per frame
	void  Update (){



			// Is_Touch is true only on the frame the button goes down or a touch begins, so
			// holding does not retrigger.
			if (Is_PC) { // is pc
				
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if (Input.GetMouseButtonDown (0)) {
					Is_Touch = true;
				} else {
					Is_Touch = false;
				}
				
			} else {    // is mobile
				
				for (int i = 0; i < Input.touchCount; i++) {
					// With two or more fingers down the body is skipped, so the ray and Is_Touch
					// keep last frame's values.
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

		if (Physics.Raycast(ray, out hit, 100000) && Is_Touch){
			

			for(int i = 0; i < Touch_Play_Animation.Length; i++){ // 點到模型後出現動畫


				if(hit.collider.gameObject == Touch_Play_Animation[i].gameObject){
					Touch_number = i; // 控制觸碰到的編號

					// The static flag sends Animal_Animation_Move objects to their far points;
					// Play with normalizedTime 0 restarts the clip even if it is already playing.
					if(Touch_number == 1){ //公雞時
						Animal_Animation_Move.Is_Touch = true;
						Touch_Play_Animation[i].Play(Touch_Play_Animation_name[i],-1,0);

						Audio_Control.GetComponent<AudioSource>().clip = Animal_Music[i]; // 動物音樂
						Audio_Control.GetComponent<AudioSource>().Play();
						Touch_Audio.GetComponent<AudioSource>().Play();
					}

					if(Touch_number == 2){ //小鴨時
						Is_Touch_Duck = true;
						Touch_Audio.GetComponent<AudioSource>().Play();
					}

					// While the duck sequence runs the cow ignores taps, so its own clip cannot
					// cut into Touch_Sleep.
					if(Touch_number == 0 && Is_Touch_Duck == false){ // 觸碰到乳牛時 發出一次Touch_Play_Animation_name 
					Touch_Play_Animation[i].Play(Touch_Play_Animation_name[i],-1,0);

					
					Audio_Control.GetComponent<AudioSource>().clip = Animal_Music[i];
					Audio_Control.GetComponent<AudioSource>().Play();
						Touch_Audio.GetComponent<AudioSource>().Play();

					}
					
		

					
				}
				
			}



		}



		// This block runs every frame while the duck flag is set, so each step has its own flag to
		// make it fire once.
		if (Is_Touch_Duck == true) { //觸碰到小鴨時 乳牛說話

			if( Is_Duck_Talk == false){ // 只會撥放一次

			Is_Duck_Talk = true;
			Duck_Help_Audio.GetComponent<AudioSource>().Play(); // 撥放說話

			}
			
			// Waits for the guidance clip to stop; Is_Cow_End keeps Touch_Sleep from restarting on
			// every later frame.
			if(Duck_Help_Audio.GetComponent<AudioSource>().isPlaying == false && Is_Duck_Talk == true && Is_Cow_End == false){
					Is_Cow_End = true;

				Touch_Play_Animation[0].Play("Touch_Sleep",-1,0);				

			}


			if(Is_Cow_End == true){

				if(Touch_Play_Animation[0].GetCurrentAnimatorStateInfo(0).IsName ("Shake_head")){

					// normalizedTime above 1 means Shake_head has played through once; only then
					// do the flags clear and a new duck tap count.
					if(Touch_Play_Animation[0].GetCurrentAnimatorStateInfo(0).normalizedTime > 1){
					
					
					Touch_Play_Animation[0].Play("Breathe",-1,0);
					Is_Touch_Duck = false;
					Is_Duck_Talk = false;
					Is_Cow_End = false;
						
				}
			

			}


			}



		}




	


		}


	/// <summary>
	/// Objects are found by name on every enable, so those names must exist in the active scene;
	/// only the duck flag is reset here.
	/// </summary>
	void OnEnable(){ // 切換該頁面會執行
	

			Touch_Audio = GameObject.Find("Touch_Sound");
			Audio_Control = GameObject.Find ("Animal_Music_Control");
			Duck_Help_Audio = GameObject.Find ("AR_Color_Help");

			Is_Touch_Duck = false;
	}
}
