/*
 * Serializable group of AudioClips, used as one element of Fun_Set_Audio's array.
 */
using UnityEngine;

[System.Serializable]
public class Original_Clip
{	
	public AudioClip[] Audio_Clip;
}
