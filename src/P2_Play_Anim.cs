/*
 * Holds inspector arrays of animators, numbers and clip names; its three methods have empty
 * bodies.
 */
using DG.Tweening;
using UnityEngine;

public class P2_Play_Anim : MonoBehaviour
{ 
    public Animator[] Chicken_Anim;
    public int[] Anim_Nums;
    public string[] Anim_Name;

    void Start ()
    {       
    }
    void Update ()
    {
    }
    public void Anim_End_Cinction()
    {
    }
}
