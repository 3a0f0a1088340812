/*
 * Pushes a Player-tagged collider that enters at a height of 2.3 or more downward with a force of
 * 500.
 */
using UnityEngine;

public class PushDown : MonoBehaviour {

	private void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			if(other.transform.position.y >= 2.3f){
				other.GetComponent<Rigidbody>().AddForce(Vector3.down * 500f);
			}
		}
	}
}
