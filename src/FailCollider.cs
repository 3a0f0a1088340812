/*
 * Holds only a MyCube reference assigned in the Inspector and has no behaviour.
 */
using UnityEngine;

public class FailCollider : MonoBehaviour {

	public GameObject MyCube;


}
