/*
 * Walks this duck through idle waypoints until the P5 duck is tapped, then through talk waypoints
 * toward the sheep. Reaching the last talk point sets the static Can_Play_idle_move, which stops
 * both walks, plays the help audio and switches to New State. When that audio ends the sheep plays
 * Angry. Once Angry has played through, the sheep returns to Eat_Idle, both flags clear, the
 * indexes reset and the duck walks again. P5_AR_Touch_Animation sets the tap flag.
 */
using UnityEngine;

public class Duck_Move_Animation : MonoBehaviour {



		public GameObject Sheep_Object;

		public GameObject[] Get_Duck_idle_movepos; //等待時鴨子要去的點

		public GameObject[] Get_Duck_talk_movepos; // 點到羊時 鴨子去的點

		public float Duck_Move_Speed; // 鴨子的移動速度

		public float Rotate_line; // 讓鴨子轉向的值 
		public float dis; // 距離  離點多厚時切換到下個點 

		public GameObject Help_Talk;


		private int Get_Move_Pos;

		private int Get_Talk_Move_Pos;

		private float pos_dis;


		private bool End_Sheep_Angry; // 結束羊生氣



	

		/// <summary>
		/// True while the duck waits at the sheep; both walking branches in Update need it false.
		/// </summary>
		public static bool Can_Play_idle_move;

	// Use this for initialization
	void  Start (){

	
	}
	
	// Update is called once per frame
	void  Update (){


		if (P5_AR_Touch_Animation.Is_Touch_P5Duck == false && Can_Play_idle_move == false) { //鴨子的等待時的話

			Idle_Move_Pos ();

		} else if(P5_AR_Touch_Animation.Is_Touch_P5Duck == true && Can_Play_idle_move == false){ // 如果點 小鴨 就讓它往羊的方向移動

			Talk_Move_Pos();
		}




		// Checked every frame after arrival; End_Sheep_Angry makes Angry start only once instead
		// of restarting each frame.
		if (Can_Play_idle_move == true && End_Sheep_Angry == false && Help_Talk.GetComponent<AudioSource>().isPlaying == false) { //撥放完語言後 羊生氣

			End_Sheep_Angry = true;
			Sheep_Object.GetComponent<Animator>().Play("Angry",-1,0);
		}



		if (Sheep_Object.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Angry")) {

			// Requiring End_Sheep_Angry means only the Angry started above resets the duck.
			if (Sheep_Object.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f && End_Sheep_Angry == true) {
				
				Sheep_Object.GetComponent<Animator>().Play("Eat_Idle",-1,0); // 羊生氣後回到待機狀態


				P5_AR_Touch_Animation.Is_Touch_P5Duck = false;
				Can_Play_idle_move = false;
				Get_Move_Pos = 0;
				Get_Talk_Move_Pos = 0;
				this.GetComponent<Animator>().Play("Walk",-1,0); // 播放走路
				
				End_Sheep_Angry = false;



			}
			
		}








		
	
	}



	void Idle_Move_Pos(){ // 正常移動

			if (this.transform.localPosition != Get_Duck_idle_movepos [Get_Move_Pos].transform.localPosition) {
			
			this.transform.Translate (Vector3.forward * Duck_Move_Speed);
				
				Vector3 Direction = (Get_Duck_idle_movepos [Get_Move_Pos].transform.localPosition - this.transform.localPosition) * Duck_Move_Speed;

				Quaternion LookRotation = Quaternion.LookRotation (Direction);
				
				// Slerp by the fixed fraction Rotate_line eases the heading; e.g. 0.1 closes about
				// a tenth of the remaining angle per frame.
				this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, LookRotation, Rotate_line);
			}

		
		pos_dis = Vector3.Distance (this.transform.localPosition, Get_Duck_idle_movepos [Get_Move_Pos].transform.localPosition); // 得到兩個點的距離
		// Within dis of the point the index advances, wrapping from the last idle point to 0, so
		// the idle walk loops.
		if (pos_dis < dis) { // 控制當距離小於 dis 時

				if (Get_Move_Pos < Get_Duck_idle_movepos.Length - 1) {
					Get_Move_Pos++;
				
				} else {
					Get_Move_Pos = 0;
				}
			}
		}

	void Talk_Move_Pos(){

			if (this.transform.localPosition != Get_Duck_talk_movepos [Get_Talk_Move_Pos].transform.localPosition) {
			
			this.transform.Translate (Vector3.forward * Duck_Move_Speed);
			Vector3 Direction = (Get_Duck_talk_movepos [Get_Talk_Move_Pos].transform.localPosition - this.transform.localPosition) * Duck_Move_Speed;
			Quaternion LookRotation = Quaternion.LookRotation (Direction);
			this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, LookRotation, Rotate_line);
			
		}
			
			pos_dis = Vector3.Distance (this.transform.localPosition, Get_Duck_talk_movepos [Get_Talk_Move_Pos].transform.localPosition); // 得到兩個點的距離
			// The last talk point does not wrap: it ends the walk and starts the waiting phase
			// with the help audio.
			if (pos_dis < dis && Can_Play_idle_move == false) { // 控制當距離小於 dis 時
				
				if (Get_Talk_Move_Pos < Get_Duck_talk_movepos.Length - 1) {
					Get_Talk_Move_Pos++;
					
				
				} else {
				Can_Play_idle_move = true;
				Help_Talk.GetComponent<AudioSource>().Play();

				this.GetComponent<Animator>().Play("New State",-1,0);

				
			}
			
		}
		

		}



	/// <summary>
	/// Indexes reset on each enable so the walk restarts at the first points; Help_Talk is found by
	/// name, replacing any Inspector value.
	/// </summary>
	void OnEnable(){

			Get_Move_Pos = 0; // 設定第一個移動下標
			Get_Talk_Move_Pos = 0;

			this.GetComponent<Animator>().Play("Walk",-1,0); // 播放走路
			Help_Talk = GameObject.Find("AR_Color_Help");
	}
		
		
		
}
