/*
 * Sets fixed local rotations each time the object is enabled. A fake cube only gets its own
 * preset; otherwise mTransform and this object are reset, and with checkWithTestCube set
 * mTransform then copies the global test cube's world rotation.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour {

	public bool checkWithTestCube;
	public Transform mTransform;
	
	public bool isFakeCube;
	
	Vector3 normalCubeRotation = new Vector3(0f, -90, 90f);
	Vector3 normalCubeRotation2 = new Vector3(-90, 0, 0);

	void OnEnable () {
		if(isFakeCube){
			transform.localEulerAngles = normalCubeRotation2;
			return;
		}
		
		mTransform.localEulerAngles = normalCubeRotation;
		transform.localEulerAngles = Vector3.zero;
		
		if(checkWithTestCube){
			transform.localEulerAngles = normalCubeRotation2;
			mTransform.rotation = StaticManager.globalTestCube.rotation;
		}
	}
}
