using UnityEngine;

/// <summary>
/// plays the pick up note of items entering the trigger
/// </summary>
public class PickUpNote_Trigger : MonoBehaviour {

	void OnTriggerEnter ( Collider other  )
	{
		// Only objects tagged Item are handled; they must carry an ItemPopUp component.
		if (other.CompareTag ("Item") == true) 
		{ 
			other.GetComponent <ItemPopUp>().PlayPickUpNote ();
		}
	}
}
