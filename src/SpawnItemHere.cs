/*
 * When this object comes out of its pool, it spawns an item from the matching pool at where's pose
 * and shows it at once; only GreenGem is handled.
 */
using UnityEngine;

public class SpawnItemHere : MonoBehaviour, IFastPoolItem
{

	public void OnFastInstantiate()
    {
        switch(type)
        {
            case spawnType.GreenGem:
                StaticManager.greenItemPool.FastInstantiate (where.position, where.rotation, null).GetComponent<ItemPopUp> ().ShowInstant ();
                break;
        }
	}
	public void OnFastDestroy()
	{
		
	}

	public enum spawnType
	{
		GreenGem
	}
	public spawnType type;
	public Transform where;

	void Start () {
	
	}
	
}
