/*
 * Counts down giddytime seconds, only while DuckContorl.dieisRight is set, then destroys its own
 * object and clears that flag so the duck can be dragged again.
 */
using System;
using UnityEngine;

[Serializable]
public class GiddyContorl : MonoBehaviour
{
	public float giddytime;

	private float giddyruntime;

	public void Start()
	{
		giddyruntime = giddytime;
	}

	public void Update()
	{
		if (DuckContorl.dieisRight)
		{
			giddyruntime = giddyruntime - Time.deltaTime;
			if (!(giddyruntime > 0))
			{
				UnityEngine.Object.Destroy(gameObject);
				DuckContorl.dieisRight = false;
			}
		}
	}
}
