/*
 * Keeps the scene camera off until Test3 reports the end, then turns the camera back on and
 * removes this object.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Test1 : MonoBehaviour
{
	public Camera MaCamerasOBJ;

	
	public virtual void Start()
	{
		MaCamerasOBJ = GameObject.Find("ScenceCamera").GetComponent<Camera>();
		MaCamerasOBJ.gameObject.SetActive(false);
	}
	
	public virtual void Update()
	{
		if ((Test3.IsEnds))
		{
			MaCamerasOBJ.gameObject.SetActive(true);
			Destroy(gameObject);
		}
	}
}
