/*
 * Spawns a coloured animal on a tracked Vuforia image target, captures its texture after a
 * countdown and lets the user pose and save a screenshot. Update finds a tracked target, limits
 * tracking to one target and instantiates the matching Color_Animal_Object under it. While the
 * object's projected bounds stay in view, a countdown animation runs: halfway through,
 * ApplyTexture writes a PNG, and at the end Capture_OK reveals the object. Picture_Up,
 * Yes_Save_picture and No_Save_picture then drive posing, screenshot and saving. Static flags
 * (Show_AR_Color, Is_Optimization, Picture_End, ImageTarget_array) share state with other
 * controllers.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.UI;

// New_Capture_Camera
public class New_Capture_Camera : MonoBehaviour {

	//判斷是否為圖片識別物
	public GameObject[] ImageTarget;
	//判斷是否在擷取範圍內
	public GameObject Check_Camera,Check_Range;
	//A R後給予顏色物件，Call_Object_Control、Call_Object_Control02給予動物物件
	public GameObject[] Color_Animal_Object;
	//AR相機
	public GameObject AR_Camera;
	// 圖片出現後顯示的倒數計時畫面
	public GameObject Timer_UI_All_Object;
	/// <summary>
	/// Timer_Number_Run's "Time1" normalized time paces the capture: past 0.5 allows the texture
	/// grab, and past 1 marks the capture done.
	/// </summary>
	public Animator Timer_Number_Run,Timer_Run;
	//顯示顏色物件後的音效
	public AudioSource Start_Music;
	/// <summary>
	/// Index 0 plays on entering pose mode and index 2 on taking the screenshot; indices 1, 3 and 4
	/// are stopped when tracking is lost or the round is cleaned.
	/// </summary>
	public AudioSource[] Music_Control;
	//截圖貼圖檔名包含收集到的角色，例如1_Pig、2_Duck、3_Monkey
	public string[] Set_Capture_Texture_Name;
	// 圖片出現的物件
	private Texture2D Get_Image;
	/// <summary>
	/// Get_Add_Object holds the single spawned animal; it is null until first placement and is
	/// destroyed in Clean_Control.
	/// </summary>
	public GameObject Get_Add_Object,BackgroucdPlane_Object;
	// 顯示拍攝畫面 PC_AR、 PC_Color_01 (互動式攝影機UI)、PinkImage_Zero(互動式攝影機背景)
	public GameObject Picture_UI,AR_UI,Picture_CenterObject,Picture_Frame;
	/// <summary>
	/// The four marker positions are projected to screen and must stay left of the right edge (and,
	/// for markers 2 and 3, below the top) for the countdown to run.
	/// </summary>
	public GameObject[] angle_obj;
	//拍照相機
	public GameObject Capture_Camera,Prompt_UI,Show_PictureUI_obj;
	//觸控圖片物件
	public RawImage Get_Touch_Picture;
	//SavePicture_Text儲存中字樣
	public GameObject SavePicture_Text_obj;
	/// <summary>
	/// Seconds the saving text stays up; Update counts a copy of it down and restores it
	/// afterwards.
	/// </summary>
	public float Set_ShowSave_Picture_Time;
	//儲存的AR圖檔名
	public string[] AB_Color_Animal_Object;
	//詢問是否要儲存AR圖片的提示畫面
	public GameObject SavePicture_InfoText_obj;
	//輸入陣列的位置，來找到對應的物件
	public static int ImageTarget_array;
	//判斷是否要顯示AR物件
	public static bool Show_AR_Color;
	//顯示範圍框
	private bool Is_Show;
	//螢幕寬、高
	private float CPW,CPH;
	//角度去判斷是否按到UI
	private Vector3 screenPos1, screenPos2, screenPos3 , screenPos4;
	//角度去判斷是否按到UI
	private Vector3 boundPoint1, boundPoint2 , boundPoint3 , boundPoint4;
	//角度去判斷是否按到UI
	private Vector3 angle_screenPos1, angle_screenPos2, angle_screenPos3 , angle_screenPos4;
	//控制圖片拍攝的解析度
	private int TextureResolutionX,TextureResolutionY;
	//拍攝出來儲存的圖片
	private RenderTexture CameraOutputTexture;


	//AR物件對齊圖片識別物的修正
	public static float vuforia_ios_magic;


	//可以拍照
	private bool Can_Capture,Capture_OK;
	//取得MVP階陣
	private Matrix4x4 MVP;
	//判斷物件是否放置
	private bool Add_Object;
	//顯示顏色物件後的文字
	public RawImage Test_IMG;
	// 圖片出現後顯示的倒數計時畫面
	private bool Show_Timer;
	//判斷拍照是否結束顯示範圍框
	private bool Is_Capture;
	//判斷是展示AR顏色出現的物件
	private bool Is_Show_Obj;
	//計算觸控次數來判斷那一次該儲存與不該存
	private int Touch_Picture_int;
	//判斷是否已經按下儲存照片顯示的畫面或已經存檔完畢
	private bool Is_Touch_Picture;
	//儲存的binary data
	private byte[] bytes;
	//判斷改圖片是否準備要儲存
	private bool Is_Picture; 
	//判斷圖片儲存多久時間
	private float Get_ShowSave_Picture_Time;
	//判斷printf那一個是要顯示的顏色
	private int Check_Color_Number;
	/// <summary>
	/// Set false when a round starts and true by Clean_Control; Heart_Optimization destroys its
	/// object while it is true.
	/// </summary>
	public static bool Is_Optimization;
	//判斷是否一輪已經執行完畢
	public static bool Picture_End;
	/// <summary>
	/// Static fields outlive this component, so Start resets the ones a new scene needs cleared.
	/// </summary>
	void Start () {
		Show_AR_Color = false;
		Is_Touch_Picture = false;
		Touch_Picture_int = 0;
		Is_Picture = false;
		Get_ShowSave_Picture_Time = Set_ShowSave_Picture_Time;
		Picture_End = false;
		StartCoroutine (Run_Freed());
	}
	IEnumerator Run_Freed(){
		yield return new WaitForEndOfFrame ();
	}
	void Update () {
		// Target detection is skipped entirely while any of these four external flags is set.
		if (!Magic_Card_Control.Show_Environment_Card && !Magic_Card_Control.Animail_Card_Card && !AR_Button_Control.Start_ARButton && !Puzzle_Control.Is_Target_Puzzle) {

			//偵測圖片識別物偵測到的動作
			for (int i = 0; i < ImageTarget.Length; i++) {
				// Every tracked target overwrites ImageTarget_array, so with several tracked the
				// highest index wins; the setup below runs only before an object is placed.
				if (ImageTarget [i].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED) {
					ImageTarget_array = i;

					//判斷物件是否放置
					if (!Add_Object) {
						//偵測到一次後只為了偵測數量，故攝影機數量更改為1個
						ARController.SetMaxTrackImageTargets (1);
						//改動世界中心模式
						Vuforia.VuforiaARController.Instance.SetWorldCenterMode (Vuforia.VuforiaARController.WorldCenterMode.CAMERA);
						//即時給予世界中心模式
						Vuforia.VuforiaARController.Instance.UpdateState (true, false);
						//顯示顏色物件
						Show_AR_Color = true;
						//防止上一張按入拍照直接跳到下一張
						New_Capture_Camera.Is_Optimization = false;
						//抓取個別角色的圖片識別物
						Check_Color_Number = ImageTarget_array;
					}
				}
				//偵測圖片識別物偵測到的動作
				if (ImageTarget [Check_Color_Number].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED && Show_AR_Color && !Is_Show) {
					//判斷物件是否放置
					if (!Add_Object) {
						//判斷物件是否放置
						Add_Object = true;
						//偵測到圖片識別物後，賦予AR角色應該出現的角度或位置
						ImageTarget [ImageTarget_array].transform.localPosition = new Vector3 (0, 0.1f, 0);
						// Placement happens once per round: Add_Object stays true until
						// Button_Clean clears it.
						ImageTarget [ImageTarget_array].transform.localEulerAngles = new Vector3 (0, 0, 0);
						//應出現的角色物件放置
						Get_Add_Object = Instantiate (Color_Animal_Object [ImageTarget_array]) as  GameObject;
						//此角色物件放置於目前偵測到的圖片識別物。
						Get_Add_Object.transform.SetParent (ImageTarget [ImageTarget_array].transform, false);
					}
					// The range frame appears only while the spawned object is still inactive and
					// only for the target that started this round.
					if (Get_Add_Object != null && !Get_Add_Object.activeSelf  && Check_Color_Number == ImageTarget_array) {
						//顯示拍攝範圍框
						Check_Range.SetActive (true);
						//判斷是否為顯示目前偵測到的角色
						Is_Show = true;
					}
				}else if(ImageTarget [Check_Color_Number].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus != Vuforia.TrackableBehaviour.Status.TRACKED && Show_AR_Color && Is_Show) {
					//判斷是否為顯示目前偵測到的角色
					Is_Show = false;
					//聲音停止
					Music_Control[1].Stop();
					Music_Control[3].Stop();
					Music_Control[4].Stop();
					//方式烘焙顏色或是貼圖的東西異常。目前是有拍照但是沒有返回重新選擇圖後會出現模型
					if (Get_Add_Object != null && !Is_Touch_Picture) {
						//隱藏角色
						Get_Add_Object.SetActive (false);
					}
					//隱藏拍攝範圍框
					Check_Range.SetActive (false);
					//隱藏倒數計時
					Timer_UI_All_Object.SetActive (false);
					//判斷倒數時間全部結束後的判斷
					Show_Timer = false;
				}
			}
		}
			//方式烘焙顏色或是貼圖的東西異常。目前是有拍照但是沒有返回重新選擇圖後會出現模型
			if (Get_Add_Object != null && Check_Color_Number == ImageTarget_array && Is_Show && !Capture_OK && !Get_Add_Object.activeSelf) {
				//抓取保護顏色或是貼圖的東西異常後。抓取AR角色的世界座標轉換螢幕座標。以下為截圖範圍轉換螢幕座標
				CPW = Check_Camera.GetComponent<Camera> ().pixelWidth;
				CPH = Check_Camera.GetComponent<Camera> ().pixelHeight;
				// The bounds come from this component's own MeshRenderer; boundPoint3 and
				// boundPoint4 are two further bottom corners built from its min and max.
				boundPoint1 = GetComponent<MeshRenderer>().bounds.min;
				boundPoint2 = GetComponent<MeshRenderer>().bounds.max;
				boundPoint3 = new Vector3(boundPoint1.x, boundPoint1.y, boundPoint2.z);
				boundPoint4 = new Vector3(boundPoint2.x, boundPoint1.y, boundPoint1.z);
				//得到邊界的一個角
				screenPos1 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (boundPoint1);
				//得到對角 
				screenPos2 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (boundPoint2);
				//得到另外兩個角 
				screenPos3 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (boundPoint3);
				screenPos4 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (boundPoint4);
				angle_screenPos1 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (angle_obj [0].transform.position);
				angle_screenPos2 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (angle_obj [1].transform.position);
				angle_screenPos3 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (angle_obj [2].transform.position);
				// The range test needs every bound corner at x > 0, corners 1 and 4 above 70
				// pixels and the others above 0, plus the marker limits; a corner at y 60, for
				// example, cancels the countdown.
				angle_screenPos4 = Check_Camera.GetComponent<Camera> ().WorldToScreenPoint (angle_obj [3].transform.position);
				//判斷截圖的位置是否在範圍內
				if (screenPos1.x > 0 && screenPos1.y > 70 && screenPos2.x > 0 && screenPos2.y > 0 && screenPos3.x > 0 && screenPos3.y > 0 && screenPos4.x > 0 && screenPos4.y > 70
					&& angle_screenPos1.x < CPW && angle_screenPos2.x < CPW && angle_screenPos2.y < CPH
					&& angle_screenPos3.x < CPW && angle_screenPos3.y < CPH && angle_screenPos4.x < CPW) {
					// The Texture2D found here serves only as a null check in ApplyTexture, since
					// `as` yields null when the video background is not a Texture2D, and then
					// nothing is saved.
					CameraOutputTexture = GetComponentInChildren<Camera> ().targetTexture;
					RenderTexture.active = CameraOutputTexture;
					Get_Image = Vuforia.VuforiaRenderer.Instance.VideoBackgroundTexture as Texture2D;
					//判斷是否拍照結束顯示範圍框


					if (!Show_Timer) {
						//判斷倒數時間全部結束後的判斷
						Show_Timer = true;
						//判斷是否拍照結束顯示範圍框
						Is_Capture = false;
						//Can_Capture改成false，最久防止畫面移動造成視覺不適。
						Can_Capture = false;
						//顯示個倒數計時
						Timer_UI_All_Object.SetActive (true);
						//倒數計時動畫
						Timer_Number_Run.Play ("Time1", -1, 0);
						//倒數計時動畫
						Timer_Run.Play ("Time", -1, 0);
						


					}


				} else {
					//Can_Capture改成false，最久防止畫面移動造成視覺不適。
					Can_Capture = false;
					//判斷是否拍照結束顯示範圍框
					Capture_OK = false;

					//判斷倒數時間全部結束後的判斷
					Show_Timer = false;
					//隱藏個倒數計時
					Timer_UI_All_Object.SetActive (false);
					// Leaving the range only cancels the countdown; the round is cleaned up only
					// if the target is also lost.
					if (ImageTarget [ImageTarget_array].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus != Vuforia.TrackableBehaviour.Status.TRACKED) {
						Clean_ColorPictur ();
					}
				}


			} 
			//拍照結束後判斷圖片識別物是否存在而顯示角色與按鈕
			if (Capture_OK) {
				// After capture, the object follows tracking: it is shown while tracked, and
				// Picture_UI is shown unless a screenshot awaits a save decision.
				if (ImageTarget [ImageTarget_array].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus == Vuforia.TrackableBehaviour.Status.TRACKED) {
					Get_Add_Object.SetActive (true);
					if (!Is_Picture) {
						Picture_UI.SetActive (true);
					}
				} else if (ImageTarget [ImageTarget_array].GetComponent<Vuforia.TrackableBehaviour> ().CurrentStatus != Vuforia.TrackableBehaviour.Status.TRACKED) {
					//防止按下拍攝按鈕個顯示照片，照片影片影響AR操作移動的顯示疾病
					if (!Is_Touch_Picture) {
						// Picture_UI stays while the user is posing the object, even if tracking
						// drops.
						Picture_UI.SetActive (false);
					}
				}
				Check_Range.SetActive (false);
				//判斷攝影機已經抓到畫面，抓到畫面之後開始抓截圖
				Can_Capture = false;
				// Start_Music plays once per round; Clean_Control clears Is_Show_Obj.
				if (!Is_Show_Obj) {
					Is_Show_Obj = true;
					Start_Music.Play ();
				}
			}

			//利用動畫播放的時間來判定是否進入截圖的條件內
			if (Timer_UI_All_Object.activeSelf && Show_Timer) {
				if (Timer_Number_Run.GetCurrentAnimatorStateInfo (0).IsName ("Time1")) {
					// Is_Capture blocks a second grab within the same countdown.
					if (Timer_Number_Run.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.5f && !Is_Capture) {
						Can_Capture = true;
					}
				}
				//判斷捨影的時間到了
				if (Timer_Number_Run.GetCurrentAnimatorStateInfo (0).IsName ("Time1")) {
					// Hiding the timer object also ends this block, because it requires
					// Timer_UI_All_Object to be active.
					if (Timer_Number_Run.GetCurrentAnimatorStateInfo (0).normalizedTime > 1f && !Capture_OK) {
						//判斷捨影完成
						Capture_OK = true;
						//隱藏個倒數計時物件
						Timer_UI_All_Object.SetActive (false);
					}
				}
			}
			//截圖並存成png檔
			if (Can_Capture && !Is_Capture) {
				// Latching Is_Capture starts a single ApplyTexture per countdown; restarting the
				// countdown clears it.
				StartCoroutine (ApplyTexture ());
				Is_Capture = true;
			}
			//計時顯示目前正在儲存
			if (Get_ShowSave_Picture_Time > 0 && SavePicture_Text_obj.activeSelf) {
				// Counts down per frame, so 2 seconds at 60 fps lasts about 120 frames; once below
				// zero it hides the text and photo panel and reloads the duration.
				Get_ShowSave_Picture_Time -= Time.deltaTime;
				if (Get_ShowSave_Picture_Time < 0) {
					SavePicture_Text_obj.SetActive (false);
					Get_ShowSave_Picture_Time = Set_ShowSave_Picture_Time;
					Show_PictureUI_obj.SetActive (false);
				}
			}
	}
	// 用來取得Quad上的Texture，以放置程式截圖所獲得的圖片
	IEnumerator ApplyTexture()  {
		// yield return null resumes on the next frame, after the camera has rendered into its
		// target texture.
		yield return null;
		//預防取得的Get_Image為空，重新截取。結果顯示會有透明岫和相機圖層影響到截取上
		if (Get_Image != null && CameraOutputTexture!=null) {
			// A fresh texture matching the RenderTexture size replaces the video background
			// reference, and ReadPixels copies from RenderTexture.active starting at the origin.
			Get_Image = new Texture2D (
				CameraOutputTexture.width,
				CameraOutputTexture.height, 
				TextureFormat.ARGB32, false);
			RenderTexture.active = CameraOutputTexture;
			Get_Image.ReadPixels (
				new Rect (0.0f,
					0.0f,
					Get_Image.width,
					Get_Image.height),
				0, 0);
			Get_Image.Apply ();

			// Each target has one fixed file name, so a later capture of the same animal
			// overwrites the earlier PNG.
			File.WriteAllBytes (Application.persistentDataPath + "/" + Set_Capture_Texture_Name [ImageTarget_array] + ".png", Get_Image.EncodeToPNG ());

			Resources.UnloadUnusedAssets ();
		}
	}
	//重新抓取物件，防止物件不見和相機不正常使用
	public void Button_Clean (){
		//判斷物件是否放置
		Add_Object = false;
		// Unlike Clean_ColorPictur, this also clears Add_Object, so the next detection
		// instantiates a fresh animal.
		Clean_Control ();
	}
	//ImageTarget遺失於攝影機之外
	void Clean_ColorPictur() {
		Clean_Control ();
	}
	//這個Control是為了讓上方兩個function簡化
	void Clean_Control(){
		Is_Show = false;
		//刪除現有角色，之後會重新區抓取別的角色
		if (Get_Add_Object != null) {
			// Destroy takes effect at the end of the frame, so the component read next still
			// exists, and the later Touch_Picture_YesNo_Button call still sees a non-null object.
			Destroy (Get_Add_Object);
			Destroy (Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Change_material.mainTexture);
		}
		Resources.UnloadUnusedAssets ();
		//聲音停止
		Music_Control[1].Stop();
		Music_Control[3].Stop();
		Music_Control[4].Stop();
		//重新控制攝影機內ImageTarget的數量
		AR_Camera.GetComponent<AR_Show_Control>().Show_ImageTarget();
		//判斷拍攝圖片結束
		Is_Capture = false;
		//判斷拍攝畫面按鈕顯示
		Capture_OK = false; 
		//顯示可以或不可以跳回攝影機畫面
		Can_Capture = false;
		//添加顏色顯示
		Show_AR_Color = false;
		//提示按下按鈕顯示
		Prompt_UI.SetActive (false);
		//圖片顯示
		Picture_UI.SetActive (false);
		//判斷是否顯示角色
		Is_Show_Obj = false;
		//判斷倒數時間全部結束後的判斷
		Show_Timer = false;
		//計算觸控次數來判斷那一次該儲存與不該存
		Touch_Picture_int = 0;
		//判斷是否已經按下儲存照片顯示的畫面
		Touch_Picture_YesNo_Button ();
		//顯示框鏡
		Picture_Frame.SetActive(false);

		//防止上一張按入拍照直接跳到下一張
		New_Capture_Camera.Is_Optimization = true;
	}
	//照片一號圖片提示按鈕
	public void Picture_Down(){
		// Pressing only raises the touch flag; the mode change happens on release in Picture_Up.
		Touch_Move_Object.Is_TouchPicture = true;
	}
	//照片一號圖片按下抬起顯示圖片
	public void Picture_Up(){
		// Touch_Picture_int alternates between 0 (enter pose mode) and 1 (take the screenshot and
		// return to 0).
		if (Touch_Picture_int == 0) {
			//判斷是否已經按下儲存照片顯示的畫面
			Is_Touch_Picture = true;
			Music_Control [0].Play ();
			// SetParent with true keeps the world pose, then the scale is set to 1 under the
			// centre object.
			Get_Add_Object.transform.SetParent (Picture_CenterObject.transform, true);
			Get_Add_Object.transform.localScale = new Vector3(1f, 1f, 1f);
			for (int i = 0; i < Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Picture_HideObject.Length; i++) {
				Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Picture_HideObject [i].SetActive (false);
			}
			for (int i = 0; i < Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Color_Objl.Length; i++) {
				Get_Add_Object.GetComponent<AR_Color_Get_Image>().Color_Objl [i].enabled =false;
			}
			Get_Add_Object.GetComponent<Touch_Move_Object> ().enabled = true;
			Get_Add_Object.GetComponent<Collider>().enabled = true;
			Picture_Frame.SetActive(true);
			Show_PictureUI_obj.SetActive (false);
			Get_Touch_Picture.texture = null;
			Resources.UnloadUnusedAssets ();
			Touch_Picture_int = 1;
		} else {
			//圖片出現
			AR_UI.SetActive (false);
			//顯示存檔的詢問對話方塊
			SavePicture_InfoText_obj.SetActive (true);
			Get_Add_Object.GetComponent<Touch_Move_Object>().enabled = false;
			// AR_UI and Picture_UI are hidden before Show_Picture runs so the screenshot excludes
			// them; Show_Picture turns AR_UI back on afterwards.
			Picture_UI.SetActive (false);
			Music_Control [2].Play ();
			StartCoroutine (Show_Picture ());
			Touch_Picture_int = 0;
			// Is_Picture keeps Update from reshowing Picture_UI until Yes or No clears it.
			Is_Picture = true;
		}
	}
	//儲存AR顏色物件圖片
	public void Yes_Save_picture(){
		// Activating the saving text starts its countdown in Update.
		SavePicture_Text_obj.SetActive (true);
		SavePicture_InfoText_obj.SetActive (false);
		StartCoroutine (Save_AR_Color_Picture ());
		Is_Picture = false;
	}
	//不儲存照片
	public void No_Save_picture(){
		Show_PictureUI_obj.SetActive (false);
		SavePicture_InfoText_obj.SetActive (false);
		Get_Touch_Picture.texture = null;
		Resources.UnloadUnusedAssets ();
		// Without saving, the object is restored to its image target and hidden.
		Touch_Picture_YesNo_Button ();
		Is_Picture = false;
	}
	IEnumerator Show_Picture () {
		yield return new WaitForEndOfFrame ();
		// After WaitForEndOfFrame, ReadPixels reads the finished frame at full screen size.
		Texture2D Set_ARColor_Picture = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);
		Set_ARColor_Picture.ReadPixels (new Rect (0f, 0f, Set_ARColor_Picture.width, Set_ARColor_Picture.height), 0, 0);
		Set_ARColor_Picture.Apply ();
		// The PNG bytes are kept for Save_AR_Color_Picture and written only if the user chooses
		// Yes.
		bytes = Set_ARColor_Picture.EncodeToPNG ();
		Get_Touch_Picture.texture = Set_ARColor_Picture ;
		Picture_Frame.SetActive(false);
		AR_UI.SetActive (true);
		Show_PictureUI_obj.SetActive (true);
	}
	//這是儲存AR顏色物件圖片的特殊方式
	IEnumerator Save_AR_Color_Picture () {
		yield return new WaitForEndOfFrame ();
		// The name is built from seconds, minutes, 24-hour hour, day, month, year and milliseconds,
		// so no two saves share it; for example, 5 s, 7 min, 15 h on 9 Jan 2024 gives
		// "05-07-15-09-01-24-123".
		string date = System.DateTime.Now.ToString ("ss-mm-HH-dd-MM-yy-fff");
		// The file is written to persistent data first and then moved to the DCIM path.
		File.WriteAllBytes (Application.persistentDataPath + "/ARColor_View_" + date + ".png", bytes);

		// CreateDirectory does nothing when the folder already exists.
		System.IO.Directory.CreateDirectory ("/mnt/sdcard/DCIM/");
		System.IO.File.Move (Application.persistentDataPath + "/ARColor_View_" + date + ".png", "/mnt/sdcard/DCIM/ARColor_View_" + date + ".png");
		//把相簿更新，讓別的應用程式可以找到
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		// A media-scanner broadcast with a file: URI makes gallery apps list the moved image.
		string action = intentClass.GetStatic<string> ("ACTION_MEDIA_SCANNER_SCAN_FILE");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent", action);
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file:/mnt/sdcard/DCIM/ARColor_View_" + date + ".png");
		intentObject.Call<AndroidJavaObject> ("setData", uriObject);
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("sendBroadcast", intentObject);

		Resources.UnloadUnusedAssets ();
		// After saving, the object returns to its image target like after a No.
		Touch_Picture_YesNo_Button ();
	}
	//是否讓拍照後的物件消失
	void Touch_Picture_YesNo_Button(){
		//判斷該角色物件是否存在
		if (Get_Add_Object != null) {
			// Reverses Picture_Up's pose mode: hidden parts and colour components come back, and
			// the object goes back under the current target.
			Get_Add_Object.GetComponent<Collider>().enabled = false;
			for (int i = 0; i < Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Picture_HideObject.Length; i++) {
				Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Picture_HideObject [i].SetActive (true);
			}
			for (int i = 0; i < Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Color_Objl.Length; i++) {
				Get_Add_Object.GetComponent<AR_Color_Get_Image>().Color_Objl [i].enabled =true;
			}
			Get_Add_Object.GetComponent<Collider>().enabled = false;
			// SetParent with false keeps local values, which the next three lines then replace
			// with the initial pose stored on AR_Color_Get_Image.
			Get_Add_Object.transform.SetParent (ImageTarget[ImageTarget_array].transform, false);
			Get_Add_Object.transform.localPosition  = Get_Add_Object.GetComponent<AR_Color_Get_Image>().Initial_point;
			Get_Add_Object.transform.localEulerAngles = Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Initial_roation;
			Get_Add_Object.transform.localScale = Get_Add_Object.GetComponent<AR_Color_Get_Image> ().Initial_Scale;
			Get_Add_Object.SetActive (false);


		}
		//判斷一輪拍完為了讓他跳到下一個角色
		Picture_End = true;
		// Picture_End is set on every call, even when no object exists.
		Is_Touch_Picture = false;
	}
}
