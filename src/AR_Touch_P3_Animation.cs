using UnityEngine;

/// <summary>
/// Page 3 runs two sequences. A duck tap walks the duck back and plays the spoken guidance, then
/// the hen waves its wings and shakes its head, and the duck walks off again. A hen tap sends the
/// hen through three moves with eating in between.
/// </summary>
public class AR_Touch_P3_Animation : MonoBehaviour {

		public bool Is_PC;

		public GameObject Big_Hen; // 大雞模型

		public GameObject P3_Duck; // 小鴨模型

		public GameObject Duck_Help_Audio; // 鴨子語音引導

		 public GameObject Audio_Control; //控 動物音樂

		public AudioClip[] Animal_Music; // 動物音樂陣列

		public GameObject Touch_Audio; // 點到小鴨音效
		

		private Ray ray; 

		private bool Is_Touch; // 觸碰

	
		private bool Is_Duck_Move; // 鴨子是否走動
		private bool Touch_Duck_Loop; // 開始點擊小鴨

		private bool End_Move_Back; // 小鴨返回完成

		private bool Voice_end; // 語音撥放完畢
	
	
		private bool Is_Hen_Move1; //走往第一個落點
	
	
		private bool Touch_Hen_Loop; // 開始觸碰雞
		private bool Is_End_Waving_wings; // 是否結束揮動翅膀
	

		private bool[] Big_Hen_move_End; // 大雞移動是否結束

		private int big_hen_move_int; // 大雞第幾次移動

		private int b;

	// Use this for initialization
	void  Start (){
	
	}
	
	// Update is called once per frame
	void  Update (){
		
		
		
		// Is_Touch is true only on the frame the button or touch goes down, so a held press
		// triggers once.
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

		// Only one sequence runs at a time. Neither animal reacts while Touch_Duck_Loop or
		// Touch_Hen_Loop is set, and the duck also ignores taps while it is still walking.
		if (Physics.Raycast(ray, out hit, 100000) && Is_Touch){

			if(hit.transform.gameObject == P3_Duck && Touch_Duck_Loop == false && Touch_Hen_Loop == false && Is_Duck_Move == false){ //點到小鴨
				Touch_Duck_Control(); //觸碰小鴨
				Touch_Audio.GetComponent<AudioSource>().Play();
		
			}

			if(hit.transform.gameObject == Big_Hen && Touch_Duck_Loop == false && Touch_Hen_Loop == false){ //點到大雞
				
				Touch_Hen_Control();
				Touch_Audio.GetComponent<AudioSource>().Play();
			}

		}


		// Each handler waits on an animation ending, so it is polled every frame while its loop
		// flag is set.
		if(Touch_Duck_Loop == true){
			Touch_Duck_Control(); // 觸碰小鴨
			
		}




		if (Touch_Hen_Loop == true) {
			Touch_Hen_Control(); // 觸碰雞
		}




		// The legacy Animation clip moves the duck while the Animator plays the walk cycle. Once
		// the clip ends, the duck stops and plays "Frustrated".
		if (!P3_Duck.GetComponent<Animation>().IsPlaying("Duck_Move") && Is_Duck_Move == true) { //控制鴨子停



			Is_Duck_Move = false;
			P3_Duck.GetComponent<Animator>().Play("Frustrated",-1,0);


			if(Touch_Duck_Loop == true){ // 控制 停止後 鴨子回到原始位置
				Touch_Duck_Loop = false;

				End_Move_Back = false;
				Voice_end = false;

			}

		}


		// Voice_end lets this run once per duck tap, after the guidance stops. It is cleared again
		// when the duck stops.
		if(!Duck_Help_Audio.GetComponent<AudioSource>().isPlaying && End_Move_Back == true && Voice_end == false){ //語音撥放完畢

				Voice_end = true;

				Audio_Control.GetComponent<AudioSource>().clip = Animal_Music[0]; // 動物樂音
				Audio_Control.GetComponent<AudioSource>().Play();

				Big_Hen.GetComponent<Animator>().Play("Waving_wings",-1,0); //剛開始雞 揮動翅膀
		}

		if (Big_Hen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Waving_wings")) {

			// normalizedTime above 1 means the state has played through once. Is_End_Waving_wings
			// keeps the head shake from restarting every frame.
			if (Big_Hen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f && Is_End_Waving_wings == false) {


				Is_End_Waving_wings = true;
				Big_Hen.GetComponent<Animator>().Play("Shack_Head",-1,0); // 揮動翅膀後 原地搖頭

				// After a duck tap, the duck walks off again only once the hen has finished
				// waving.
				if(Touch_Duck_Loop == true){

					P3_Duck.GetComponent<Animator> ().Play ("Walk", -1, 0);
					P3_Duck.GetComponent<Animation> ().Play ("Duck_Move");

					Is_Duck_Move = true; // 開始移動小鴨


				}

			}


		}



		// Picture_End is a shared static flag. Clearing it here consumes it, so the walk starts
		// once per capture.
		if (New_Capture_Camera.Picture_End == true) { // 截圖結束後 走路回來


			New_Capture_Camera.Picture_End = false;
			Is_Duck_Move = true;
			P3_Duck.GetComponent<Animator> ().Play ("Walk", -1, 0);
			
			
		}

	
	}


