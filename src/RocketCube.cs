/*
 * Runs one cube of a rocket-cube group. Enabling starts OpenDelay, which after OpenDelayFloat
 * seconds calls Attack and a second later starts the thrusters. Attack detaches and retags the
 * cube, plays Idle, shows the burst trigger, spawns a gap trigger after half a second and
 * schedules SelfDestroy for the end of Idle, which hands the main object to its PoolObj. Zerberst,
 * reached through RocketCubeTrigger, drops the cube by adding a Rigidbody. The cube marked IsFirst
 * also plays the two-part sound and calls TweenNachUnten on the global skylimit script.
 */
using UnityEngine;
using System.Collections;

public class RocketCube : MonoBehaviour {
	public Animation MyAnimations;
	public Transform MainTransform;
	public bool MasterCube;
	public GameObject ShowTrigger;
	
	public Transform Root;
	
	public TweenVolume VolumeTween;
	
	public Collider MainCollider;
	
	public RocketCube[] RocketCubes = new RocketCube[13];
	public Collider[] Colliders;
	
	public ParticleSystem MobHit;
	public ParticleSystem[] Thrusters;
	
	public TweenRotation RotateTween;
	
	public GameObject ZerberstTrigger;
	
	public bool IsFirst;
	
	public Rigidbody NewRig;
	
	bool dead;
	Quaternion gapTriggerRotation = Quaternion.Euler(90f, -180f, 0f);
	
	public float OpenDelayFloat;

	public AudioSource Source;
	public AudioClip RocketCubeSound1, RocketCubeSound2;

	void Start () {
	}
	
	/// <summary>
	/// Resets all state for pooled reuse: the body added by Zerberst removed, colliders on,
	/// thrusters stopped, trigger hidden, and a fresh opening delay started.
	/// </summary>
	void OnEnable(){
		// Coroutines from the previous use are stopped first, so an old OpenDelay, Delay or
		// SelfDestroy cannot fire on the reused cube.
		StopAllCoroutines();
		Destroy(NewRig);
		Root.localEulerAngles = new Vector3(-90f, 0f, 0f);
		StartCoroutine("OpenDelay");
		for(int i = 0; i < Colliders.Length; i++){
			Colliders[i].enabled = true;
		}
		dead = false;
		for(int i = 0; i < Thrusters.Length; i++){
			Thrusters[i].Stop();
		}
		ZerberstTrigger.SetActive(false);
	}
	
	void OnDestroy(){
		MyAnimations.Rewind();
		MyAnimations.Play("Idle");
		MyAnimations.Sample();
		MyAnimations.Stop();
		gameObject.SetActive(false);
	}
	
	public void MasterAction(){
	}
	
	public void GapTriggerShow(){
		StaticManager.gapTriggerPool.FastInstantiate(transform.position, gapTriggerRotation, null);
	}
	
	public void Zerberst(){
		// dead lets Zerberst take effect only once per enable; OnEnable clears it again.
		if(dead == false){
			dead = true;
			GapTriggerShow();
			
			for(int i = 0; i < Colliders.Length; i++){
				Colliders[i].enabled = false;
			}
		
			StaticManager.globalPlayerScript.AufFlashen();
			MyAnimations.Stop("Idle");
			// AddComponent returns the new body, and GetComponent then finds the body added here;
			// OnEnable removes it again for the next use. Positions x and z are frozen, as is all
			// rotation, so the cube can only fall along y.
			MainTransform.gameObject.AddComponent<Rigidbody>();
			NewRig = MainTransform.GetComponent<Rigidbody>();
			NewRig.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;	
			MobHit.Play();
		
		
		}
	}
	
	/// <summary>
	/// Timeline from enable: OpenDelayFloat seconds to Attack, then one more second to the
	/// thrusters; e.g. OpenDelayFloat 2 gives Attack at 2 s and thrusters at 3 s.
	/// </summary>
	public IEnumerator OpenDelay(){
		yield return new WaitForSeconds(OpenDelayFloat);
		Attack();
		
		yield return new WaitForSeconds(1f);
		
		for(int i = 0; i < Thrusters.Length; i++){
			Thrusters[i].Play();
		}
	}
	
	public IEnumerator Delay(){
		yield return new WaitForSeconds(0.5f);
		GapTriggerShow();
	}
	
	public IEnumerator RocketCubeSound(){
		// The volume tween lasts as long as the Idle clip, and the second clip starts once the
		// first clip's length has passed.
		VolumeTween.duration = MyAnimations["Idle"].length;
		VolumeTween.PlayForward();
		Source.PlayOneShot(RocketCubeSound1);
		yield return new WaitForSeconds(RocketCubeSound1.length);
		Source.PlayOneShot(RocketCubeSound2);
	}
	
	public void Attack(){
		MainCollider.enabled = false;
		if(IsFirst){
			StartCoroutine("RocketCubeSound");
		}
	
		// The moving part loses its tag while Root is tagged Boden; Rockets.Update checks its
		// target for the Untagged tag.
		MainTransform.tag = "Untagged";
		
		StartCoroutine("Delay");
		
		Root.tag = "Boden";
		
		// Clearing the parent keeps the world position, so the cube stays put when its former
		// parent moves; the 180-degree yaw is then applied in world space.
		MainTransform.parent = null;
		Root.localEulerAngles = new Vector3(-90f, 0f, 0f);
		
		MyAnimations.Play("Idle");
		
		MainTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
		
		ZerberstTrigger.SetActive(true);

		// SelfDestroy waits the length of Idle, so the cube is handed back when the animation
		// started here ends.
		StartCoroutine("SelfDestroy");
	}
	
	public IEnumerator SelfDestroy(){
		yield return new WaitForSeconds(MyAnimations["Idle"].length);
		
		if(IsFirst){
			StaticManager.globalSkylimitScript.TweenNachUnten();
		}
		
		// GetComponent returns null when MainTransform has no PoolObj, and then nothing is handed
		// back.
		PoolObj otherPoolScript = MainTransform.GetComponent<PoolObj>();
		if (otherPoolScript != null){
			otherPoolScript.FastDistroy();
		}
		
	
	}
}
