/*
 * Plays AR_Wipe from its start, with the tap sound, whenever a click or single-finger touch begins
 * over any collider within 10000 units, whichever object is hit.
 */
using UnityEngine;

public class AR_Touch_P9_Control : MonoBehaviour {
	

		public bool Is_PC;

		public Animator Falm_Control; // 控制火把的動畫
		public GameObject Touch_Audio; // 點擊的音效

		private Ray ray;
		private RaycastHit hit;
		
		private bool Is_Touch;




	
	// Use this for initialization
	void  Start (){
	
	}

	// Update is called once per frame
	void Update () {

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




			// Is_Touch is tested first, so the raycast runs only on tap frames.
			if(Is_Touch == true && Physics.Raycast(ray,out hit,10000)){
				Falm_Control.Play("AR_Wipe",-1,0);
				Touch_Audio.GetComponent<AudioSource>().Play();
			}


	
		}

		/// <summary>
		/// Touch_Sound is found by name on each enable, replacing any Inspector value.
		/// </summary>
		void OnEnable(){


				Touch_Audio = GameObject.Find("Touch_Sound");
		}
}
