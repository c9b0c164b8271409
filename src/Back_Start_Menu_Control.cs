using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Back_Start_Menu_Control : MonoBehaviour {

    public string GO_Loading_Scene;
    private string Get_This_Scene_Name;

    // Use this for initialization
    void Start () {
        Get_This_Scene_Name = SceneManager.GetActiveScene().name;
    }
	// Update is called once per frame
	void Update () {
	}

    public void Select_Level(string number)
    {
        // Stored statically first, so the loading scene can still read it after this scene
        // unloads.
        Loading_Control.GO_Scene_Number = number;
        SceneManager.LoadScene(GO_Loading_Scene);
    }
}
