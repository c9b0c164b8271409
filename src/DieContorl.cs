/*
 * Counts down dietime seconds, only while DuckContorl.dieisRight is set, then destroys its own
 * object and clears that flag so the duck can be dragged again.
 */
using System;
using UnityEngine;

[Serializable]
public class DieContorl : MonoBehaviour
{
	public float dietime;

	private float dieruntime;

	public void Start()
	{
		dieruntime = dietime;
	}

	public void Update()
	{
		if (DuckContorl.dieisRight)
		{
			dieruntime = dieruntime - Time.deltaTime;
			if (!(dieruntime > 0))
			{
				UnityEngine.Object.Destroy(gameObject);
				DuckContorl.dieisRight = false;
			}
		}
	}
}
