/*
 * Plays the particle systems found under the assigned object whenever a collider enters the
 * trigger.
 */
using UnityEngine;

public class MapParticleTrigger : MonoBehaviour {

	public GameObject particle;
	void OnTriggerEnter(){
		ParticleSystem[] d = ParticleManager.GetParticleSystems (particle);
		ParticleManager.Play (d, false);
	}
}
