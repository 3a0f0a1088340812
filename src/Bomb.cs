/*
 * A pooled bomb that the pool resets through OnFastInstantiate and OnFastDestroy. StartSequence
 * then shows it with a spawn animation followed by an idle loop. Zerberst knocks it away as a
 * loose physics body and awards points. Exlpode damages every tagged object inside the radius and
 * replaces floor cubes with broken cubes. The flags started and dead guard against repeated calls
 * within one pooled life.
 */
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

	/// <summary>
	/// Applied once with ForceMode.Force, so it acts for a single physics step rather than as an
	/// impulse.
	/// </summary>
	private int sideforce = 255;

	/// <summary>
	/// Radius of the OverlapSphere that Exlpode uses to find what it hits.
	/// </summary>
	private float radius = 1f;

	private bool DoDamage;

	private void Start()
	{
		PlayerScript = StaticManager.globalPlayerScript;
		// Each bomb idles at a random speed between 0.45 and 2.
		MyAnimation["Idle"].speed = Random.Range(0.45f, 2f);
	}

	public void OnFastInstantiate()
	{
		ResetAnim();
		// Cancels any reset coroutine still pending from the previous life, so it cannot set dead
		// on the reused bomb.
		StopAllCoroutines();
		Model.SetActive(false);
		started = false;
		Shadow.SetActive(false);
		dead = false;
		MyAnimation["Idle"].speed = Random.Range(0.45f, 2f);
		DoDamage = false;
		StaticManager.globalPlayerScript.PlayCaution();
	}

	public void OnFastDestroy()
	{
		transform.parent = null;
		transform.position = Vector3.zero;
		MyRig.isKinematic = true;
		MyRig.useGravity = false;
		MyParticles[0].Stop();
		MyParticles[1].Stop();
		DoDamage = false;
		ResetAnim();
	}

	/// <summary>
	/// Rewinding, sampling and then stopping leaves the model posed at the first frame of Spawn
	/// without playing it.
	/// </summary>
	private void ResetAnim()
	{
		MyAnimation.Rewind();
		MyAnimation.Play("Spawn");
		MyAnimation.Sample();
		MyAnimation.Stop();
	}

	/// <summary>
	/// The started flag makes repeat calls do nothing until OnFastInstantiate clears it. Particles
	/// and Idle begin only after the full Spawn clip length.
	/// </summary>
	public IEnumerator StartSequence()
	{
		if (!started)
		{
			started = true;
			Model.SetActive(true);
			MyAnimation.Play("Spawn");
			Shadow.SetActive(true);
			yield return new WaitForSeconds(MyAnimation["Spawn"].length);
			MyParticles[0].Play();
			MyParticles[1].Play();
			MyAnimation.Play("Idle");
		}
	}

	public void Zerberst()
	{
		// The dead guard makes sure the +25 score and the launch happen only once.
		if (!dead)
		{
			dead = true;
			PlayerScript.AddPlus25();
			HitEffect.Play();
			Shadow.SetActive(false);
			transform.parent = null;
			PlayerScript.AufFlashen();
			MyRig.isKinematic = false;
			MyRig.useGravity = true;
			MyAnimation["Rotate"].layer = 2;
			MyAnimation.Play("Rotate");
			MyRig.drag = 1f;
			MyRig.angularDrag = 1f;
			MyRig.mass = 2f;
			// This picks either side with roughly even odds, tilting 45 degrees and pushing
			// sideways to match.
			if (Random.Range(-1f, 1f) < 0f)
			{
				transform.Rotate(Vector3.up * 45f);
				MyRig.AddForce(Vector3.right * sideforce, ForceMode.Force);
			}
			else
			{
				transform.Rotate(Vector3.up * -45f);
				MyRig.AddForce(Vector3.right * -sideforce, ForceMode.Force);
			}
			MyRig.AddForce(Vector3.up * 25f, ForceMode.Impulse);
			MyRig.AddForce(Vector3.forward * 25f, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Runs 0.2 seconds after an explosion to clear DoDamage and mark the bomb dead.
	/// </summary>
	private IEnumerator reset()
	{
		yield return new WaitForSeconds(0.2f);
		DoDamage = false;
		dead = true;
	}

	public void Exlpode()
	{
		DoDamage = true;
		Collider[] hits = Physics.OverlapSphere(transform.position, radius);
		for (int i = 0; i < hits.Length; i++)
		{
			GameObject hit = hits[i].gameObject;
			if (hit.CompareTag("Player"))
			{
				PlayerScript.Verreckt();
			}
			if (hit.CompareTag("Item"))
			{
				hit.GetComponent<ItemPopUp>().Fail(false);
			}
			if (hit.CompareTag("DestroyHelper"))
			{
				hit.GetComponent<DestroyHelper>().DieItem();
			}
			// Floor cubes not on layer 8 leave a gap trigger under the cube's parent. Every floor
			// hit spawns a broken cube, pools the bomb and deletes the cube.
			if (hit.CompareTag("Boden"))
			{
				if (hit.layer != 8)
				{
					GameObject gapTrigger = StaticManager.gapTriggerPool.FastInstantiate(hit.transform.position, Quaternion.identity, hit.transform.parent);
					gapTrigger.transform.position = hit.transform.position;
					gapTrigger.transform.parent = hit.transform.parent;
				}
				StaticManager.brokenCubePool.FastInstantiate(hit.transform.position, Quaternion.identity, null);
				StaticManager.bombPool.FastDestroy(gameObject);
				CubeScript cube = hit.GetComponent<CubeScript>();
				if (cube != null)
				{
					cube.DeleteInstant();
				}
			}
		}
		Shadow.SetActive(false);
		Explosion.Play();
		PlayerScript.AufFlashenUndShake(true);
		MyParticles[0].Stop();
		MyParticles[1].Stop();
		Model.SetActive(false);
		// StartCoroutine needs an active object.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(reset());
		}
	}
}
