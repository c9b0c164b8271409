/*
 * Spawns a heart when an animal is tapped. Each frame the ray comes from the mouse or a single
 * touch. On a tap whose ray hits Touch_Animal[t], it plays the touch sound and creates
 * Heart_Object[t] under P12_ImageTarget. Taps are ignored while Duck_Get_Heart_Control.Close_Touch
 * is true, and OnEnable turns the colliders back on.
 */
using UnityEngine;

public class P12_Touch_Control : MonoBehaviour {
	
	
		public bool Is_PC;
		public GameObject[] Touch_Animal;

		public GameObject[] Heart_Object;

		public GameObject Duck_Collider_Control;

		public GameObject Control_touch_Suond;

		private Ray ray;
		private RaycastHit hit;
	
		private bool Is_Touch;

		private int t;
	
		private GameObject Get_P12_ImageTarget_Obj;

		private GameObject Get_AddHeart;

	// Use this for initialization
	void  Start (){
			Control_touch_Suond = GameObject.Find("Touch_Sound"); //點擊音效
			Get_P12_ImageTarget_Obj = GameObject.Find("P12_ImageTarget");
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
						
					}
					// Here a second finger clears Is_Touch, because the else branch also runs when
					// two or more touches are down.
					if (Input.touchCount < 2 && Input.GetTouch (i).phase == TouchPhase.Began) { //touch phase, 射線只跟單指
						Is_Touch = true;
						
					} else {
						Is_Touch = false;
						
					}
				}
				
			}



			for (t = 0; t < Touch_Animal.Length; t++) { // 控制點擊後出現愛心

				// Heart_Object is matched to Touch_Animal by index; each tap frame adds one new
				// heart, and this code removes none.
				if(Physics.Raycast(ray,out hit,10000) &&hit.transform.gameObject == Touch_Animal[t] && Is_Touch && Duck_Get_Heart_Control.Close_Touch == false){
					Control_touch_Suond.GetComponent<AudioSource>().Play();
					Get_AddHeart = Instantiate(Heart_Object[t]) as GameObject;
					// SetParent with false keeps the prefab's local transform, so the heart is
					// placed relative to the image target.
					Get_AddHeart.transform.SetParent(Get_P12_ImageTarget_Obj.transform,false); //移到目標底下
				
				}
			}
		


	}

	void OnEnable(){


			for (t = 0; t < Touch_Animal.Length; t++) { // 開啟碰撞體
				Touch_Animal[t].GetComponent<Collider>().enabled = true;

			}
			Duck_Collider_Control.GetComponent<Collider>().enabled = true; // 開啟動物 小鴨愛心 碰撞體

	}


		
}
