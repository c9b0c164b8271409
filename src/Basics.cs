using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    // Assigned via Inspector
    public Transform cubeA; 
    public Transform cubeB;

    void Start()
    {
        // Initialise before creating tweens: no recycling, safe mode on, and only errors are
        // logged.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Relative position tween on cubeA, looping back and forth forever
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Use DOTween's To to tween cubeB's position directly
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
