/*
 * Loads a saved PNG from the persistent data folder into a RawImage at start, with its aspect
 * ratio fitted, or keeps the picture hidden when the file is absent; ChangeScene passes scene
 * names on to StageManager.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class StartMenuController : MonoBehaviour {

    public GameObject UserPicture;
    public GameObject CaptureButton;

    public float scale = 0.25f;
	// Use this for initialization
	void Start ()
    {
        GetUserPicture();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void ChangeScene(string sceneName)
    {
        StageManager.Instance.ChangeScene(sceneName);
    }

    void GetUserPicture()
    {
        // Hidden first, so it appears only when a file is found.
        UserPicture.SetActive(false);
        string path = Application.persistentDataPath + "/BRIBERIX_ARHead.png";
        path = Application.persistentDataPath + "/BRIBERIX_ARHead.png";
        Debug.Log(path);

        if (File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            Debug.Log(fileData.Length);

            // Texture2D.LoadImage resizes the texture to the decoded image, so this screen-sized
            // start size does not last.
            Texture2D tex = new Texture2D(Screen.width, Screen.height);
            tex.LoadImage(fileData);

            RawImage RawImg = UserPicture.GetComponent<RawImage>();
            float ratio = 0;
            if (tex)
            {
                float width = tex.width;
                float height = tex.height;

                // The fitter takes width over height. For example, 1080×1920 gives 0.56.
                if (tex.width > tex.height)
                {
                    ratio = width / height;
                }
                else if (tex.width < tex.height)
                {
                    ratio = width / height;
                }
                else
                {
                    ratio = 1;
                }
                Debug.Log("width: " + tex.width + ", height: " + tex.height + ", ratio: " + ratio);
                //set the aspect ratio of the rawImage
                RawImg.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
                RawImg.texture = tex;
            }
            UserPicture.SetActive(true);
            // Once a saved picture is shown, the capture button's image becomes fully transparent,
            // with alpha 0.
            CaptureButton.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
        }
    }
}
