/*
 * Starts the linked trap when the player enters, then disables itself so it fires only once until
 * reactivated.
 */
using UnityEngine;

public class TriggerTrapBox : MonoBehaviour {

	public TrapBox TrapBoxScript;
	
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			TrapBoxScript.StartTrap();
			gameObject.SetActive(false);
		}
	}
}
