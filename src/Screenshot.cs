/*
 * Captures the screen to a PNG under persistent data and opens a popup; GetScreenshot reads that
 * same file back into a new texture, or returns null when none exists.
 */
using System.Collections;
using UnityEngine;

public class Screenshot : MonoBehaviour {

	private const string SCREENSHOT_FILE_NAME = "BRIBERIX_ARHead";

	public GameObject ui;
	public PopupController popup;
	
	public void HideUI()
	{
	    ui.SetActive(false);
	}

    public void ShowUI()
    {
        ui.SetActive(true);
    }
	
    public void Capture()
    {
        StartCoroutine(TakeScreenShot());    
    }

	IEnumerator TakeScreenShot()
	{
		// Reading pixels is only valid once rendering of the frame has finished, so the capture
		// waits for end of frame.
		yield return new WaitForEndOfFrame();
		
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		
		SaveTextureToFile(texture);
		// Only the file is used from here on; the popup loads it again.
		Destroy(texture);
		
		popup.Open();

	}
	
	private void SaveTextureToFile(Texture2D texture)
	{
		byte[] bytes = texture.EncodeToPNG();
		var file = Application.persistentDataPath + "/" + SCREENSHOT_FILE_NAME + ".png";
		System.IO.File.WriteAllBytes(file, bytes);
	}
	
	public Texture2D GetScreenshot()
	{
		Texture2D texture = null;
		var file = Application.persistentDataPath + "/" + SCREENSHOT_FILE_NAME + ".png";
		if (System.IO.File.Exists(file)) 
		{
			var	bytes = System.IO.File.ReadAllBytes(file);
			texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			// LoadImage resizes the texture to the PNG's own dimensions, so the size given above
			// only matters until this call.
			texture.LoadImage(bytes);
		}
        return texture;
	}
    
}
