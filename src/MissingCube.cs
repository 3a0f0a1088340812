/*
 * Resets a pooled object's child cube between uses. On release it puts the cube back under the
 * wrapper, centres it, restores the scale saved in Awake and hides it. On reuse it hides the cube
 * again, removes any Rigidbody it picked up, centres it, turns the wrapper back to a fixed
 * rotation and turns the collider back on.
 */
using UnityEngine;

public class MissingCube : MonoBehaviour, IFastPoolItem {
	public Transform missingCube;
	public GameObject fakeCube;
	public Collider mCollider;
	public Vector3 initSize;
	Vector3 standardRotation = new Vector3(0, -180, 0);

	void Awake()
	{
		// A zero size means nothing was set in the inspector, so the cube's scale at load is used
		// as the size to restore.
		if(initSize == Vector3.zero)
			initSize = missingCube.localScale;
	}

	public void OnFastDestroy() {
		missingCube.parent = transform;
		missingCube.localPosition = Vector3.zero;
		missingCube.localEulerAngles = Vector3.zero;
		missingCube.localScale = initSize;
		missingCube.gameObject.SetActive(false);
	}
	
	public void OnFastInstantiate() {
		missingCube.gameObject.SetActive(false);
		Destroy(missingCube.GetComponent<Rigidbody>());
		missingCube.localPosition = Vector3.zero;
		missingCube.localEulerAngles = Vector3.zero;
		transform.localEulerAngles = standardRotation;
		mCollider.enabled = true;
    }
}
