/*
 * Orbits this object around Pivot on the z-axis at 50 degrees per second.
 */
using UnityEngine;

public class PivotAround : MonoBehaviour {

	public Transform Pivot;
	public Transform PivotDir;
	
	
	void Update () {
        transform.RotateAround(Pivot.position , Vector3.forward, Time.deltaTime * 50);
	}
}
