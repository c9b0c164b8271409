/*
 * Destroys its own GameObject once the assigned particle system stops playing, then unloads unused
 * assets.
 */
using UnityEngine;

public class Particle_Control : MonoBehaviour {

    public ParticleSystem Get_Particle;

    void Start () {
		
	}
	
	void Update () {
        if (Get_Particle.isPlaying == false) {
            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
        }
    }
}
