/*
 * Drives a pressing cube. OnEnable hides its triggers and real cube and poses the Idle clip at its
 * start. StartAttack, called by PressCubeTrigger, shows the gap and burst triggers, detaches the
 * cube into world space and plays Idle. BuildUp, Impact and Switch add sounds, a hit particle, a
 * player shake and hiding of the real cube.
 */
using UnityEngine;

public class PressCube : MonoBehaviour {
	public GameObject Me, RealCube;
	public Animation MyAni, CubeAni;
	public Transform MainTransform;
	
	public ParticleSystem MobHit;
	
	public GameObject BugeZerberstTrigger;
	
	public AudioSource Source;
	public AudioClip ImpactSound, SpawnSound, BuildUpSound;
	
	public PlayerRun PlayerScript;
	
	public GameObject MainCube, GapTrigger;
	
	public TweenRotation RotateResetTween;
	
	void Start () {
	}
	
	
	void OnEnable(){
		BugeZerberstTrigger.SetActive(false);
		GapTrigger.SetActive(false);
		RealCube.SetActive(false);
		
		// Rewind, Play, Sample, then Stop applies the first frame of Idle at once and leaves it
		// paused, so a reused cube starts from its rest pose.
		MyAni.Rewind();
		MyAni.Play("Idle");
		MyAni.Sample();
		MyAni.Stop();
	}
	
	
	void OnDestroy(){
	}
	
	public void HideEbugZberst(){
		BugeZerberstTrigger.SetActive(false);
	}
	
	public void StartAttack(){
		GapTrigger.SetActive(true);
		BugeZerberstTrigger.SetActive(true);
		Source.PlayOneShot(SpawnSound);
		
		// Clearing the parent keeps the current world position, so the cube no longer follows its
		// former parent; the 180-degree yaw is then set in world space.
		MainTransform.parent = null;
		MainTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
		
		MyAni.Play("Idle");
		
		CubeAni.playAutomatically = false;
	}
	
	public void BuildUp(){
		Source.PlayOneShot(BuildUpSound);
	}
	
	public void Impact(){	
		PlayerScript = GameObject.Find("Player").GetComponent<PlayerRun>();
		if(MobHit != null)
			MobHit.Play();
		PlayerScript.AufFlashenUndShake(false);
		Source.PlayOneShot(ImpactSound);
	}
	
	public void Switch(){
		RealCube.SetActive(false);
	}
}
