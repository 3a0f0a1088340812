/*
 * Starts the parasite's attack when a "Player" object enters the trigger. It destroys the parasite
 * when a "PlayerZerberst" object enters, unless that object's name contains TankTrigger or
 * ParasiteTrigger. If the laser script allows it, the player gets the +25 bonus, and a rocket is
 * removed after the hit.
 */
using UnityEngine;

public class ParasiteTrigger : MonoBehaviour {

	public Parasite ParasiteScript;

	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) 
		{
			ParasiteScript.Attack ();
		}

		if (other.CompareTag ("PlayerZerberst") && !other.name.Contains("TankTrigger") && !other.name.Contains("ParasiteTrigger"))
		{

			ParasiteScript.Zerberst ();

			ZerberstLaser LaserScript = other.GetComponent<ZerberstLaser>();

			if(LaserScript != null && LaserScript.GivePoints)
				StaticManager.globalPlayerScript.AddPlus25();

			if (LaserScript != null && other.name.Contains("Rocket"))
			{
				LaserScript.SelfDestruct ();
			}
		}
	}
}
