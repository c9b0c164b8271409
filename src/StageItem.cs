using UnityEngine;

public class StageItem : MonoBehaviour {

    public GameObject button;
    public GameObject panel;

    // Use this for initialization
    void Start ()
    {
        // The game saves its best score under this name.
        SetScore(PlayerPrefs.GetInt(this.name));
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void HideStarBar()
    {
        panel.SetActive(false);
    }

    public void SetScore(int score)
    {
        panel.GetComponent<StarBar>().SetScore(score);
    }

    public void OnClick()
    {
        // The GameObject's name is used as the scene name, so it must match a scene in the build.
        Singleton<StageManager>.Instance.ChangeScene(this.name);
    }

    

}
