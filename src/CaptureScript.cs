/*
 * Drives a photo screen on the device camera. Choosing either background restarts the camera
 * facing front and shows the close and capture buttons, while closing stops the camera and
 * restores the first sprite. Capturing hides the ui object and triggers the Screenshot component,
 * then at the end of that frame copies the whole screen into the texture field. SaveScreenshot
 * writes that texture as PNG under the persistent data path and goes to the start menu through the
 * loading scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;
using System.Collections;

public class CaptureScript : MonoBehaviour
{
    public GameObject ui;
    public PopupController popup;
    public Image bg;
    public Sprite[] sprites;
    public static string screenshotFilename = "BRIBERIX_ARHead.png";

    private UIController controller;

    // screenshot
    private Screenshot screenshot;
    private Texture2D texture;

    // Use this for initialization
    void Start()
    {
        CameraDevice.Instance.Stop();
        controller = ui.GetComponent<UIController>();
        screenshot = gameObject.GetComponent<Screenshot>();
        controller.HideCloseButton();
        controller.HideCaptureButton();
    }

    public void CloseClicked()
    {
        // sprites needs at least three entries: 0 is the idle background, and 1 and 2 are the ones
        // set by GirlClicked and BoyClicked.
        bg.sprite = sprites[0];
        CameraDevice.Instance.Stop();
        controller.HideCloseButton();
        controller.HideCaptureButton();
    }

    public void BoyClicked()
    {
        bg.sprite = sprites[2];
        CameraDevice.Instance.Stop();
        // Stopping and deinitialising before Init lets the camera reopen facing front.
        CameraDevice.Instance.Deinit();
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
        CameraDevice.Instance.Start();
        controller.ShowCloseButton();
        controller.ShowCaptureButton();
    }

    public void GirlClicked()
    {
        bg.sprite = sprites[1];
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
        CameraDevice.Instance.Start();
        controller.ShowCloseButton();
        controller.ShowCaptureButton();
    }

    public void CaptureClicked()
    {
        ui.SetActive(false);
        screenshot.Capture();
        StartCoroutine(ApplyTexture());
    }

    public void BackClicked()
    {
        Loading_Control.GO_Scene_Number = "Start_UI_Menu";
        SceneManager.LoadScene("Loading");
    }

    IEnumerator ApplyTexture()
    {
        // Waiting for the end of the frame lets ReadPixels read a finished frame, one already
        // rendered without ui.
        yield return new WaitForEndOfFrame();
        // Frees the previous capture before taking the next.
        Destroy(texture);
        texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        string targetPath = Application.persistentDataPath + "/" + screenshotFilename;
        Debug.Log(targetPath);
    }

    public void SaveScreenshot()
    {
        // texture is assigned only in ApplyTexture, so this needs a finished capture first.
        File.WriteAllBytes(Application.persistentDataPath + "/" + screenshotFilename, texture.EncodeToPNG());
        BackClicked();
    }

    public void ShowUI()
    {
        ui.SetActive(true);
    }
}
