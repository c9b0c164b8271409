/*
 * Hides the display panel at start. When a screenshot file exists in the persistent data path, it
 * loads the file into a texture shown in the panel's RawImage. ChangeScene hands scene changes to
 * StageManager.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static string screenshotFilename = "screenshot.png";
    public GameObject displayPanel;

    // Use this for initialization
    void Start()
    {
        displayPanel.SetActive(false);
        // Check share capture first
        string targetPath = Application.persistentDataPath + "/" + screenshotFilename;
        Debug.Log(targetPath);
        if (File.Exists(targetPath))
        {
            byte[] fileData = File.ReadAllBytes(targetPath);
            Debug.Log(fileData.Length);
            Texture2D tex = new Texture2D(Screen.width, Screen.height);
            // LoadImage resizes the texture to the file's image, so the screen size given above is
            // only a starting size.
            tex.LoadImage(fileData);
            displayPanel.SetActive(true);
            displayPanel.GetComponentInChildren<RawImage>().texture = tex;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeScene(string sceneName)
    {
        Singleton<StageManager>.Instance.ChangeScene(sceneName);
    }
}
