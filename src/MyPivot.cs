/*
 * Holds only a Transform reference named Pivot, set in the inspector, and has no behaviour of its
 * own.
 */
using UnityEngine;

public class MyPivot : MonoBehaviour {
	public Transform Pivot;
}
