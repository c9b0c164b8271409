using UnityEngine;

public class Sheep_Show_Down : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /* 准备开始 */
    public void Play_Down() {
        // Called from an animation event; Sheep_Status picks up the static flag to start the drop.
        Sheep_Status.Can_Play_Down      = true;
    }
}
