/*
 * Keeps testMenu shown while this object is active; clicking it spawns CArdObj at CardPosition and
 * hides the menu, which the next Update shows again.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Test2 : MonoBehaviour
{
	public GUITexture testMenu;
	public GameObject CArdObj;
	public Transform CardPosition;

	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if ((gameObject.activeSelf))
		{
			testMenu.gameObject.SetActive(true);
		}
		if (Input.GetMouseButtonDown(0) && testMenu.HitTest(Input.mousePosition))
		{
			Instantiate(CArdObj, CardPosition.position, CArdObj.transform.rotation);
			testMenu.gameObject.SetActive(false);
		}
	}
}
