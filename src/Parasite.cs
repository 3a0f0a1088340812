/*
 * A pooled enemy that spawns and floats up, then turns toward the global head target and attacks
 * when its trigger touches the player. OnFastInstantiate resets its flags and starts the spawn
 * sequence and a 50-second timeout. Either Zerberst or the timeout leads to Die, which adds
 * physics, may fling the body, and returns it to the pool after three seconds. While it is live,
 * it sets the player script's QuallenSpawned flag.
 */
using UnityEngine;
using System.Collections;

public class Parasite : MonoBehaviour, IFastPoolItem {

	public Animation MyAnimation;
	public Transform MyTrans;
	public Transform Target;

	public TweenVolume VolumeTween;

	public Transform ModelTrans;

	public Vector3 RotateAfter;

	public bool Active;

	public float Accurate = 0.5F;

	public Vector3 StartPos;

	public GameObject ParasiteTrigger;

	public bool Stop;

	public float Distance;

	private bool IstAmZerberst;

	public bool isAtacking;

	public bool isDead;

	private Rigidbody rig;

	public AudioSource mAudioSource;

	public ParticleSystem MobHit;

	public ParticleSystem Wave;

	// Use this for initialization
	void Start () 
	{
		// Start runs once per component lifetime, and OnFastInstantiate does not repeat these
		// assignments.
		Target = StaticManager.globalHeadTarget;
		MyTrans.parent = StaticManager.globalMainTile;
	}

	public IEnumerator StartSequence ()
	{
		MyAnimation.Play("Spawn");
		// Active is set only after the full spawn clip, so the parasite starts homing once that
		// animation ends.
		yield return new WaitForSeconds(MyAnimation["Spawn"].length);
		MyAnimation.Play("Idle");
		Active = true;
	}

	public void Attack ()
	{
		// isAtacking blocks overlapping attack cycles. It clears after the attack clip plus 0.5 s.
		if (!isAtacking) 
		{
			StartCoroutine ("AttackCycle");
		}
	}

	public void AttackPlayer ()
	{
		StaticManager.globalPlayerScript.QuallenAttack ();
	}

	public IEnumerator AttackCycle ()
	{
		isAtacking = true;

		MyAnimation.Play ("Attack");
		yield return new WaitForSeconds (MyAnimation ["Attack"].length);
		// Stop freezes all movement in Update for the half second after the attack clip.
		Stop = true;
		yield return new WaitForSeconds (0.5f);
		MyAnimation.Play ("Idle");
		Stop = false;
		isAtacking = false;
	}


	public void Zerberst ()
	{
		// Stopping by name works because these coroutines were started with string names.
		StopCoroutine("StartSequence");
		StopCoroutine("AttackCycle");
		MobHit.Play();
		StaticManager.globalPlayerScript.AufFlashen ();
		IstAmZerberst = true;
		StartCoroutine ("Die");
	}

	public void OnFastInstantiate()
	{
		// Clears coroutines left from the previous use, including a pending Die or timeout.
		StopAllCoroutines ();
		isDead = false;
		Active = false;
		Stop = false;
		isAtacking = false;
		IstAmZerberst = false;
		StaticManager.globalPlayerScript.PlayCaution();
		StartCoroutine("StartSequence");
		MyTrans.Rotate(  new Vector3 (0, 180, 0));
		StartPos = MyTrans.TransformDirection (Vector3.up);
		StartPos.z = 0;
		StartCoroutine ("SelfDestruct");
		Wave.gameObject.SetActive (true);
		StaticManager.globalPlayerScript.QuallenSpawned = true;
		ParasiteTrigger.SetActive (true);
		mAudioSource.enabled = true;
		VolumeTween.delay = 1;
		VolumeTween.PlayForward ();
	}

	public void OnFastDestroy()
	{
		if (StaticManager.globalPlayerScript != null)
			StaticManager.globalPlayerScript.QuallenSpawned = false;
		StopAllCoroutines ();
		// The Rigidbody added in Die is removed, so a reused parasite is not moved by physics.
		if (rig != null)
		{
			Destroy (rig);
		}
	}

	public IEnumerator Die ()
	{
		VolumeTween.delay = 0;
		VolumeTween.PlayReverse ();
		Wave.gameObject.SetActive (false);
		StaticManager.globalPlayerScript.QuallenSpawned = false;
		ParasiteTrigger.SetActive (false);
		MyAnimation.Play ("Die");
		rig = GetComponent<Rigidbody> ();
		
		// An existing Rigidbody is reused if there is one. A drag of 8 makes the body slow down
		// quickly.
		if (rig == null)
		{
			rig = gameObject.AddComponent<Rigidbody> ();
		}
		rig.drag = 8;
		
		MyTrans.parent = null;
		// Only a death from a hit flings the body: an impulse of 5 up, 50 toward the camera and 2
		// forward. A death from the timeout just lets it fall.
		if (IstAmZerberst)
		{
			Vector3 dir = Camera.main.transform.position - MyTrans.position;
			rig.AddForce (Vector3.up * 5, ForceMode.Impulse);
			rig.AddForce (dir.normalized * 50, ForceMode.Impulse);
			rig.AddForce (Vector3.forward * 2, ForceMode.Impulse);
		}
		isDead = true;
		yield return new WaitForSeconds (3);
		// The 3 s delay lets the death animation and the fall play out before the object goes back
		// to the pool.
		StaticManager.parasitePool.FastDestroy (gameObject);
	}

	public IEnumerator SelfDestruct ()
	{
		yield return new WaitForSeconds (50);
		StartCoroutine ("Die");
	}

	public IEnumerator Wait ()
	{
		yield return new WaitForSeconds (1);
	}

	// Update is called once per frame
	void Update () 
	{
		if (!isDead) 
		{
			if (!Stop) 
			{
				if (Active) 
				{
					Quaternion TargetRotation = Quaternion.LookRotation (Target.position - MyTrans.position);
					MyTrans.rotation = Quaternion.Slerp(MyTrans.rotation, TargetRotation, Time.deltaTime * Accurate);
					
					
					Distance = Vector3.Distance (MyTrans.position, Target.position);
					
					// Within 1 unit of the target the parasite stops moving closer but keeps
					// turning. Accurate scales how fast it turns toward the target each frame.
					if (Distance >= 1f) 
					{
						MyTrans.Translate (Vector3.forward * Time.deltaTime * 5);
					}
				} 
				else 
				{
					// Before Active is set, during the spawn animation, the parasite drifts upward
					// at 1 unit per second.
					MyTrans.Translate (Vector3.up * Time.deltaTime * 1);
				}
			}
		}
	}
}
