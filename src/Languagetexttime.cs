/*
 * Serializable holder of a float array and a string array, stored inside subtitle_JS.
 */
using UnityEngine;

[System.Serializable]
public class Languagetexttime
{	
	public float[] settime;
	public string[] subtittle_Text;
	
}
