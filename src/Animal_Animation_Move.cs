/*
 * Moves this object each frame around a loop of waypoints, stepping along its facing and turning
 * toward the current target. Near waypoints are used normally. While the static Is_Touch is set,
 * it follows the far waypoints instead, and AR_Touch_Animation sets that flag when its index 1
 * model is tapped. After the last far point the flag clears and the near loop resumes. Both loops
 * share Get_Move_Pos.
 */
using UnityEngine;

public class Animal_Animation_Move : MonoBehaviour {

		public GameObject[] Move_Pos_near; // 近的點
		public GameObject[] Move_Pos_far; // 遠的點

		public float Move_Speed_Near; //鴨子在點附近的速度
		public float Move_Speed_Far; // 鴨子在遠的點的移動速度

		public float Rotate_line; // 讓鴨子轉向的值

		private int Get_Move_Pos; // 取得要移動的位置

		public float dis; // 切換移動的距離
		private float pos_dis ;

		private float startTime;

		public static bool Is_Touch;


	// Use this for initialization
	void  Start (){
			Get_Move_Pos = 0; // 第一個下標

			startTime = Time.time; //開始時間
		
			Is_Touch = false; //沒有點擊到公雞


			// The Inspector entries are replaced by objects named Animal_Move_Pos_near0, near1 and
			// so on; Move_Pos_far needs at least as many slots as Move_Pos_near.
			for(int i = 0; i < Move_Pos_near.Length; i++){

				Move_Pos_near [i] = GameObject.Find ("Animal_Move_Pos_near" + i);
				Move_Pos_far [i] = GameObject.Find ("Animal_Move_Pos_far" + i);
			}
	
	}
	
	// Update is called once per frame
	void Update () {



			if (Is_Touch == false) {

				Near (); // 如果沒點到公雞 讓動物到附近的點


			} else {

				Far (); // 如果點到公雞 讓動物到遠的點

			}



		
		} 




		void Near(){


			if (this.transform.localPosition != Move_Pos_near [Get_Move_Pos].transform.localPosition) {
			
				// Translate moves along local forward by a fixed amount per frame, not per second.
				this.transform.Translate (Vector3.forward * Move_Speed_Near);
				
				Vector3 Direction = Move_Pos_near [Get_Move_Pos].transform.localPosition - this.transform.localPosition;
				
				Quaternion LookRotation = Quaternion.LookRotation (Direction);
				
				// Slerp by the fixed fraction Rotate_line eases the heading; e.g. 0.1 closes about
				// a tenth of the remaining angle each frame.
				this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, LookRotation, Rotate_line);
			}


			
			pos_dis = Vector3.Distance (this.transform.localPosition, Move_Pos_near [Get_Move_Pos].transform.localPosition); // 得到兩個點的距離

			if (pos_dis < dis) { // 控制當距離小於 dis 時
				
				if (Get_Move_Pos < Move_Pos_near.Length - 1) {
					Get_Move_Pos++;
					
				} else {
					Get_Move_Pos = 0;
				}
				
			}


		}

	void Far(){

			if (this.transform.localPosition != Move_Pos_far [Get_Move_Pos].transform.localPosition) {
			
				this.transform.Translate (Vector3.forward * Move_Speed_Far);
				
				Vector3 Direction = Move_Pos_far [Get_Move_Pos].transform.localPosition - this.transform.localPosition;
			
				Quaternion LookRotation = Quaternion.LookRotation (Direction);
				
				this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, LookRotation, Rotate_line);
			}

   		
		pos_dis = Vector3.Distance (this.transform.localPosition, Move_Pos_far [Get_Move_Pos].transform.localPosition); // 得到兩個點的距離
		
		if (pos_dis < dis) { // 控制當距離小於 dis 時
			
				// The far loop is bounded by the near array's length; wrapping to 0 ends the far
				// run.
				if (Get_Move_Pos < Move_Pos_near.Length - 1) {
					Get_Move_Pos++;

				} else {
				Get_Move_Pos = 0;
				Is_Touch = false;
			}
			
		}

		}
}
