/*
 * Owns startgo, the static flag that lets DuckContorl take input; startplay sets it and starts
 * every listed animation. Each frame the animations are stopped while DuckContorl.passisRight is
 * set and played again once play resumes, so a restart brings them back.
 */
using System;
using UnityEngine;

[Serializable]
public class Startplay : MonoBehaviour
{
	public Animation[] allanimation;

	public GUITexture playGUI;

	public GUITexture playbackGUI;

	public AudioSource musicopen;

	private int i;

	private bool onetouch;

	public static bool startgo;

	public void Awake()
	{
	}

	public void Start()
	{
		startgo = false;
		onetouch = false;
	}

	public void Update()
	{
		if (DuckContorl.passisRight)
		{
			for (i = 0; i < allanimation.Length; i++)
			{
				allanimation[i].Stop();
			}
		}
		else if (!DuckContorl.passisRight && startgo)
		{
			for (i = 0; i < allanimation.Length; i++)
			{
				allanimation[i].Play();
			}
		}
	}

	public void startplay()
	{
		for (i = 0; i < allanimation.Length; i++)
		{
			allanimation[i].Play();
		}
		startgo = true;
		onetouch = true;
	}
}
