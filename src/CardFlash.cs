/*
 * Shows and animates a pair of sprites: go enables the first two renderers and plays the Animation
 * component on each.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class CardFlash : MonoBehaviour
{
	public SpriteRenderer[] playani;

	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void go()
	{
		playani[0].enabled = true;
		playani[1].enabled = true;
		playani[0].GetComponent<Animation>().Play();
		playani[1].GetComponent<Animation>().Play();
	}
}
