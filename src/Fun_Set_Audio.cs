/*
 * Component that stores an array of Original_Clip entries, each holding AudioClips.
 */
using UnityEngine;

[System.Serializable]
public class Fun_Set_Audio : MonoBehaviour
{
	
	public Original_Clip[] Original;
}
