/*
 * When a Player-tagged collider enters, plays "Die" on both hide animations.
 */
using UnityEngine;

public class TrapBoxHide : MonoBehaviour {

	public Animation TrapBoxAniHide1 , TrapBoxAniHide2;

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			TrapBoxAniHide1.Play("Die");
			TrapBoxAniHide2.Play("Die");
		
		}
	}
}
