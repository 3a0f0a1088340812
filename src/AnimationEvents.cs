/*
 * Drives a model's Animation component, its sounds and pooled object swaps from public methods. On
 * enable or disable, depending on resetStart, it poses the model at the first frame of a clip
 * picked by type. Other methods cross-fade clips, play sounds, or hide this object and hand it to
 * StaticManager.TryToDestroy with the pool id, sometimes after spawning a pooled replacement.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {

	public PoolDing poolItem;

	public void CanSwitch()
	{
		BugeScript.CanAbschüttel = true; 
	}

	public Animation MyModel;
	public CubeScript MyCubeScript;
	public GameObject MainObject;

	public GameObject TrapBox;
	public GameObject RealCube;
	public bool CanReplaceWithRealCube = true;

	public TrapBox TrapBoxScript;

	public string StachelIdleAnim;
	public AudioClip StachelSound;

	public AudioSource MyAudioSource;

	public GameObject BasicCube;

	public BugE BugeScript;

	public GameObject ToDeleteObject;

	public AudioClip[] EffectSounds;
	public int EffectSoundNumber;

	public bool enableAutoPlay;

	/// <summary>
	/// True resets the pose on enable; false resets it on disable instead.
	/// </summary>
	public bool resetStart = true;

	public enum objType
	{
		None, PressCubeCube, DebrisCube, StachelCube, SpikeCube, SpikeCube2
	}

	public objType type = objType.None;

	void OnEnable()
	{
		if (resetStart) 
		{
			ResetAnis ();
		}
	}

	/// <summary>
	/// Type None leaves the animation untouched.
	/// </summary>
	void ResetAnis()
	{
		switch (type) 
		{
		case objType.PressCubeCube:
			ResetPressCube ();
			break;
		case objType.DebrisCube:
			ResetDebrisCube ();
			break;
		case objType.StachelCube:
			ResetStachelCube ();
			break;
		case objType.SpikeCube:
			ResetSpikeCube ();
			break;
		case objType.SpikeCube2:
			ResetSpikeCube2 ();
			break;
		}
	}

	void ResetSpikeCube2()
	{
		// Returns when the clip is missing; the other reset methods do not check.
		if (MyModel ["BildUpStachel2"] == null)
			return;

		// Rewind, Play, Sample and Stop apply the clip's first frame, then leave nothing playing.
		MyModel.Rewind ();
		MyModel.Play ("BildUpStachel2");
		MyModel.Sample ();
		MyModel.Stop ();
	}

	void ResetSpikeCube()
	{
		MyModel.Rewind ();
		MyModel.Play ("BildUpStachel");
		MyModel.Sample ();
		MyModel.Stop ();
	}

	void ResetStachelCube()
	{
		MyModel.Rewind ();
		MyModel.Play ("SpawnStachel");
		MyModel.Sample ();
		MyModel.Stop ();
	}

	void ResetDebrisCube()
	{
		MyModel.Rewind ();
		MyModel.Play ("Debris");
		MyModel.Sample ();
		MyModel.Stop ();
		// Debris must not replay by itself when re-enabled, unlike the press cube below.
		MyModel.playAutomatically = false;
	}

	void ResetPressCube()
	{
		MyModel.Rewind ();
		MyModel.Play ("SpawnLaserCube");
		MyModel.Sample ();
		MyModel.Stop ();
		MyModel.playAutomatically = true;
	}



	void OnDisable()
	{
		if (!resetStart)
			ResetAnis ();
	}

	public Vector3 SavedPos;

	/// <summary>
	/// Cycles the index through 0 to 3, so EffectSounds needs at least four clips; at index 3 it
	/// plays clip 3, moves to 4 and wraps to 0.
	/// </summary>
	public void EffectSound()
	{
		MyAudioSource.PlayOneShot (EffectSounds [EffectSoundNumber]);

		EffectSoundNumber++;

		if (EffectSoundNumber == 4)
			EffectSoundNumber = 0;
	}

	public void EndAnim()
	{
		MyModel.CrossFade ("Idle", 1f);
	}

	/// <summary>
	/// Snaps to the first frame of Active, then fades over one second into Idle if that clip
	/// exists.
	/// </summary>
	public void GoBackIdle()
	{
		MyModel.Rewind();
		MyModel.Play("Active");
		MyModel.Sample();
		MyModel.Stop();
		if(MyModel["Idle"] != null)
		   MyModel.CrossFade ("Idle", 1f);
	}
	
	public void ResetRotation()
	{
		// Sets a world rotation of -180 degrees about Y, not a local one.
		MainObject.transform.rotation = Quaternion.Euler (0f,-180f,0f);
	}

	public void EndAnimItemForce()
	{
		MyModel.CrossFade ("Idle1", 1f);
	}

	public void PlayStachelSound()
	{
		MyAudioSource.PlayOneShot (StachelSound);
	}

	public void PlayIdleStachel()
	{
		MyModel.Play (StachelIdleAnim);
	}

	/// <summary>
	/// Shows BasicCube stopped at 1% scale and tipped -90 degrees on X, then hides this object.
	/// </summary>
	public void AbbauFertig()
	{
		BasicCube.GetComponent<Animation> ().playAutomatically = false;

		BasicCube.SetActive (true);
		BasicCube.GetComponent<Animation> ().playAutomatically = false;
		BasicCube.GetComponent<Animation> ().Stop ();

		BasicCube.transform.localScale = Vector3.one * 0.01f;
		BasicCube.transform.localEulerAngles = new Vector3 (-90f, 0f, 0f);

		gameObject.SetActive (false);

	}

	public void DeleteObject()
	{
		ToDeleteObject.SetActive (false);
		// The object is hidden before StaticManager receives it with this pool id.
		StaticManager.TryToDestroy(ToDeleteObject,poolItem.myId);
	}

	public void EndSpawnAnim()
	{
		MyCubeScript.SetNormal ();
	}

	public void ActiveForceEnd()
	{
		MyModel.CrossFade ("Idle2", 1f);
	}

	public void Shoot()
	{
		TrapBoxScript.Shoot ();
	}

	public void DeleteThis()
	{
		StaticManager.TryToDestroy (gameObject,poolItem.myId);
	}

	public void ReplaceWithStachel()
	{
		this.TrapBox.SetActive (true);
		gameObject.SetActive (false);
	}

	public void ReplaceWithTrapBox()
	{
		// The robot is parented under the cube's MainObject so the copied local position and
		// rotation apply, then unparented, which in Unity keeps its world pose.
		GameObject robot = StaticManager.realRobotPool.FastInstantiate(Vector3.zero,Quaternion.identity,MyCubeScript.MainObject);
		robot.transform.parent = MyCubeScript.MainObject;
		robot.transform.localPosition = MainObject.transform.localPosition;
		robot.transform.localRotation = MainObject.transform.localRotation;
		robot.GetComponent<CubeScript>().MainObject = MyCubeScript.MainObject;
		robot.GetComponent<CubeScript>().SavedPos = MainObject.transform.localPosition;
		robot.GetComponent<CubeScript>().SavedRot = MainObject.transform.localEulerAngles;

		robot.transform.parent = null;

		StaticManager.TryToDestroy(MainObject,poolItem.myId);
	}

	public void ReplaceWithRealCube()
	{
		// When false, nothing is spawned and MainObject stays.
		if (CanReplaceWithRealCube) {
			GameObject fakeCube = StaticManager.fakeCubePool.FastInstantiate(MainObject.transform.position,Quaternion.identity,null);
			fakeCube.transform.parent = MyCubeScript.MainObject;
			fakeCube.transform.localPosition = MyCubeScript.SavedPos;
			// Takes the world rotation of the global test cube rather than this object's own
			// rotation.
			fakeCube.transform.rotation = StaticManager.globalTestCube.rotation;
			fakeCube.GetComponent<CubeScript> ().ShowInstant();

			StaticManager.TryToDestroy (MainObject, poolItem.myId);
		}
	}
}
