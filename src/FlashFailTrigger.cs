/*
 * Calls the global player script's Verreckt when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class FlashFailTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Player")) {
			StaticManager.globalPlayerScript.Verreckt();
		}
	}
}
