/*
 * Controls a skippable intro. Pressing the skip button shrinks it and plays a click; releasing
 * over it destroys Deleteobj and shows hideobj, which stays hidden until then. The card methods
 * each play one cardrotation clip, indexes 0 to 3.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class HandContorl : MonoBehaviour
{
	public Animation[] cardrotation;
	public GameObject Deleteobj;
	public GameObject hideobj;
	public GameObject hideScenceobj;
	public AudioSource yessound;
	public GUITexture SkipGUI;
	public GameObject allDestroy;
	public AudioSource Touch_Sound;

	
	public virtual void Start()
	{
		hideobj.SetActive(false);
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0) && SkipGUI.HitTest(Input.mousePosition))
		{
			SkipGUI.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			Touch_Sound.Play();
		}
		else
		{
			if (Input.GetMouseButtonUp(0) && SkipGUI.HitTest(Input.mousePosition))
			{
				Destroy(Deleteobj);
				hideobj.SetActive(true);
				SkipGUI.transform.localScale = new Vector3(0, 0, 1);
			}
		}
	}
	
	public virtual void onecard()
	{
		cardrotation[0].Play();
	}
	
	public virtual void twocard()
	{
		cardrotation[1].Play();
	}
	
	public virtual void yesvoice()
	{
		yessound.Play();
	}
	
	public virtual void threecard()
	{
		cardrotation[2].Play();
	}
	
	public virtual void fourcard()
	{
		cardrotation[3].Play();
	}
	
	/// <summary>
	/// Ends the intro like the skip button and also unloads assets that are no longer referenced.
	/// </summary>
	public virtual void die()
	{
		Destroy(Deleteobj);
		Resources.UnloadUnusedAssets();
		hideobj.SetActive(true);
	}
}
