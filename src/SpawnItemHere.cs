using UnityEngine;

public class SpawnItemHere : MonoBehaviour, IFastPoolItem
{

	public void OnFastInstantiate()
    {
        switch(type)
        {
            case spawnType.GreenGem:
        GameObject spawn = StaticManager.greenItemPool.FastInstantiate (where.position, where.rotation, null);
        ItemPopUp IPU = spawn.GetComponent<ItemPopUp> ();
        IPU.ShowInstant ();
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
