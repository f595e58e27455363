/*
 * Detaches a particle system from its parent, stops its emission and destroys it after destroyTime
 * seconds, so it outlives the parent.
 */
using UnityEngine;
using System.Collections;

public class SpiltParticle : MonoBehaviour {

	public void Spilt(float destroyTime){
		StartCoroutine (DestroyRoutine (destroyTime));
	}

	IEnumerator DestroyRoutine(float destroyTime){
		this.transform.parent = null;
		this.GetComponent<ParticleSystem> ().Stop ();
		yield return new WaitForSeconds (destroyTime);
		Destroy (this.gameObject);
	}
}
