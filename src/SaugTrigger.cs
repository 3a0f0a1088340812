/*
 * Attaches a Hinzieh component aimed at Player to each Item-tagged collider entering the trigger,
 * except Sandwich items.
 */
using UnityEngine;

public class SaugTrigger : MonoBehaviour {

	public Transform Player;
	
	public PlayerRun PlayerScript;
	
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Item")){
			if(other.GetComponent<ItemPopUp>().ItemType != ItemPopUp.ItemTypes.Sandwich){
				other.gameObject.AddComponent<Hinzieh>().Player = Player;
			}
		}
	}
}
