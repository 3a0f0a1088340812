/*
 * At Start, detaches Me and, when MakeRotation is set, turns it to face the track axis, then tilts
 * it -90° about x. RotateToZero overrides that turn, and Me is moved under the main tile unless
 * DontParentToMainTile is set.
 */
using UnityEngine;

public class UnParentInstant : MonoBehaviour {
	public Transform Me;
	public bool DontParentToMainTile;
	public bool RotateToZero;
	public bool MakeRotation = true;
		void Start () {
		Me.parent = null;
		if(MakeRotation){
		Debug.Log("UNPARENT " + gameObject.name , gameObject);
		// Points from Me straight to the axis where x and y are 0: from (2,0,5) it is (-2,0,0).
		Vector3 relativePos = new Vector3(0, 0, Me.position.z) - Me.position;
		
		Me.rotation = Quaternion.LookRotation(relativePos);
		
		Me.Rotate(Vector3.right * -90);
		}

		if(RotateToZero){
			Me.rotation = Quaternion.Euler(0, 0 ,  0);
		}
		
		if(!DontParentToMainTile){
				Me.parent = StaticManager.globalMainTile;
		}

	}
	

}
