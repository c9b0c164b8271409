/*
 * Component holding Languagetexttime entries so Unity serializes them with its GameObject.
 */
using UnityEngine;

[System.Serializable]
public class subtitle_JS : MonoBehaviour
{	
	public Languagetexttime[] languagetexttime;	
}
