/*
 * Plays the particle system on the first object tagged Caution at start.
 */
using UnityEngine;

public class InstantCaution : MonoBehaviour {
	void Start () {
		GameObject.FindGameObjectWithTag ("Caution").GetComponent<ParticleSystem> ().Play ();
	}
}
