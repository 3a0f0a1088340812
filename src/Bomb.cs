using System.Collections;
using UnityEngine;

public class Bomb : MonoBehaviour, IFastPoolItem
{
	public ParticleSystem Explosion;

	public Animation MyAnimation;

	public PlayerRun PlayerScript;

	public GameObject BrokenCube;

	public GameObject GapTrigger;

	public Rigidbody MyRig;

	public Transform Root;

	public ParticleSystem HitEffect;

	public GameObject Shadow;

	public ParticleSystem[] MyParticles;

	public GameObject Model;

	public bool dead;

	private bool started;

	private int sideforce = 255;

	private float radius = 1f;

	private bool DoDemage;

	private void Start()
	{
		PlayerScript = StaticManager.globalPlayerScript;
		MyAnimation["Idle"].speed = Random.Range(0.45f, 2f);
	}

	public void OnFastInstantiate()
	{
		// Samples the first frame of Spawn and stops, so a reused bomb starts in its spawn pose
		// rather than where the last run left it.
		ResetAnim();
		// Cancels a pending reset from the previous use so it cannot set dead on the fresh bomb.
		StopAllCoroutines();
		Model.SetActive(false);
		started = false;
		Shadow.SetActive(false);
		dead = false;
		MyAnimation["Idle"].speed = Random.Range(0.45f, 2f);
		DoDemage = false;
		StaticManager.globalPlayerScript.PlayCaution();
	}

	public void OnFastDestroy()
	{
		base.transform.parent = null;
		base.transform.position = Vector3.zero;
		MyRig.isKinematic = true;
		MyRig.useGravity = false;
		MyParticles[0].Stop();
		MyParticles[1].Stop();
		DoDemage = false;
		ResetAnim();
	}

	private void ResetAnim()
	{
		MyAnimation.Rewind();
		MyAnimation.Play("Spawn");
		MyAnimation.Sample();
		MyAnimation.Stop();
	}

	public IEnumerator StartSequence()
	{
		if (!started)
		{
			started = true;
			Model.SetActive(true);
			MyAnimation.Play("Spawn");
			Shadow.SetActive(true);
			// Particles and Idle start only once Spawn has finished; started blocks a second run
			// of the sequence.
			yield return new WaitForSeconds(MyAnimation["Spawn"].length);
			MyParticles[0].Play();
			MyParticles[1].Play();
			MyAnimation.Play("Idle");
		}
	}

	public void Zerberst()
	{
		// Guards against scoring twice when several shots hit before the trigger is disabled.
		if (!dead)
		{
			dead = true;
			PlayerScript.AddPlus25();
			HitEffect.Play();
			Shadow.SetActive(false);
			base.transform.parent = null;
			PlayerScript.AufFlashen();
			MyRig.isKinematic = false;
			MyRig.useGravity = true;
			MyAnimation["Rotate"].layer = 2;
			MyAnimation.Play("Rotate");
			MyRig.drag = 1f;
			MyRig.angularDrag = 1f;
			MyRig.mass = 2f;
			// Picks a side at random; negative turns 45 degrees and pushes right, otherwise turns
			// the other way and pushes left.
			float num = Random.Range(-1f, 1f);
			if (num < 0f)
			{
				base.transform.Rotate(Vector3.up * 45f);
				MyRig.AddForce(Vector3.right * sideforce, ForceMode.Force);
			}
			else
			{
				base.transform.Rotate(Vector3.up * -45f);
				MyRig.AddForce(Vector3.right * -sideforce, ForceMode.Force);
			}
			MyRig.AddForce(Vector3.up * 25f, ForceMode.Impulse);
			MyRig.AddForce(Vector3.forward * 25f, ForceMode.Impulse);
		}
	}

	private IEnumerator reset()
	{
		yield return new WaitForSeconds(0.2f);
		DoDemage = false;
		dead = true;
	}

	public void Exlpode()
	{
		DoDemage = true;
		Collider[] array = Physics.OverlapSphere(base.transform.position, radius);
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i].gameObject;
			if (gameObject.CompareTag("Player"))
			{
				PlayerScript.Verreckt();
			}
			if (gameObject.CompareTag("Item"))
			{
				gameObject.GetComponent<ItemPopUp>().Fail(false);
			}
			if (gameObject.CompareTag("DestroyHelper"))
			{
				gameObject.GetComponent<DestroyHelper>().DieItem();
			}
			if (gameObject.CompareTag("Boden"))
			{
				// Tiles on layer 8 get no gap trigger, only the broken cube.
				if (gameObject.gameObject.layer != 8)
				{
					GameObject gameObject2 = StaticManager.gapTriggerPool.FastInstantiate(gameObject.transform.position, Quaternion.identity, gameObject.transform.parent);
					gameObject2.transform.position = gameObject.transform.position;
					gameObject2.transform.parent = gameObject.transform.parent;
				}
				GameObject go = StaticManager.brokenCubePool.FastInstantiate(gameObject.transform.position, Quaternion.identity, null);
				// Returns this bomb to its pool on each floor hit, before the loop finishes with
				// the remaining colliders.
				StaticManager.bombPool.FastDestroy(base.gameObject);
				CubeScript component = gameObject.GetComponent<CubeScript>();
				if (component != null)
				{
					component.DeleteInstant();
				}
			}
		}
		Shadow.SetActive(false);
		Explosion.Play();
		PlayerScript.AufFlashenUndShake(true);
		MyParticles[0].Stop();
		MyParticles[1].Stop();
		Model.SetActive(false);
		// StartCoroutine needs an active object, and FastDestroy above may already have
		// deactivated it.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(reset());
		}
	}
}
