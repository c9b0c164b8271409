using System;
using UnityEngine;

[Serializable]
public class Fishcontorl1 : MonoBehaviour
{
	public Animation caveat;

	/// <summary>
	/// Static so DuckContorl can read it; reset in Start so no earlier scene's bite carries over.
	/// </summary>
	public static bool fishtouchduck1;

	public void Start()
	{
		fishtouchduck1 = false;
	}

	public void Update()
	{
	}

	public void dieopen()
	{
		fishtouchduck1 = true;
	}

	public void dieclose()
	{
		fishtouchduck1 = false;
	}

	/// <summary>
	/// The object is activated before Play so the warning animation can run.
	/// </summary>
	public void showcaveat()
	{
		caveat.gameObject.SetActive(true);
		caveat.Play();
	}

	public void hidecaveat()
	{
		caveat.gameObject.SetActive(false);
	}
}
