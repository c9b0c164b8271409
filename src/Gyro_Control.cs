/*
 * Turns a UI element three ways: when idle it follows the gyroscope's z angle, while dragged it
 * follows the pointer's angle around it, and after a long fling it spins in timed 20-degree steps
 * that fade out. Update detects a press and a release over TouchObject by raycast and calls
 * Drag_UI_Begin and Drag_UI_End, which set the grab offset, fling distance and gyro offset that
 * later frames read. The quadrants of press and release pick the spin direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gyro_Control : MonoBehaviour {

	public bool Is_PC; //是否在PC執行模擬
	public float Set_Run_Rotation; //時間到後開始旋轉
	public float Set_Start_gyro_angle; //手機模式下的陀螺儀預設角度

	public GameObject TouchObject;

	bool Is_Drag_UI;
	Vector3 pos;
	float ang;
	float ang_gyro;
	/// <summary>
	/// Pointer angle at grab minus the element's own angle at that moment, in degrees; subtracting
	/// it from the live pointer angle turns the element by exactly as much as the pointer has
	/// moved.
	/// </summary>
	float Base_Touch_angle;
	Vector3 Start_Touch_pos;
	Vector3 End_Touch_pos;
	/// <summary>
	/// Pixel distance between press and release; after a fling it is reused as the spin strength
	/// that decays each step.
	/// </summary>
	float dit;
	bool Can_Rot;
	/// <summary>
	/// Subtracted from the gyro z angle when idle, so the element resumes from where a drag left
	/// it.
	/// </summary>
	float gyro_angle_Control;
	public float get_Start_angle;
	public float get_End_angle;
	bool IS_Start_Save;
	bool First_Touch;
	float Run_Rotation;
	public AudioSource Touch_Sound;
	Ray ray;
	/// <summary>
	/// Quadrant codes for the press [0] and the release [1], set by Touch_direction.
	/// </summary>
	int[] Start_Touch_Int;
	Vector3[] Touch_Pos;

	void Start ()
	{
		Input.gyro.enabled = true;
		Is_Drag_UI = false;
		gyro_angle_Control = Set_Start_gyro_angle;
		Can_Rot = false;
		First_Touch = false;
		Run_Rotation = Set_Run_Rotation;
		Start_Touch_Int = new int[2];
		Touch_Pos = new Vector3[2];
	}

	void Update () {
		if (Is_PC) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Input.GetMouseButtonDown (0)) {
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100000) && hit.transform.gameObject == TouchObject) {
					Touch_Sound.Play ();
					Is_Drag_UI = true;

					Drag_UI_Begin ();
					Start_Touch_pos = Input.mousePosition;
					Touch_Pos [0] = Start_Touch_pos;
					Touch_direction (0);
				}
			}
			// Releasing off TouchObject still ends the drag but skips Drag_UI_End, so no fling
			// distance or gyro offset is set.
			if (Input.GetMouseButtonUp (0)) {
				Is_Drag_UI = false;
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100000) && hit.transform.gameObject == TouchObject) {
					Touch_Pos [1] = Input.mousePosition;
					Touch_direction (1);
					Drag_UI_End ();
				}
			}
		} else {
			for (int i = 0; i < Input.touchCount; i++) {
				// The ray is only updated for a single finger, so with two or more fingers the
				// previous ray is reused; a drag begins only under a single finger.
				if (Input.touchCount < 2) {
					ray = Camera.main.ScreenPointToRay (Input.GetTouch (i).position);
				}
				if (Input.touchCount < 2 && Input.GetTouch (i).phase == TouchPhase.Began) {
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 100000) && hit.transform.gameObject == TouchObject) {
						Touch_Sound.Play ();
						Is_Drag_UI = true;

						Drag_UI_Begin ();
						Start_Touch_pos = Input.GetTouch (i).position;
						Touch_Pos [0] = Start_Touch_pos;
						Touch_direction (0);
					}
				}
				if (Input.GetTouch (i).phase == TouchPhase.Ended) {
					Is_Drag_UI = false;
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 100000) && hit.transform.gameObject == TouchObject) {
						Touch_Pos [1] = Input.GetTouch (i).position;
						Touch_direction (1);
						Drag_UI_End ();
					}
				}
			}
		}

		// Gyro following pauses both while dragging and while a fling spin runs.
		if (!Is_Drag_UI && !Can_Rot) {
			GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0, Input.gyro.attitude.eulerAngles.z - gyro_angle_Control);
		}
		if (Is_PC && Is_Drag_UI) {
			pos = Camera.main.WorldToScreenPoint (transform.localPosition);
			pos = Input.mousePosition - pos;
			// Example: grabbed with the element at 30° and the pointer at 90°, Base_Touch_angle is
			// 60; moving the pointer to 120° gives 60°, a 30° turn that matches the pointer.
			ang = (Mathf.Atan2 (pos.y, pos.x) * (180 / Mathf.PI) - Base_Touch_angle);
			GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0, ang);
		} else {
			if (!Is_PC && Is_Drag_UI) {
				for (int i = 0; i < Input.touchCount; i++) {
					if (Input.touchCount < 2) {
						pos = Camera.main.WorldToScreenPoint (transform.localPosition);
						pos = (Vector3)Input.GetTouch (i).position - pos;
						ang = (Mathf.Atan2 (pos.y, pos.x) * (180 / Mathf.PI) - Base_Touch_angle);
						GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0, ang);
					}
				}
			}
		}

		// Each step waits out Run_Rotation, then shrinks dit by a deltaTime fraction; for example,
		// 600 at 0.02 s becomes 588.
		if (dit > 0 && !Is_Drag_UI && Can_Rot) {
			if (Run_Rotation > 0) {
				Run_Rotation -= Time.deltaTime;
			} else {
				dit = dit - dit * Time.deltaTime;
				Run_Rotation = Set_Run_Rotation;
				// Codes are 2 top-right, 1 bottom-right, -2 top-left and -1 bottom-left, and the
				// difference is press minus release. A top-to-top crossing (±4) turns against the
				// sign rule below: top-left to top-right gives -4 and +20, while top-right to
				// bottom-right gives 1 and also +20.
				if (Start_Touch_Int [0] - Start_Touch_Int [1] == 4 || Start_Touch_Int [0] - Start_Touch_Int [1] == -4) {
					if (Start_Touch_Int [0] - Start_Touch_Int [1] == -4) {
						GetComponent<RectTransform>().Rotate (new Vector3 (0, 0, -GetComponent<RectTransform> ().localEulerAngles.z - dit), 20f);
					} else {
						GetComponent<RectTransform> ().Rotate (new Vector3 (0, 0, -GetComponent<RectTransform> ().localEulerAngles.z - dit), -20f);
					}
				} else {
					if (Start_Touch_Int [0] - Start_Touch_Int [1] > 0) {
						GetComponent<RectTransform> ().Rotate (new Vector3 (0, 0, -GetComponent<RectTransform> ().localEulerAngles.z - dit), 20f);
					} else {
						GetComponent<RectTransform> ().Rotate (new Vector3 (0, 0, -GetComponent<RectTransform> ().localEulerAngles.z - dit), -20f);
					}
				}
			}
		}
		if (dit <= 300) { // 衰減到不足起轉距離就停
			Can_Rot = false;
		}
	}

	void Touch_direction(int number)
	{
		// Screen.width / 2 is integer division; a point exactly on a centre line matches no case
		// and keeps the previous code.
		if (Screen.width / 2 < Touch_Pos[number].x && Screen.height / 2 < (Touch_Pos[number].y)) {
			Start_Touch_Int [number] = 2;
		}
		if (Screen.width / 2 < (Touch_Pos[number].x) && Screen.height / 2 > (Touch_Pos[number].y)) {
			Start_Touch_Int [number] = 1;
		}
		if (Screen.width / 2 > (Touch_Pos[number].x) && Screen.height / 2 < Touch_Pos[number].y) {
			Start_Touch_Int [number] = -2;
		}
		if (Screen.width / 2 > (Touch_Pos[number].x) && Screen.height / 2 > (Touch_Pos[number].y)) {
			Start_Touch_Int [number] = -1;
		}
	}

	public void Drag_UI_Begin()
	{
		Is_Drag_UI = true;
		pos = Camera.main.WorldToScreenPoint (transform.localPosition);
		if (Is_PC) {
			pos = Input.mousePosition - pos;
		} else {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.touchCount < 2) {
					pos = (Vector3)Input.GetTouch (i).position - pos;
				}
			}
		}
		// Pointer angle minus the element's current angle taken from transform.right, both through
		// Atan2 in degrees.
		Base_Touch_angle = (Mathf.Atan2 (pos.y, pos.x) * (180 / Mathf.PI));
		Base_Touch_angle -= (Mathf.Atan2 (transform.right.y, transform.right.x) * (180 / Mathf.PI));
	}

	public void Drag_UI_End()
	{
		Is_Drag_UI = false;
		if (Is_PC) {
			End_Touch_pos = Input.mousePosition;
		}
		else {
			for (int i = 0;i< Input.touchCount; i++) {
				if (Input.touchCount < 2) {
					End_Touch_pos = Input.GetTouch (i).position;
				}
			}
		}

		Base_Touch_angle = (Mathf.Atan2 (pos.y, pos.x) * (180 / Mathf.PI));
		Base_Touch_angle -= (Mathf.Atan2 (transform.right.y, transform.right.x) * (180 / Mathf.PI));
		dit = Vector3.Distance (End_Touch_pos, Start_Touch_pos);

		// Only a release more than 300 pixels from the press starts a spin.
		if (dit > 300) {
			Can_Rot = true;
		} else {
			Can_Rot = false;
		}
		// Offset chosen so that gyro z minus offset equals the released angle now; later gyro
		// changes then add on top of it.
		gyro_angle_Control = Input.gyro.attitude.eulerAngles.z - GetComponent<RectTransform>().localEulerAngles.z;
		get_End_angle = GetComponent<RectTransform> ().localEulerAngles.z;

		// Clearing the save flag lets Last_Drag record a new start angle after this release.
		IS_Start_Save = false;
		Run_Rotation = Set_Run_Rotation;
		First_Touch = true;
	}

	public void Last_Drag()
	{
		// The body runs once per release, and zeroing dit stops any spin because steps need dit >
		// 0.
		if (!IS_Start_Save) {
			dit = 0;
			if (Is_PC && First_Touch == false) {
				if (Input.mousePosition.x > Screen.width / 2) {
					get_Start_angle = 360;
				} else {
					get_Start_angle = 0;
				}
			} else {
				if (!Is_PC && First_Touch == false) {
					for (int i = 0; i < Input.touchCount; i++) {
						if (Input.touchCount < 2) {
							if (Input.GetTouch (i).position.x > Screen.width / 2) {
								get_Start_angle = 360;
							} else {
								get_Start_angle = 0;
							}
						}
					}
				}
			}
			if (First_Touch) {
				get_Start_angle = GetComponent<RectTransform> ().localEulerAngles.z;
			}
			IS_Start_Save = true;
		}
	}
}
