/*
 * Drives a pooled physics object that rides on a ground transform, Boden2, and follows the
 * player's swipes. On pool instantiate, Boden2 is detached and placed at x 0, y 0 at this object's
 * z, and this object becomes its child. The first collision starts StopBounce, which turns on Push
 * and, 0.05 s later, lets swipes step the baseline tween by 90 degrees. Hide detaches the object,
 * frees its physics and returns it to the pool five seconds later. OnFastDestroy undoes the setup
 * and puts Boden2 back under this object for the next spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IndianaJonesKugelScript : MonoBehaviour, IFastPoolItem {
	public float Ablink;
	public Animation KugelAnim;
	public Rigidbody MyRig;
	public Collider MyCollider;
	public float Speed;
	public Transform Parent;
	public GameObject Shadow;
	public PlayerRun PlayerScript;
	public TweenRotation BaseLineRotation;
	public int BodenNumber;
	public Transform Me;
	public Transform Boden2;
	public Transform GroundCube;
	public Quaternion GroundCube_Rotation;
	public Transform HitMobSpawnPos;
	public GameObject HitMob;
	public float OldRotation;
	public float RotationEuler;
	public bool CanSwipe;
	public bool Zerberst;
	public bool isDead;
	bool hitedworker;
	bool hasbounced;
	public bool Push;
	bool ShadowShowed;
	float DistanceToGround;
	public bool Check;
	public PhysicMaterial boouncyMaterial;
	public float PushSpeed = 10;
	public bool PlayHitEffect = true;

	int sideforce = 200;
	Vector3 newPos;
	Vector3 standardEuler = new Vector3(-90, 0, 0);
	public float stopBounceTime = 1;
	Quaternion newRotation = Quaternion.Euler(0, 0, 0);

	/// <summary>
	/// Handlers are removed in both OnDisable and OnDestroy, so an object back in the pool or
	/// destroyed no longer reacts to the static swipe events.
	/// </summary>
	void OnEnable() {
		PlayerRun.SwipeL += SwipeLeft;
		PlayerRun.SwipeR += SwipeRight;
	}

	void OnDisable() {
		PlayerRun.SwipeL -= SwipeLeft;
		PlayerRun.SwipeR -= SwipeRight;
	}

	void OnDestroy() {
		PlayerRun.SwipeL -= SwipeLeft;
		PlayerRun.SwipeR -= SwipeRight;
	}

	/// <summary>
	/// A swipe only counts once StopBounce has set CanSwipe; for example, from 0 this sets
	/// OldRotation to 0 and RotationEuler to -90.
	/// </summary>
	public void SwipeRight() {
		if (CanSwipe) {
			OldRotation = RotationEuler;
			RotationEuler += -90;
			RotateBaseline ();
		}
	}

	public void SwipeLeft() {
		if (CanSwipe) {
			OldRotation = RotationEuler;
			RotationEuler += 90;
			RotateBaseline ();
		}
	}

	/// <summary>
	/// The tween is started before the wrap, so a fourth left swipe still plays 270 to 360, and the
	/// next swipe then goes 0 to 90; steps of 90 from 0 only reach ±360 exactly, so the check
	/// catches every full turn.
	/// </summary>
	public void RotateBaseline() {
		BaseLineRotation.from.z = OldRotation;
		BaseLineRotation.to.z = RotationEuler;
		BaseLineRotation.ResetToBeginning ();
		BaseLineRotation.PlayForward ();

		if (RotationEuler == 360 || RotationEuler == -360)
		{
			RotationEuler = 0;
		}
	}

	void Start ()
	{
		KugelAnim ["Die"].speed = .5f;
	}

	public void CorrectAfterSpin() {
		transform.localPosition = new Vector3 (0, transform.localPosition.y, transform.localPosition.z);
	}

	/// <summary>
	/// Push ends 2 s after Hide and the object goes back to the pool 3 s after that, 5 s in all.
	/// </summary>
	IEnumerator DelayPush() {
		yield return new WaitForSeconds (2f);

		Push = false;
		yield return new WaitForSeconds (3f);
		StaticManager.indiaJonesKugelPool.FastDestroy (gameObject);
	}

	/// <summary>
	/// Hide clears the constraints set in OnFastDestroy and detaches the object, so it no longer
	/// moves with its parent and falls under gravity.
	/// </summary>
	public void Hide() {
		
		isDead = true;
		StartCoroutine (DelayPush());

		MyCollider.enabled = false;
		transform.parent = null;
		KugelAnim.Play ("Die");
		MyRig.constraints = RigidbodyConstraints.None;
		MyRig.useGravity = true;

		// The tumble runs only when Zerberst is set and no worker was hit; a random sign picks
		// either a +45 degree yaw with +x force or -45 with -x force, then up and forward impulses
		// follow.
		if (Zerberst && !hitedworker) {
			Shadow.SetActive (false);
			if (PlayHitEffect) {
				GameObject hitEffect = StaticManager.mobHitEffectPool.FastInstantiate (HitMobSpawnPos.position, Quaternion.identity, null);
				hitEffect.transform.parent = this.transform;
			}

			MyRig.mass = 1.5f;

			if (Random.Range (-1f, 1f) < 0) {
				transform.Rotate (Vector3.up * 45);
				MyRig.AddForce (Vector3.right * sideforce, ForceMode.Force);
			} else {
				transform.Rotate (Vector3.up * -45);
				MyRig.AddForce (Vector3.right * -sideforce, ForceMode.Force);
			}

			MyRig.AddForce (Vector3.up * 10, ForceMode.Impulse);

			MyRig.AddForce (Vector3.forward * 30, ForceMode.Impulse);
		}
		MyRig.interpolation = RigidbodyInterpolation.Extrapolate;
	}
	
	IEnumerator KugelStart() {
		KugelAnim.Play ("SpawnKugel");
		yield return new WaitForSeconds (KugelAnim ["SpawnKugel"].length);
		KugelAnim.Play ("Walk");
	}

	void OnCollisionEnter (Collision collision) {
		
		// The first transform it touches is kept as GroundCube until OnFastDestroy clears it.
		if (GroundCube == null) {
			GroundCube = collision.transform;
		}

		// hasbounced makes StopBounce run once per spawn; OnFastDestroy resets it.
		if (!hasbounced) {
			StartCoroutine(StopBounce());
			hasbounced = true;
		}

		// A worker is knocked back 8 and up 5 by impulse, and only once per spawn.
		if (collision.transform.CompareTag("Worker") && !hitedworker) {
			collision.gameObject.GetComponent<worker>().PlayParticle();
			collision.rigidbody.AddForce(Vector3.back * 8, ForceMode.Impulse);
			collision.rigidbody.AddForce(Vector3.up * 5, ForceMode.Impulse);
		    hitedworker = true;
        }

        if (collision.transform.CompareTag("Player")) {
			
			// The shared player script is used, not the collided object, and KickBack is set even
			// when isTank spares the player from Verreckt.
			PlayerRun player = StaticManager.globalPlayerScript;
			player.KickBack = true;
			
			if (!player.isTank) {
				player.Verreckt();
			}
		}
	}

	public void SetParent() {
	}

	void ResetOld() {
		transform.localEulerAngles = standardEuler;
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Push starts here, and swipes are accepted only after the 0.05 s wait.
	/// </summary>
	IEnumerator StopBounce() {
		transform.localEulerAngles = standardEuler;
		Push = true;
		transform.localEulerAngles = standardEuler;
		transform.localEulerAngles = standardEuler;
		yield return new WaitForSeconds (.05f);
		CanSwipe = true;
	}

	void Update() {
		Speed = MyRig.velocity.magnitude;
		// While Push is set, the object moves along its local up axis at PushSpeed per second;
		// otherwise a small backward force, scaled by frame time, is added every frame.
		if (Push) {
			transform.Translate (Vector3.up * Time.deltaTime * PushSpeed);
		} else {
			MyRig.AddForce (Vector3.back * Time.deltaTime * 10);
		}

		// An object that falls below y -30 is returned to the pool at once, whatever its state.
		if (transform.position.y <= -30) {
			StaticManager.indiaJonesKugelPool.FastDestroy (gameObject);
		}
	}

	/// <summary>
	/// Coroutines left over from the last use are stopped first, so an old DelayPush cannot return
	/// the new spawn to the pool.
	/// </summary>
	public void OnFastInstantiate() {
		StopAllCoroutines ();
		MyRig.useGravity = true;
		MyCollider.material = boouncyMaterial;
		Boden2.transform.parent = null;
		Boden2.position = new Vector3 (0, 0, transform.position.z);
		Boden2.transform.rotation = newRotation;
		transform.parent = Boden2;
		StartCoroutine (KugelStart());
		Shadow.SetActive (true);


		// BodenNumber 0, 1 and 2 set object/Boden2 layers to 17/21, 19/16 and 20/22; any other
		// value leaves the layers as they are.
		if (BodenNumber == 0) {
			gameObject.layer = 17;
			Boden2.gameObject.layer = 21;
		}

		if (BodenNumber == 1) {
			gameObject.layer = 19;
			Boden2.gameObject.layer = 16;
		}

		if (BodenNumber == 2) {
			gameObject.layer = 20;
			Boden2.gameObject.layer = 22;
		}
	}

	public void OnFastDestroy() {
		StopAllCoroutines ();
		Ablink = 0;
		Speed = 0;
		GroundCube = null;
		// The object is detached before Boden2 is made its child again, at local zero, so Boden2
		// travels with the pooled object until the next spawn.
		transform.parent = null;
		Boden2.parent = transform;
		Boden2.localPosition = Vector3.zero;
		isDead = false;
		Zerberst = false;
		Push = false;
		Check = false;
		CanSwipe = false;
		GroundCube_Rotation.x = 0;
		GroundCube_Rotation.y = 0;
		GroundCube_Rotation.z = 0;
		GroundCube_Rotation.w = 0;
		MyCollider.enabled = true;
		// Rotation and x position stay frozen from now until Hide clears them.
		MyRig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
		hasbounced = false;
		hitedworker = false;
		ShadowShowed = false;
		OldRotation = 0;
		RotationEuler = 0;
		DistanceToGround = 0;
		BaseLineRotation.from = Vector3.zero;
		BaseLineRotation.to = Vector3.zero;
		MyRig.useGravity = true;
		MyRig.mass = 1;
		MyRig.interpolation = RigidbodyInterpolation.None;
	}
}
