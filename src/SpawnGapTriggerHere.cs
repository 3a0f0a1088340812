/*
 * Takes a gap trigger from the shared pool at where's position whenever this is enabled and
 * applies the rotation angles. It returns the trigger to the pool on disable only when
 * deleteWhenDisabled is set.
 */
using UnityEngine;

public class SpawnGapTriggerHere : MonoBehaviour
{
	public Vector3 rotation;
	public bool deleteWhenDisabled;
	GameObject gapTrigger;
	public Transform where;
	public int destroyTime = 8;

	public void OnEnable()
	{
		gapTrigger = StaticManager.gapTriggerPool.FastInstantiate (where.position, Quaternion.identity, null);
		gapTrigger.transform.eulerAngles = rotation;
	}

	void OnDisable()
	{
		if (gapTrigger != null && deleteWhenDisabled)
		{
			StaticManager.gapTriggerPool.FastDestroy (gapTrigger);
			gapTrigger = null;
		}
	}
}
