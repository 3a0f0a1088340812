/*
 * Each frame keeps Me at x 0 and its own height while matching Target's z position.
 */
using UnityEngine;

public class RocketEffectUpdate : MonoBehaviour {
	public Transform Me;
	public Transform Target;
	
	void Update () {
		Me.position = new Vector3(0f, Me.position.y, Target.position.z);
	}
}
