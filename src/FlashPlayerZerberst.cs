/*
 * Breaks the linked flash trap when a collider tagged PlayerZerberst enters, awarding 50 points if
 * that laser's GivePoints is set.
 */
using UnityEngine;

public class FlashPlayerZerberst : MonoBehaviour {
	public FlashTrap FlashScript;

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("PlayerZerberst")) {
			ZerberstLaser zerberstLaser=other.GetComponent<ZerberstLaser>();
            if (zerberstLaser.GivePoints)
            {
                StaticManager.globalPlayerScript.AddPlus50();
               
            }
            // On a Rocket hit, the trap's particle effect is turned off and the rocket removed
            // before Zerberst runs.
            if(other.name.Contains("Rocket"))
            {
                FlashScript.PlayParticleEffect = false;
                zerberstLaser.SelfDestruct();
            }
            FlashScript.Zerberst();
		}
	}
}
