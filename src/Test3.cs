/*
 * Moves the object to the origin and clears IsEnds at start; clicking testEnd sets the static
 * IsEnds flag, which Test1 watches.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Test3 : MonoBehaviour
{
	public GUITexture testEnd;
	[System.NonSerialized]
	public static bool IsEnds = false;

	
	public virtual void Start()
	{
		// Each axis is written through a copy, since transform.position returns a Vector3 value.
		Vector3 pos = transform.position;
		pos.x = 0;
		transform.position = pos;
		pos = transform.position;
		pos.y = 0;
		transform.position = pos;
		pos = transform.position;
		pos.z = 0;
		transform.position = pos;
		IsEnds = false;
	}
	
	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0) && testEnd.HitTest(Input.mousePosition))
		{
			IsEnds = true;
		}
	}
}
