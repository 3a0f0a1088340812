/*
 * Implements IFastPoolItem with empty pool callbacks and an empty Start, so it adds no behaviour.
 */
using UnityEngine;

public class FlashFieldShine : MonoBehaviour, IFastPoolItem {

    public void OnFastDestroy()
    {
    }

    public void OnFastInstantiate()
    {
    }

    void Start () {
	
	}
	
}
