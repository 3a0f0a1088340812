/*
 * Drives one pooled falling enemy through its life. It drops under physics while CheckBoden casts
 * rays down until it is close to a surface tagged "Boden", then Aufklapp freezes the rigidbody and
 * starts walking along Dir. While walking, Update casts short rays to tween the model's x rotation
 * and the walk direction at edges and walls, and it hides the bug when none of its three rays hits
 * anything. Swipes or the A/D keys call Abschüttel, which can hide the bug, and BugeZerberst
 * throws it off with force; both end by returning it to StaticManager.bugePool. OnFastInstantiate
 * resets the shared flags that gate each frame of Update, and SelfDestructAfterTime recycles the
 * bug unless a landing stops it first.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class BugE : MonoBehaviour, IFastPoolItem
{

	public Animation MyAnimation;
	public bool Started;
	public Rigidbody MyRig;
	/// <summary>
	/// Update moves by Dir * deltaTime * -Speed, so the sign is flipped: with Dir at (0,0,-1) the
	/// bug moves along local +z.
	/// </summary>
	public int Speed;
	public ParticleSystem Stream;
	public ParticleSystem Eye1;
	public ParticleSystem Eye2;
	public Transform Parent;
	public GameObject Shadow;
	public Transform RayCastPos;
	public Transform RayCastPosBack;
	public AudioClip[] FootSounds;
	/// <summary>
	/// WalkSound wraps this index at 4, so FootSounds needs at least four clips.
	/// </summary>
	public int FootSoundNumber;
	public AudioSource MyAudioSource;
	public BoxCollider MyCollider;
	/// <summary>
	/// Aufklapp uses Rotate to pick the side walk: 1 starts GoLeft and 2 starts GoRight. Those
	/// coroutines copy it into shouldRotate.
	/// </summary>
	public int Rotate;
	/// <summary>
	/// Selects the active axis in TweenReset, Reset and canTurn: 0 is y, 1 is negative x and 2 is
	/// positive x.
	/// </summary>
	public int shouldRotate;
	public EBugTrigger MyTrigger;
	public ParticleSystem HitEffect;
	private Vector3 dirForward = new Vector3(0, 0, -1);
	public Transform Reference;
	public GameObject Zerbersttrigger;
	public Transform UnterCUbe;
	public PlayerRun PlayerScript;
	/// <summary>
	/// TweenReset snaps to standardY, or to standardY2 once the start is at or beyond edge; it uses
	/// standardYover3 when Aufklapp lands above y 3.
	/// </summary>
	private float standardY = 0.784f;
	private float standardY2 = 2.3f;
	private float standardYover3 = 3.8f;
	private float tweenLength = 0.5f;
	public Transform HitMobSpawnPos;
	public GameObject HitMob;
	public GameObject HideTrigger;
	public Transform AntenneTransform;
	public Transform helper2;
	public bool PlayHitEffect = true;
	public GameObject bottomZerberster;
	public bool Aufgelappt;
	/// <summary>
	/// BugeZerberst applies it sideways as a Force-mode push in a random direction.
	/// </summary>
	private int sideforce = 255;
	public bool CanWalk;
	public bool Aufgekommen;
	public int SwitchNumber;
	public bool HitedByPlayer = true;
	public bool Right;
	public bool Left;
	public bool CanAbschüttel;
	public bool CanSwitch;
	public Transform EbugModel;
	public bool IsOben;
	public bool HasTop;
	public bool tweening;
	/// <summary>
	/// Walk direction in local space, set by Aufklapp and blended by TweenDirection.
	/// </summary>
	public Vector3 Dir;

	public bool RotateOverTime;
	public bool isDead;
	public bool MoveLeft ;
	public bool NormalizeRight ;
	public bool NormalizeLeft ;
	public bool MoveRight ;

    
	public Transform ShouldPos;
	private float height;
	private float tParam;

	private Vector3 defaultRot = new Vector3(0,-180,0);
	private Vector3 defaultRotRight = new Vector3(0,-180,-90);
	private Vector3 defaultRotLeft = new Vector3(0,-180,90);



	public bool TrackReference;
	private bool readyaufklapp;
	private bool readyaufklapp2;
	public AudioSource Source;
	public AudioClip MobHit;
	/// <summary>
	/// Grows by 0.1 per frame while Distance is below 0.5. Once it passes 1, after roughly ten
	/// frames near the ground, CheckBoden may start Aufklapp. It resets when a ray hits something
	/// not tagged Boden, and because Distance starts at 0 it climbs from the first frame until a
	/// ray sets Distance.
	/// </summary>
	public float savetime;
	public float Distance;
	public bool MakeRay = true;
	public float antennenDistance = 0.005f;
	public float antennenDistanceDown = 0.5f;
	/// <summary>
	/// Axis thresholds: canTurn and Aufklapp compare positions against edge, and canTurn's reverse
	/// case also accepts positions up to edge2.
	/// </summary>
	private float edge = 1.5f;
	private float edge2 = 3f;
	/// <summary>
	/// BugeZerberst moves the object to layer 0, so OnFastInstantiate restores the layer captured
	/// here.
	/// </summary>
	private int defaultLayer;

	void Awake()
	{
		defaultLayer = gameObject.layer;
	}



	// Use this for initialization
	void Start()
	{
		PlayerScript = StaticManager.globalPlayerScript;
	}

	/// <summary>
	/// Set once per life by SetAufkommTarget; Update uses it to brake the fall near the target
	/// cube.
	/// </summary>
	private Transform aufkommTarget;
	public CubeScript aufkommCube;
	public float aufkommCubeDistance;
	public bool forwardHit;
	public bool downHit;

	public void OnFastInstantiate(){
		
		// Clears coroutines left from the previous pooled life, such as tweens or a pending pool
		// return, before state is reset.
		StopAllCoroutines ();
		
		shouldRotate = 0;
		Dir = Vector3.zero;
		tweening = false;
		EbugModel.localPosition = Vector3.zero;
		EbugModel.localEulerAngles = Vector3.zero;

		bottomZerberster.SetActive(false);
		Stream.gameObject.SetActive(true);

		aufkommCubeDistance = 0;

		CanWalk = false;
		rotating = false;
		Aufgekommen = false;
		SwitchNumber = 0;
		Right = false;
		Left = false;
		CanAbschüttel = false;
		CanSwitch = false;
		IsOben = false;
		HasTop = false;
		MyTrigger.enabled = true;
		// Rewind, Play, Sample and then Stop apply the first pose of the Drop clip once, without
		// leaving the clip running.
		MyAnimation.Rewind ();
		MyAnimation.Play ("Drop");
		MyAnimation.Sample ();
		MyAnimation.Stop ();
		MyRig.isKinematic = false;
		MyRig.useGravity = true;
		MyRig.drag = 10f;
		MyRig.angularDrag = 2f;
		MyRig.mass = 1;

		RotateOverTime = false;

		isDead = false;

		HitedByPlayer = true;
		Aufgelappt = false;

		Started = false;

		MoveLeft = false;
		NormalizeRight  = false;
		NormalizeLeft  = false;
		MoveRight  = false;

		MakeRay = true;

		TrackReference = false;

		readyaufklapp = false;
		readyaufklapp2 = false;

		savetime = 0;
		Distance = 0;

		Rotate = 0;

		// Started by name so that Aufklapp can cancel it with
		// StopCoroutine("SelfDestructAfterTime"), which only stops coroutines started by string.
		StartCoroutine("SelfDestructAfterTime");


		transform.rotation = Quaternion.Euler(0,-180,0);
		gameObject.layer = defaultLayer;

		// While falling, the body cannot rotate or drift on x; BugeZerberst and Hide clear these
		// constraints.
		MyRig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;

		HideTrigger.SetActive(true);

		transform.parent = null;
	}

	/// <summary>
	/// Clearing aufkommTarget lets SetAufkommTarget accept a new target in the next life, since it
	/// only assigns when the field is null.
	/// </summary>
	public void OnFastDestroy(){
		MyRig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
		aufkommTarget = null;
		aufkommCube = null;
		transform.parent = null;
		MyAnimation.Stop ();
		EbugModel.localPosition = Vector3.zero;
		EbugModel.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Five seconds after spawn bottomZerberster is shown; five seconds later the bug returns to
	/// the pool.
	/// </summary>
	public IEnumerator SelfDestructAfterTime(){
		yield return new WaitForSeconds(5);
		bottomZerberster.SetActive(true);
		yield return new WaitForSeconds(5);
		StaticManager.bugePool.FastDestroy(this.gameObject);
	}

	/// <summary>
	/// Marks the bug dead, hides the shadow and lets it fall with no drag while EbugDie plays, then
	/// returns it to the pool after 5 s.
	/// </summary>
	public IEnumerator Plums(){
		Shadow.SetActive (false);
		MyRig.isKinematic = false;
		MyRig.useGravity = true;
		MyRig.drag = 0;
		isDead = true;
		MyAnimation.Play ("EbugDie");

		yield return new WaitForSeconds(5);
		StaticManager.bugePool.FastDestroy(this.gameObject);

	}




	public IEnumerator Aufklapp() {
		// Aufgelappt makes this run once per life; CheckBoden starts it by name and clears MakeRay
		// at the same time.
		if (!Aufgelappt) {
			StopCoroutine ("SelfDestructAfterTime");
			bottomZerberster.SetActive(false);
			MyRig.useGravity = false;
			Dir = dirForward;
			transform.rotation = Quaternion.Euler(0,-180,0);
			// Example: landing at y 2.3 (at least edge 1.5) sets IsOben, which enables CanSwitch
			// and skips the side walk further down.
			if (transform.position.y >= edge) {
				IsOben = true;
			}
			if (Rotate == 0 || IsOben) {
				CanSwitch = true;
			}
			AufgekommenNow ();
			MyAnimation.CrossFade ("Drop");
			yield return new WaitForSeconds (MyAnimation ["Drop"].length);
			// After the Drop clip the body turns kinematic, so only Translate in Update and the
			// tweens move it from here on.
			MyRig.isKinematic = true;
			Eye1.Play ();
			Eye2.Play ();

			Started = true;

			CanWalk = true;

				AufgekommenNow ();

				Zerbersttrigger.SetActive (false);
				Aufgelappt = true;
				MyCollider.isTrigger = false;
			// Example: landing at y 2.3 calls TweenReset(true, false), and since 2.3 is at least
			// edge it settles at standardY2. At y 4 the over3y path targets standardYover3, 3.8.
			if (transform.position.y <= 3) {
				StartCoroutine (TweenReset (true, false));
			} else {
				StartCoroutine (TweenReset (true, true));
			}


				if (!IsOben) {
				if (Rotate == 1) {
					CanAbschüttel = true;
					StartCoroutine ("GoLeft");

					yield return null;
				}
				if (Rotate == 2) {
					CanAbschüttel = true;
					StartCoroutine ("GoRight");
					yield return null;
				}
					AufgekommenNow ();
				}
		}
	}

	public void Abschüttel() {
		if (!isDead) {
			if (Aufgekommen) {
			}
			// AufgekommenNow sets both flags, so this hides the bug only after Aufklapp, GoLeft or
			// GoRight has run and while it is alive.
			if (Aufgekommen && CanAbschüttel) {
				Hide ();
			}
		}
	}

	public void WalkSound() {
		// Plays the clips in the order 0, 1, 2, 3, then back to 0.
		MyAudioSource.PlayOneShot (FootSounds [FootSoundNumber]);
		FootSoundNumber++;
		if (FootSoundNumber == 4) {
			FootSoundNumber = 0;
		}
	}



	IEnumerator WaitForSwitch(){
		// Re-arms CanSwitch one second after Switch finishes, so another switch cannot start right
		// away.
		yield return new WaitForSeconds (1);
		CanSwitch = true;
	}


	/// <summary>
	/// Snaps the bug onto the standard offset along the axis chosen by shouldRotate. Case 0 blends
	/// y at a rate of 10 per second, about 0.1 s; cases 1 and 2 blend x over about 0.3 s. The final
	/// assignment lands exactly on end, because the loop exits once i passes 1. LerpAngle acts like
	/// Lerp here, since the values are far less than 180 apart.
	/// </summary>
	IEnumerator TweenReset(bool skipWait = false, bool over3y = false){
		if(skipWait == false){
			yield return new WaitForSeconds(tweenLength);
		}
		float start = 0;
		float end = 0;
		switch (shouldRotate) {
		case 0:
			start = transform.position.y;
			if(over3y == false){
				end = standardY;
			} else {
				end = standardYover3;
			}
			if (start >= edge && over3y == false) {
				end = standardY2;
			}
			for(float i = 0; i <= 1; i+= Time.deltaTime * 10){
				transform.position = new Vector3( transform.position.x, Mathf.LerpAngle(start, end, i), transform.position.z);
				yield return new WaitForEndOfFrame();
			}
			transform.position = new Vector3( transform.position.x, end, transform.position.z);
			break;
		case 2:
			start = transform.position.x;
			end = standardY;
			if (start >= edge) {
				end = standardY2;
			}
			for(float i = 0; i <= 1; i+= Time.deltaTime * (1 / 0.3f)){
				transform.position = new Vector3( Mathf.LerpAngle(start, end, i), transform.position.y, transform.position.z);
				yield return new WaitForEndOfFrame();
			}
			transform.position = new Vector3( end, transform.position.y, transform.position.z);
			break;
		case 1:
			start = transform.position.x;
			// Example: starting at x -2.0 (not above -edge) gives end -2.3; starting at -1.0 gives
			// -0.784.
			end = -standardY;
			if (start <= -edge) {
				end = -standardY2;
			}
			for(float i = 0; i <= 1; i+= Time.deltaTime * (1 / 0.3f)){
				transform.position = new Vector3( Mathf.LerpAngle(start, end, i), transform.position.y, transform.position.z);
				yield return new WaitForEndOfFrame();
			}
			transform.position = new Vector3( end, transform.position.y, transform.position.z);
			break;
		}
	}

	IEnumerator TweenXRotation(float end, float delay = 0){
		// Update checks tweening and starts no new turn while this runs; the turn lasts
		// tweenLength, 0.5 s, and forces the y and z angles to 0.
		tweening = true;
		yield return new WaitForSeconds(delay);
		float start = EbugModel.localEulerAngles.x;
		for (float i = 0; i <= 1; i += Time.deltaTime * ((1 / tweenLength))) {
			EbugModel.localEulerAngles = new Vector3 (Mathf.LerpAngle (start, end, i), 0, 0);
			yield return new WaitForEndOfFrame ();
		}
		EbugModel.localEulerAngles = new Vector3 (end, 0, 0);
		tweening = false;
	}

	IEnumerator TweenDirection(Vector3 toDirection, float delay = 0){
		yield return new WaitForSeconds(delay);
		// The extra 0.15 s (0.3 × tweenLength) delays the direction change until the model's
		// rotation is under way.
		yield return new WaitForSeconds (tweenLength * 0.3f);
		Vector3 start = Dir;
		for (float i = 0; i <= 1; i += Time.deltaTime * ((1 / tweenLength))) {
			Dir = Vector3.Lerp (start, toDirection, i);
			yield return new WaitForEndOfFrame ();
		}
		Dir = toDirection;
	}

	/// <summary>
	/// The switch is guarded by CanSwitch and cleared at once, so repeated calls cannot overlap.
	/// WaitForSwitch re-arms it one second after Reset. The clip chosen depends on HasTop and
	/// IsOben, and every path clears HasTop.
	/// </summary>
	public IEnumerator Switch() {
		if (CanSwitch && isDead == false) {
			CanSwitch = false;
			MyTrigger.CanInteract = false;
			Started = false;
			if (HasTop == false) {
				if (IsOben == false) {
					// Layer 2 outranks EbugWalk on layer 1, so the switch clip overrides walking
					// while it fades in.
					MyAnimation ["MoveOver"].layer = 2;
					MyAnimation.CrossFade ("MoveOver");
					yield return new WaitForSeconds (MyAnimation ["MoveOver"].length);
					HasTop = false;
					Started = true;
					Reset ();
					StartCoroutine (WaitForSwitch ());
				} else {
					MyAnimation ["HalfDown"].layer = 2;
					MyAnimation.CrossFade ("HalfDown");
					yield return new WaitForSeconds (MyAnimation ["HalfDown"].length);		
					HasTop = false;
					Started = true;
					IsOben = false;
					Reset ();
					StartCoroutine (WaitForSwitch ());
				}
			} else {
				if (IsOben == false) {
					MyAnimation ["MoveOver2"].layer = 2;
					MyAnimation.CrossFade ("MoveOver2");
					yield return new WaitForSeconds (MyAnimation ["MoveOver2"].length);
					HasTop = false;
					Started = true;
					Reset ();
					StartCoroutine (WaitForSwitch ());
				} else {
					MyAnimation ["HalfDown2"].layer = 2;
					MyAnimation.CrossFade ("HalfDown2");
					yield return new WaitForSeconds (MyAnimation ["HalfDown2"].length);
					HasTop = false;
					Started = true;
					IsOben = false;
					Reset ();
					StartCoroutine (WaitForSwitch ());
				}
			}
			StopCoroutine ("Switch");
		}
	}
		

	public void BugeZerberst() {
		if (!isDead) {
			// The isDead guard makes this run once. StopAllCoroutines cancels the pending pool
			// return and any tweens before the new teardown starts.
			StopAllCoroutines ();
			isDead = true;
			MyTrigger.enabled = false;
			Stream.gameObject.SetActive (false);
			if (HitedByPlayer) {
				PlayerScript.AddPlus5 ();
			}
			if (PlayHitEffect) {
				// The effect is parented to the bug, so it follows the falling body.
				GameObject go = StaticManager.mobHitEffectPool.FastInstantiate (HitMobSpawnPos.position, Quaternion.identity, null);
				go.transform.parent = this.transform;
			}

			PlayerScript.AufFlashen ();
			MyAnimation.Stop("EbugWalk");
			MyAnimation ["RotateOfDeath"].layer = 6;
			MyAnimation ["EbugDie"].layer = 0;
			MyAnimation.Play ("EbugDie");
			MyAnimation.CrossFade ("RotateOfDeath");

			CanSwitch = false;
			Started = false;
			Shadow.SetActive (false);
			MyRig.freezeRotation = false;
			MyRig.constraints = RigidbodyConstraints.None;
			transform.parent = null;
			CanWalk = false;
			MyRig.isKinematic = false;
			MyRig.useGravity = true;
			MyRig.drag = 1f;
			MyRig.angularDrag = 1f;
			MyRig.mass = 2f;
			MyCollider.isTrigger = true;

			RotateOverTime = true;
			// The range is symmetric, so about half the deaths turn +45° and push right, and the
			// rest turn -45° and push left.
			if(Random.Range(-1f,1)<0){
				transform.Rotate(Vector3.up * 45);
				MyRig.AddForce (Vector3.right * sideforce, ForceMode.Force);

			} else {
				transform.Rotate(Vector3.up * -45);
				MyRig.AddForce (Vector3.left * sideforce, ForceMode.Force);
			}
			MyRig.AddForce (Vector3.up * 25, ForceMode.Acceleration);
			MyRig.AddForce (Vector3.forward * 25, ForceMode.Acceleration);
			MyAnimation.Stop();
			MyAnimation ["EbugDie"].layer = 0;
			MyAnimation.Play ("EbugDie");
			// DeleteAfterTime returns the bug to the pool once the EbugDie clip's length has
			// passed.
			StartCoroutine (DeleteAfterTime (3));
			gameObject.layer = 0;
		}
	}

	/// <summary>
	/// Same teardown as BugeZerberst but with no score, effect or flash. The pushes use the bug's
	/// own up and forward axes in the default Force mode.
	/// </summary>
	public void Hide() {
		if (!isDead) {
			isDead = true;
			StopAllCoroutines ();
			Shadow.SetActive (false);
			CanSwitch = false;
			Started = false;
			MyRig.freezeRotation = false;
			MyRig.constraints = RigidbodyConstraints.None;
			transform.parent = null;
			CanWalk = false;
			MyAnimation ["EbugDie"].layer = 0;
			MyAnimation.Play ("EbugDie");
			MyRig.isKinematic = false;
			MyRig.useGravity = true;
			MyRig.drag = 0;
			MyRig.mass = 1;
			MyCollider.isTrigger = true;
			MyRig.AddForce (transform.up*300);
			MyRig.AddForce (transform.forward*200);
			StartCoroutine (DeleteAfterTime (3));
			MyTrigger.enabled = false;
		}
	}

	/// <summary>
	/// Returns the body to non-kinematic physics with no drag; it leaves gravity as it is.
	/// </summary>
	public void Gap()  {
		MyRig.isKinematic = false;
		MyRig.drag = 0;
	}

	IEnumerator DeleteAfterTime(int time) {
		yield return new WaitForSeconds (MyAnimation ["EbugDie"].length);
		StaticManager.bugePool.FastDestroy(this.gameObject);

	}

    public void Reset()   {
        // Moves the root to where the animated model ended up, then zeroes the model's local
        // offset, so the bug stays in place visually while the root takes over the pose.
        transform.position = EbugModel.position;
		transform.rotation = EbugModel.rotation;
		EbugModel.localPosition = new Vector3 (0, 0, 0);
		EbugModel.localEulerAngles = new Vector3 (0, 0, 0);
		MyAnimation ["Reset"].layer = 1;
		MyAnimation.Play ("Reset");
		MyTrigger.CanInteract = true;

		// The root rotation is then set for the axis in shouldRotate: the default facing, or the
		// same rolled -90° for 1 and +90° for 2.
		switch (shouldRotate) {
		case 0:
			transform.localEulerAngles = defaultRot;
			transform.eulerAngles = defaultRot;
			break;
		case 1:
			transform.localEulerAngles = defaultRotRight;
			transform.eulerAngles = defaultRotRight;
			break;
		case 2:
			transform.localEulerAngles = defaultRotLeft;
			transform.eulerAngles = defaultRotLeft;
			break;
		}
    }


    IEnumerator GoRight() {
		CanAbschüttel = true;
		AufgekommenNow ();
		Right = true;
		MyAnimation ["EbugWalk"].layer = 1;
		MyAnimation ["MoveRight"].layer = 2;
		MyAnimation.Play ("MoveRight");
		// Copying Rotate into shouldRotate makes later TweenReset, Reset and canTurn calls use the
		// new wall's axis.
		shouldRotate = Rotate;
		yield return new WaitForSeconds (MyAnimation ["MoveRight"].length);
		CanSwitch = true;
		Reset ();
	}

	IEnumerator GoLeft() {
		Left = true;
		AufgekommenNow ();
		CanAbschüttel = true;
		MyAnimation ["EbugWalk"].layer = 1;
		MyAnimation ["MoveLeft"].layer = 2;
		MyAnimation.Play ("MoveLeft");
		shouldRotate = Rotate;
		yield return new WaitForSeconds (MyAnimation ["MoveLeft"].length);
		CanSwitch = true;
		AufgekommenNow ();
		Reset ();
	}

	private void AufgekommenNow(){
		Aufgekommen = true;
		CanAbschüttel = true;
	}


	public void SetAufkommTarget(Transform target){
		// Only the first target per life is kept. If it has no CubeScript, aufkommCube stays null
		// and Update skips the braking.
		if(aufkommTarget == null){
			aufkommTarget = target;
			aufkommCube = aufkommTarget.GetComponent<CubeScript> ();
		}
	}




	private bool isBoden(int layerValue){
		// Counts hits on layers 8 and 18 as ground for the walking rays; CheckBoden checks the
		// "Boden" tag instead.
		if(layerValue == 8 || layerValue == 18){
			return true;
		} else {
			return false;
		}
	}

	public int roundedXEuler;

	private bool canTurn(Vector3 pos,bool positive){
		// With positive set, this reports whether the bug is at or beyond edge on the active axis.
		// Example: shouldRotate 0 and y 2.0 gives true.
		if (positive) {
			switch (shouldRotate) {
			case 0:
				if (pos.y >= edge) {
					return true;
				}
				break;
			case 1:
				if (pos.x <= -edge) {
					return true;
				}
				break;
			case 2:
				if (pos.x >= edge) {
					return true;
				}
				break;
			}
		} else {
			switch (shouldRotate) {
			case 0:
				// Together the two checks accept y up to edge2, so y 3.5 gives false. Cases 1 and
				// 2 reduce the same way, to x ≥ -3 and x ≤ 3.
				if (pos.y <= edge) {
					return true;
				}

				if(pos.y >= edge && pos.y <= edge2){
					return true;
				}

				break;
			case 1:
				if (pos.x >= -edge) {
					return true;
				}		
				if(pos.x <= -edge && pos.x >= -edge2) {
					return true;
				}

				break;
			case 2:
				if (pos.x <= edge) {
					return true;
				}

				if(pos.x >= edge && pos.x <= edge2){
					return true;
				}

				break;
			}
		}

		return false;
	}

	public bool rotating;
	public int hits;

	private bool CheckBoden(Transform startP){

		// Once landing has started and MakeRay is cleared, this returns without casting, so the
		// second ray in the same frame does nothing.
		if(!MakeRay){
			return false;
		}

		RaycastHit hit;
		Ray ray = new Ray(startP.position, -startP.up);
		if (Physics.Raycast (ray, out hit, 100)) {
			

			if (hit.transform.CompareTag ("Boden")) {

				Debug.DrawLine (ray.origin, hit.point);

				// The shadow and the stream change only once per life, the first time the ground
				// is within 1 and 1.5 units.
				if (!readyaufklapp) {
					if (Vector3.Distance (ray.origin, hit.point) <= 1f) {
						Shadow.SetActive (true);
						readyaufklapp = true;
					}
				}

				if (!readyaufklapp2) {
					if (Vector3.Distance (ray.origin, hit.point) <= 1.5f) {
						Stream.Stop (true);
						readyaufklapp2 = true;
					}
				}

				Distance = Vector3.Distance (ray.origin, hit.point);
				if (Distance < 0.5f) {
					if(savetime > 1){
						// A layer-8 surface also marks the bug as IsOben before Aufklapp starts.
						if (hit.transform.gameObject.layer == 8) {
							UnterCUbe = hit.transform;
							IsOben = true;
							StartCoroutine ("Aufklapp");
							MakeRay = false;
							return true;
						} else {
							UnterCUbe = hit.transform;
							StartCoroutine ("Aufklapp");
							MakeRay = false;
							return true;
						}
					}
				} else {
					return true;
				}
				return true;

			} else {
				// Hitting anything not tagged Boden restarts the countdown that gates landing.
				savetime = 0;
				return false;
			}

		} else {
			return false;
		}
	}

	private Vector3 getMiddle(){
		Vector3 pos = Vector3.zero;
		pos.z = this.transform.position.z;
		return pos;
	}

	void Update()    {

		// Before landing, the bug eases drag toward 20 while within 3 units of a cube that is not
		// yet shown, braking its fall; once the cube is shown it eases back toward 10. Example:
		// from drag 10 at a deltaTime of 0.02 it becomes 11.
		if (!Aufgekommen && aufkommTarget != null && aufkommCube != null) {


			aufkommCubeDistance = Vector3.Distance (transform.position, aufkommTarget.position);
			if (!aufkommCube.isShowed) {

				if (aufkommCubeDistance <= 3) {
					MyRig.drag = Mathf.Lerp (MyRig.drag, 20, Time.deltaTime * 5);
				}

			} else {
				MyRig.useGravity = false;
				MyRig.useGravity = true;
				MyRig.drag = Mathf.Lerp (MyRig.drag, 10, Time.deltaTime * 9);
			}

		}


		if (isDead) {
			MyAnimation.Stop ("EbugWalk");
			MyAnimation.Play ("EbugDie");
		}

		// Adds a small downward pull each frame after BugeZerberst sets RotateOverTime.
		if (RotateOverTime) {
			MyRig.AddForce (Vector3.down * Time.deltaTime * 10);
		}

		if (!isDead) {


			if (Input.GetKeyDown (KeyCode.A)) {
				Abschüttel ();
			}
			if (Input.GetKeyDown (KeyCode.D)) {
				Abschüttel ();
			}



			// MakeRay marks the falling phase; the else branch is the walking phase, after
			// CheckBoden has cleared it.
			if (MakeRay) {
				if (Distance < 0.5f) {
					savetime += 0.1f;
				}
				CheckBoden (RayCastPos);
				CheckBoden (RayCastPosBack);
			} else {
				forwardHit = false;
				downHit = false;
				if (Aufgelappt) {
					if (Aufgekommen) {
						if (CanSwitch) {
							// Counts how many of the three 0.5-unit downward rays hit anything.
							// With no hits the bug has left every surface, and Hide runs.
							hits = 0;
							RaycastHit hit;
							Ray ray = new Ray (helper2.position, -helper2.up);

							if (Physics.Raycast (ray, out hit, 0.5f)) {
								Debug.DrawLine (ray.origin, hit.point, Color.red);
								hits++;
								if (isBoden (hit.transform.gameObject.layer)) {

								}
							}
							ray = new Ray (EbugModel.position, -EbugModel.up);
							if (Physics.Raycast (ray, out hit, 0.5f)) {
								Debug.DrawLine (ray.origin, hit.point, Color.red);
								hits++;
								if (isBoden (hit.transform.gameObject.layer)) {

								}
							}

							ray = new Ray (AntenneTransform.position, -AntenneTransform.up);
							if (Physics.Raycast (ray, out hit, 0.5f)) {
								Debug.DrawLine (ray.origin, hit.point, Color.red);
								hits++;
								if (isBoden (hit.transform.gameObject.layer)) {

								}
							}

							if(hits == 0){
								Hide();
							}

							ray = new Ray (AntenneTransform.position, -AntenneTransform.up);
							if (Physics.Raycast (ray, out hit, antennenDistanceDown) && isBoden (hit.transform.gameObject.layer)) {
								Debug.DrawLine (ray.origin, hit.point, Color.yellow);
								downHit = true;

							}
							ray = new Ray (AntenneTransform.position, AntenneTransform.forward);
							// A very short forward ray finds a wall ahead and turns the model to
							// -90°, which localEulerAngles later reads back as 270, the value the
							// check below looks for.
							if (Physics.Raycast (ray, out hit, antennenDistance) && isBoden (hit.transform.gameObject.layer)) {
								Debug.DrawLine (ray.origin, hit.point, Color.yellow);
								forwardHit = true;
								if (CanSwitch && !tweening) {
									if (Mathf.RoundToInt (EbugModel.localEulerAngles.x) == 0) {
										StartCoroutine (TweenXRotation (-90f));
										StartCoroutine (TweenDirection (new Vector3 (0, -1, 0)));
									}
								}
							}

							roundedXEuler = Mathf.RoundToInt (EbugModel.localEulerAngles.x);


							// Meeting a wall while at 90° turns the model back to 0 when canTurn
							// allows it, then TweenReset re-snaps its offset after tweenLength.
							if (forwardHit && CanSwitch && !tweening) {
								if (Mathf.RoundToInt (EbugModel.localEulerAngles.x) == 90) {
									if (canTurn (transform.position,false)) {
										StartCoroutine (TweenXRotation (0f));
										StartCoroutine (TweenDirection (new Vector3 (0, 0, -1)));
										StartCoroutine (TweenReset ());
									}
								}
							}
							// With nothing ahead or below, a model at 270 returns to 0, and a flat
							// model beyond edge tips over to 90°. The tween sets tweening, so only
							// one of these starts per frame.
							if (!forwardHit && !downHit && CanSwitch && !tweening) {
								if (Mathf.RoundToInt (EbugModel.localEulerAngles.x) == 270) {
									StartCoroutine (TweenXRotation (0));
									StartCoroutine (TweenDirection (new Vector3 (0, 0, -1)));
								}
								if (Mathf.RoundToInt (EbugModel.localEulerAngles.x) == 0) {
									if (canTurn (transform.position,true)) {
										StartCoroutine (TweenXRotation (90f));
										StartCoroutine (TweenDirection (new Vector3 (0, 1, 0)));
									}
								}
							}



							ray = new Ray (RayCastPos.position, -RayCastPos.up);
							if (Physics.Raycast (ray, out hit, 500) && Vector3.Distance (ray.origin, hit.point) >= 0.26) {
								if (hit.transform.CompareTag ("Boden")) {
								}
							}
						}
					}
				}
			}
		}

		if (CanWalk) {
			MyAnimation.Play ("EbugWalk");
		}

		// Movement runs only while Started; Switch clears it for the length of its clip.
		if (Started) {
			transform.Translate(Dir * Time.deltaTime * -Speed);
		}

	}

	private void On_SwipeEnd(Gesture gesture){
		// A left or right swipe does the same as the A or D key in Update.
		if (gesture.swipe == EasyTouch.SwipeType.Right || gesture.swipe == EasyTouch.SwipeType.Left) {
			Abschüttel ();
		}
	}

	void OnEnable(){		
		// The handler is subscribed while the bug is enabled and removed on disable and destroy,
		// so pooled inactive bugs ignore swipes. Removing a handler that is not subscribed does
		// nothing.
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}

	// unsubscribe event
	void OnDisable(){	
		UnsubscribeEvent();
	}

	void OnDestroy(){
		UnsubscribeEvent();
	}

	void UnsubscribeEvent(){
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}
		
}
