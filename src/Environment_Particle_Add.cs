/*
 * Each time this object is enabled it turns its Animator on and spawns a particle effect under the
 * environment card target; Show_End turns the Animator off.
 */
using UnityEngine;

public class Environment_Particle_Add : MonoBehaviour {

    public GameObject ParticleObject;
    public GameObject Add_PointObject;

    private GameObject Get_Object;
    private void Awake() {
        Add_PointObject = GameObject.Find("Card_Environment_ImageTarget");
    }
    private void OnEnable() {
        GetComponent<Animator>().enabled = true;
        Get_Object = Instantiate(ParticleObject) as GameObject;
        Get_Object.transform.SetParent(Add_PointObject.transform, false);
    }
    public void Show_End() {
        GetComponent<Animator>().enabled = false;
    }
}
