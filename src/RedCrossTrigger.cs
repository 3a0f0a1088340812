/*
 * Shows Cross and plays Show while a Player-tagged collider is inside the trigger, and stops and
 * hides it on exit; enabling poses Show at its first frame.
 */
using UnityEngine;

public class RedCrossTrigger : MonoBehaviour {
	public Animation CrossAnimation;
	public GameObject Cross;
	
	
	
	void OnEnable(){
		ResetAnimation("Show");
	}
	private void ResetAnimation(string ani)
	{
		// The reset is skipped when no Animation is assigned or it holds no clip with that name.
		if(CrossAnimation == null || CrossAnimation[ani] == null)
			return;
		
		CrossAnimation.Rewind();
		CrossAnimation.Play(ani);
		CrossAnimation.Sample();
		CrossAnimation.Stop();
	}
	
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")){
			Cross.SetActive(true);
			CrossAnimation.Play("Show");
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.CompareTag("Player")){
			CrossAnimation.Stop("Show");
			Cross.SetActive(false);
		}
	}
}
