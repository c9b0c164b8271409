/*
 * Polls the mouse each frame to run a music mute toggle and a close button, both drawn as GUI
 * textures. A press on the music button flips the first audio source's mute, swaps the button
 * texture and sets the static touchmusiccon flag that DuckContorl reads before playing its sounds.
 * Releasing over the close button destroys the object looked up by name in Start and unloads
 * unused assets.
 */
using System;
using UnityEngine;

[Serializable]
public class Buttoncontorl : MonoBehaviour
{
	public GUITexture musicbuttonGUI;

	public Texture[] musicnooff;

	public AudioSource[] musiccontorl;

	public GameObject getmusic;

	public GUITexture closeGUI;

	public GameObject allDestroy;

	public static bool touchmusiccon;

	public void Start()
	{
		touchmusiccon = false;
		allDestroy = GameObject.Find("DuckCurrenthastilystick_Guide(Clone)");
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0) && musicbuttonGUI.HitTest(Input.mousePosition))
		{
			// One press toggles once: from sounding to muted, or back.
			if (!musiccontorl[0].mute)
			{
				musicbuttonGUI.texture = musicnooff[1];
				musiccontorl[0].mute = true;
				touchmusiccon = true;
			}
			else
			{
				musicbuttonGUI.texture = musicnooff[0];
				musiccontorl[0].mute = false;
				touchmusiccon = false;
			}
			musicbuttonGUI.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		}
		else if (Input.GetMouseButtonUp(0) && musicbuttonGUI.HitTest(Input.mousePosition))
		{
			musicbuttonGUI.transform.localScale = new Vector3(0f, 0f, 1f);
		}
		// The button texture decides the state of every source: each frame all of them are unmuted
		// only while it is musicnooff[0], so a source unmuted elsewhere is muted again on the next
		// frame while the other texture shows.
		for (int j = 0; j < musiccontorl.Length; j++)
		{
			if (musicbuttonGUI.texture == musicnooff[0])
			{
				musiccontorl[j].mute = false;
			}
			else
			{
				musiccontorl[j].mute = true;
			}
		}
		if (Input.GetMouseButtonDown(0) && closeGUI.HitTest(Input.mousePosition))
		{
			closeGUI.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
		}
		else if (Input.GetMouseButtonUp(0) && closeGUI.HitTest(Input.mousePosition))
		{
			closeGUI.transform.localScale = new Vector3(0f, 0f, 1f);
			UnityEngine.Object.Destroy(allDestroy);
			Resources.UnloadUnusedAssets();
		}
	}
}
