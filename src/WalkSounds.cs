/*
 * Plays footstep, impact and button sounds through one AudioSource, taking clips from each array
 * in turn and wrapping back to the first, and passes stomp and fire calls on to PlayerRun.
 */
using UnityEngine;

public class WalkSounds : MonoBehaviour {

	public AudioClip[] NormalSounds;
	public AudioClip[] BigSounds;
	public AudioClip[] FootstepImpact;
	public AudioSource Speaker;
	public bool isBig;
	public PlayerRun PlayerScript;

	public GameObject StombParticle;
	public Transform StombParticleSpawn;

	public int footnumber , FootstepImpactnumber;
	public bool CanPlayWable;
	public AudioClip PlayButtonSound;
	public TweenScale PlayButton;

	/// <summary>
	/// Impact clips play only for the big form, and the index wraps at Length: with 3 clips the
	/// order is 0, 1, 2, 0.
	/// </summary>
	public void PlayFootStepImpact(){
		if(isBig){

			Speaker.PlayOneShot(FootstepImpact[FootstepImpactnumber]);
			FootstepImpactnumber ++;
			if(FootstepImpactnumber == FootstepImpact.Length){

				FootstepImpactnumber = 0;
			}
		}
	}
	
	public void PlayStombParticle(){
	}
	
	public void PlayButtonLarge(){
		// The button sound and tween play only while CanPlayWable is set.
		if(CanPlayWable){
		Speaker.PlayOneShot(PlayButtonSound);
			PlayButton.PlayForward();
	}
		}

	public void PlayStombJumpSound(){

		if(!isBig){
		PlayerScript.PlayMiniStompSound();
		}
	}

	public void FireSync(){

		PlayerScript.FireSync();
	}
	
	/// <summary>
	/// Big and normal clips share footnumber; after a switch of isBig an index past the shorter
	/// array's end wraps onto it.
	/// </summary>
	public void PlayFootStep () {
		
		
		// No sound plays in the air, and the index keeps its value.
		if (PlayerScript.isGrounded)
		{


			if(isBig){
				// Example: after the normal clips, footnumber is 3 and BigSounds has 2 clips, so
				// index 1 plays, and then 4 ≥ 2 resets footnumber to 0.
				Speaker.PlayOneShot(BigSounds[footnumber % BigSounds.Length]);
				footnumber ++;
				if(footnumber >= BigSounds.Length){

					footnumber = 0;
				}
				
			}
			else{
				
				Speaker.PlayOneShot(NormalSounds[footnumber % NormalSounds.Length]);
				footnumber ++;
				if(footnumber >= NormalSounds.Length){
					
					footnumber = 0;
				}
			}
		}

		

	}
}
