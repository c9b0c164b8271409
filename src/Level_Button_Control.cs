using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_Button_Control : MonoBehaviour
{
	public string GO_Loading_Scene; //載入的場景名稱

	public string Shopping_Button_Android;
	public string Shopping_Button_IOS;
	public string Shopping_Button_PC;
	public GameObject Show_NotFunctionUI;
	public float Set_PromptUI_Time;

	bool Can_Touch;
	float Get_PromptUI_Time;

	void Start ()
	{
		Can_Touch = false;
	}
	
	void Update ()
	{
		if (Show_NotFunctionUI.activeSelf && Get_PromptUI_Time > 0) {
			Get_PromptUI_Time = Get_PromptUI_Time - Time.deltaTime;
			if (Get_PromptUI_Time <= 0) {
				Show_NotFunctionUI.SetActive (false);
			}

		}
	}

	public void Function_NotOpen()
	{
		Show_NotFunctionUI.GetComponent<Animator>().Play("UI_Show", -1, 0f);
		Get_PromptUI_Time = Set_PromptUI_Time;
		Show_NotFunctionUI.SetActive (true);
	}

	public void Select_Level(string number)
	{
		if (!Can_Touch) {
			Can_Touch = true;
			Loading_Control.GO_Scene_Number = number;
			Level_Loading ();
		}
	}

	void Level_Loading()
	{
		SceneManager.LoadScene(GO_Loading_Scene);
	}

	public void Shopping_Button()
	{
		#if UNITY_ANDROID
		Application.OpenURL(Shopping_Button_Android);
		#elif UNITY_IOS
		Application.OpenURL(Shopping_Button_IOS);
		#else
		Application.OpenURL(Shopping_Button_PC);
		#endif
	}
}
