/*
 * Fills a heart meter as the duck touches objects tagged Heart_Object, then starts the flight once
 * the meter is full. Each touch adds Add_Quantity_Run to Heart_Run's fill and plays the Animator's
 * "Big" state at speed 4.5. Stop_Ani then freezes the Animator at the end of that frame, so the
 * animation advances one step per heart. A full meter sets the static Close_Touch, which
 * Heart_Optimization reads to destroy itself, and initial_Ani resets the meter for another round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class Duck_Get_Heart_Control : MonoBehaviour {
	public Image Heart_Run;
	private bool One_in;
	public RectTransform Heart_UI;
	private float Save_start_Heart_UI_PosY;
	public float Add_Quantity_Run;
	public GameObject Heart_Bar;
	private float Play_length;
	public static bool Close_Touch;

	// Use this for initialization
	void Start () {
		One_in = false;
		Save_start_Heart_UI_PosY = Heart_UI.anchoredPosition.y;

	}
	

	// Update is called once per frame
	void Update () {
		// Image clamps fillAmount to 1, so repeated adds land exactly on 1: from initial_Ani's
		// 0.03 with Add_Quantity_Run 0.1, the tenth heart gives 1.03, stored as 1.
		if (Heart_Run.fillAmount ==1 && !Close_Touch) {
			Heart_UI.anchoredPosition =  new Vector2 (Heart_UI.anchoredPosition.x, 677);
			Heart_Bar.SetActive (false);
			GetComponent<Animator> ().Play ("Ready_Fly", -1, 0);
			GetComponent<Animation> ().Play ("P12_Duck_Move");
			GetComponent<Animator> ().Play ("Big", 1, -1);
			Close_Touch = true;
		}
		if (Close_Touch) {
			GetComponent<Animator> ().speed = 1;
		}
	}
	void OnEnable () {
		if (One_in) {
			// Resumes "Big" at the normalized time saved on the last heart.
			GetComponent<Animator> ().Play ("Big", -1, Play_length);
		}
		Close_Touch = false;
	}
	void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Heart_Object") {
			if (Heart_Run.fillAmount <1) {
				Heart_Run.fillAmount += Add_Quantity_Run;
				GetComponent<Animator>().speed = 4.5f;
				if (One_in) {
					GetComponent<Animator> ().Play ("Big", -1);
					Heart_UI.anchoredPosition = new Vector2 (Heart_UI.anchoredPosition.x, Heart_UI.anchoredPosition.y + (Add_Quantity_Run * 520));
				} else {
					GetComponent<Animator> ().Play ("Big", -1, 0);
				}
				Play_length = GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime;
				StartCoroutine (Stop_Ani());
			}

			One_in = true;
			Destroy (other.gameObject);
			Resources.UnloadUnusedAssets ();
		}
	}
	IEnumerator Stop_Ani () {
		yield return new WaitForEndOfFrame ();
		GetComponent<Animator> ().speed = 0;
	}
	void Fly_Small () {
		GetComponent<Animator> ().Play ("Fly_Small", -1, 0);
	}
	void Fly_Down () {
		GetComponent<Animator> ().Play ("Down", -1, 0);
	}
	void initial_Ani(){
		GetComponent<Animator> ().Play ("See", -1, 0);
		Heart_Bar.SetActive (true);
		Heart_Run.fillAmount = 0.03f;
		Heart_UI.anchoredPosition =  new Vector2 (Heart_UI.anchoredPosition.x, Save_start_Heart_UI_PosY);
		One_in = false;
		Close_Touch = false;

	}

}