	/// <summary>
	/// Runs each time the page object is activated: the duck walks in, the hen waves and then shakes
	/// its head, and the hen moves start over.
	/// </summary>
	void OnEnable(){ // 切換的時候就會開啟



			Touch_Audio = GameObject.Find ("Touch_Sound"); //點擊音效
			Duck_Help_Audio = GameObject.Find ("AR_Color_Help"); //鴨子語音引導

			Audio_Control = GameObject.Find ("Animal_Music_Control"); //控制動物音樂
			Audio_Control.GetComponent<AudioSource> ().clip = Animal_Music [0];
			Audio_Control.GetComponent<AudioSource> ().Play ();

			P3_Duck.GetComponent<Animator> ().Play ("Walk", -1, 0); //進來時播放小鴨走路
			Big_Hen.GetComponent<Animator> ().Play ("Waving_wings", -1, 0); //播放雞 揮動翅膀

			Is_Duck_Move = true; //鴨子是否走動

			// There is one flag per hen move. big_hen_move_int runs from 1 to 3, so slot
			// big_hen_move_int-1 marks that move as done.
			Big_Hen_move_End = new bool[3]; //判斷大雞走路是否結束

			
			for (b = 0; b < Big_Hen_move_End.Length; b++) {

				Big_Hen_move_End [b] = false;
			}
			
			big_hen_move_int = 0; //設定 播放 第幾次
			Touch_Hen_Loop = false; // 換頁時中斷的雞也從頭開始
			Is_End_Waving_wings = false; // 揮動翅膀後再搖頭

	}

	/// <summary>
	/// The first call starts the walk back. Later calls wait for Duck_Move_Back to end, then idle
	/// the duck and play the guidance once.
	/// </summary>
	void Touch_Duck_Control(){ //觸碰小鴨
		

		if (Touch_Duck_Loop == false) { // 控制點擊後不能再去點其他動物
			Touch_Duck_Loop = true;

			P3_Duck.GetComponent<Animator> ().Play ("Walk", -1, 0);
			P3_Duck.GetComponent<Animation> ().Play ("Duck_Move_Back");


		
		}
		
		if (Touch_Duck_Loop == true && !P3_Duck.GetComponent<Animation> ().IsPlaying ("Duck_Move_Back") && End_Move_Back == false) { //小鴨返回後 鴨子Idle


			End_Move_Back = true;
		
			P3_Duck.GetComponent<Animator> ().Play ("New State", -1, 0);
			Duck_Help_Audio.GetComponent<AudioSource> ().Play ();

			Is_End_Waving_wings = false; // 揮動翅膀是否結束

		}
		
	}


	/// <summary>
	/// The hen order is Big_Hen_Move1, eat, Big_Hen_Move2, eat, Big_Hen_Move3, shake head. Move 3
	/// ends the loop and resets the counters for the next tap.
	/// </summary>
	void Touch_Hen_Control(){

		if (Touch_Hen_Loop == false){

			Touch_Hen_Loop = true;


			Big_Hen.GetComponent<Animator>().Play("Walk",-1,0);
			Big_Hen.GetComponent<Animation>().Play("Big_Hen_Move1");
			big_hen_move_int++;
			

		}

		if(!Big_Hen.GetComponent<Animation>().IsPlaying("Big_Hen_Move"+big_hen_move_int) && Touch_Hen_Loop == true && Big_Hen_move_End[big_hen_move_int-1] == false){
			

			if(big_hen_move_int < 3){

				Big_Hen_move_End[big_hen_move_int-1] = true;
				Big_Hen.GetComponent<Animator>().Play("Eat",-1,0); // 走到第一個點後播放 吃

			}else if(big_hen_move_int == 3){

				Touch_Hen_Loop = false;
				Big_Hen.GetComponent<Animator>().Play("Shack_Head",-1,0); // 回到原點後 搖頭

				for (b = 0; b < Big_Hen_move_End.Length; b++) {
					
					Big_Hen_move_End [b] = false;
				}
				
				big_hen_move_int = 0;


			}
		}


		if (Big_Hen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Eat")) {

				// When the eat state has played through, the next numbered clip starts. For
				// example, after move 2 the counter becomes 3 and Big_Hen_Move3 plays.
				if (Big_Hen.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f && Big_Hen_move_End[big_hen_move_int-1] == true) {
				

				big_hen_move_int++;
				Big_Hen.GetComponent<Animator>().Play("Walk",-1,0);
				Big_Hen.GetComponent<Animation>().Play("Big_Hen_Move"+big_hen_move_int);

				


			}



		}

	}

}
