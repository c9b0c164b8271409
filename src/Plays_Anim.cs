/*
 * Starts the Animator on the clip named in Anim_Name once, when the component starts.
 */
using DG.Tweening;
using UnityEngine;

public class Plays_Anim : MonoBehaviour {

    public Animator Play_Anim;
    public string Anim_Name;

    void Start () {
        Play_Anim.Play(Anim_Name);
    }
    void Update () {
        
    }
}
