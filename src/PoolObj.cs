/*
 * Lets a pooled object leave play: with both log and justHide set it is only deactivated,
 * otherwise an object still active in the hierarchy is handed to StaticManager.TryToDestroy with
 * its pool id.
 */
using UnityEngine;

[System.Serializable]
public class PoolDing{
	public int myId;
}

public class PoolObj : MonoBehaviour, IFastPoolItem{
	public PoolDing poolItem;
	public bool log;
	public bool justHide;
	
	public void FastDistroy(){
		if(log && justHide){
			gameObject.SetActive(false);
		}else{
			if(gameObject.activeInHierarchy == true){
				StaticManager.TryToDestroy(gameObject, poolItem.myId);
			}
		}
	}
	
	public void OnFastInstantiate (){
	}
	
	public void OnFastDestroy (){
	}
}
