/*
 * Forwards a call from its own object to the linked RocketCube's Zerberst.
 */
using UnityEngine;

public class RocketCubeTrigger : MonoBehaviour {
	public RocketCube RocketScript;
	
	public void ZerberstRocketCube(){
		RocketScript.Zerberst();
	}
}
