/*
 * Passes an animation event named Attack on this object on to the parasite, which tells the player
 * script to apply the attack.
 */
using UnityEngine;

public class ParasiteAnimationEvent : MonoBehaviour {

	public Parasite ParasiteScript;

	public void Attack ()
	{
		ParasiteScript.AttackPlayer ();
	}
}
