/*
 * Holds the static fishtouchduck flag that DuckContorl checks on Fish hits; dieopen sets it,
 * dieclose clears it and Start resets it.
 */
using System;
using UnityEngine;

[Serializable]
public class Fishcontorl : MonoBehaviour
{
	public static bool fishtouchduck;

	public void Start()
	{
		fishtouchduck = false;
	}

	public void Update()
	{
	}

	public void dieopen()
	{
		fishtouchduck = true;
	}

	public void dieclose()
	{
		fishtouchduck = false;
	}
}
