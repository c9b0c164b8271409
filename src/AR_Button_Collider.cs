/*
 * Tracks a watched object's height and sets shared static flags while that object is inside this
 * trigger. Entry sets Is_TouchHome for an object named Home_Check and Is_TouchP9 for any other,
 * and exit clears both.
 */
using UnityEngine;

public class AR_Button_Collider : MonoBehaviour {
    public GameObject Collider_Object;
    public static bool Is_TouchHome, Is_TouchP9;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Only y follows the watched object, so x and z stay where this trigger was placed.
        transform.position = new Vector3(transform.position.x,Collider_Object.transform.position.y,transform.position.z);
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == Collider_Object)
        {
            if (Collider_Object.name == "Home_Check")
            {
                Is_TouchHome = true;
            }
            else
            {
                Is_TouchP9 = true;
            }

        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Collider_Object)
        {
            Is_TouchHome = false;
            Is_TouchP9 = false;
        }
    }
}
