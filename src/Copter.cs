/*
 * Drives a pooled flying enemy that chases a target transform and can take several player hits.
 * Each frame it slerps toward the target's x and z at a height of 4.2, speeds up once it is within
 * one unit, and dies when it falls more than one unit behind on z. Player collisions run
 * CollisionWithPlayer, which spends a life and switches the smoke effects. DestroyAfterHits,
 * guarded by the dead flag, awards points, plays the death and returns the copter to copterPool.
 */
using System.Collections;
using UnityEngine;

public class Copter : MonoBehaviour, IFastPoolItem
{
    public Transform Target;
    public Transform Me;
    public float DistanceFromPlayer;
    public Animation MyAnimations;
    public GameObject ParticleEffect;
    public Collider MyCollider;
    public AudioSource Source;

    public PlayerRun PlayerScript;
    public ParticleSystem MobHitEffect;
    public TweenVolume VolumeTween;
    public AudioClip DieSound;
    public ParticleSystem[] Smokes;    

    public GameObject FailCollider;
    public int Lifes = 4;
    public bool PlayHitParticleEffectOnDie = true;
    public bool Fixed = false;

    private Vector3 newpos = Vector3.zero;

    public float force = 0.5f;
    private bool dead = false;

    void Start()
    {
        
    }

    /// <summary>
    /// Resets everything the last life changed, because pooled copters are reused and not rebuilt.
    /// </summary>
    public void OnFastInstantiate()
    {
        dead = false;
        Lifes = 4;
        force = 0.5f;
        DistanceFromPlayer = 0;
        Fixed = false;
        newpos = Vector3.zero;

        MyAnimations.Rewind();
        MyAnimations.Play("Idle");

        FailCollider.SetActive(true);
        MyCollider.enabled = true;
        ParticleEffect.SetActive(true);
        Source.enabled = true;
        Source.volume = 1;
        Source.Play();
    }

    public void OnFastDestroy()
    {
    }

    /// <summary>
    /// Plays only the smoke at index nummer and stops the rest. nummer has to be within Smokes.
    /// </summary>
    public void Switch(int nummer)
    {
        for (int i = 0; i < Smokes.Length; i++)
        {
            if (i != nummer)
            {
                Smokes[i].Stop();
            }
        }

        Smokes[nummer].Play();
    }

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.CompareTag ("Player") && !dead) {

            // Restarting the coroutine cancels a pending wait from an earlier hit, so that older
            // hit cannot crossfade to Idle during this one.
            StopCoroutine("CollisionWithPlayer");

            MyAnimations.Play("Idle");

            StartCoroutine("CollisionWithPlayer");

            if (PlayerScript.isFlying)
            {
                PlayerScript.FlyEnd();
            }
		}
	}

    public IEnumerator CollisionWithPlayer()
    {
        Lifes--;        

        MobHitEffect.Play();

        PlayerScript.AufFlashen();
        

        // With the default 4 Lifes, hits leave 3, 2 and 1 and select smokes 2, 1 and 0. The fourth
        // hit reaches 0 and starts the death.
        if (Lifes == 0)
        {
            StartCoroutine(DestroyAfterHits());
            yield return null;
        }
        else
        {
            Switch(Lifes - 1);

            //Play Hit             
            MyAnimations.Play("Hit");

            yield return new WaitForSeconds(MyAnimations["Hit"].length);
            MyAnimations.CrossFade("Idle");
        }
    }

    public IEnumerator DestroyAfterHits() {
        // The dead flag limits this to one run per spawn, so calls from bullets, DeadNow or hits
        // award the 25 points only once.
        if (!dead)
        {
            dead = true;
            PlayerScript.AddPlus25();

            if (PlayHitParticleEffectOnDie)
            {
                MobHitEffect.Play();
            }

            MyAnimations.Play("Die");
            Smokes[0].Stop();

            FailCollider.SetActive(false);
            MyCollider.enabled = false;            
            ParticleEffect.SetActive(false);          

            VolumeTween.duration = 1;
            VolumeTween.ResetToBeginning();                        
            VolumeTween.PlayReverse();

            StaticManager.globalEffectAudioSource.PlayOneShot(DieSound);
            
            yield return new WaitForSeconds(MyAnimations["Die"].length);
            
            PlayerScript.CopterAlive = false;
            // Runs only after the Die animation's length has passed.
            StaticManager.copterPool.FastDestroy(this.gameObject);
        }
	}

    /// <summary>
    /// Stops any pending hit sequence before dying. Later calls do nothing more because of the dead
    /// flag.
    /// </summary>
    public void DeadNow()
    {
        StopAllCoroutines();
        StartCoroutine(DestroyAfterHits());
    }

    void Update()
    {
        if (!dead)
        {
            if (!Fixed)
            {
                // The step is Time.deltaTime * force of the remaining way. At 60 fps with force
                // 0.5 that is about 0.008 per frame.
                Me.position = Vector3.Slerp(Me.position, new Vector3(Target.position.x, 4.2f, Target.position.z), Time.deltaTime * force);
                DistanceFromPlayer = Vector3.Distance(Me.position, new Vector3(Target.position.x, 4.2f, Target.position.z));                
            }
            else {
                newpos = new Vector3(Target.position.x, 4.2f, Target.position.z);
                Me.position = Vector3.Slerp(Me.position, newpos, Time.deltaTime * force);
                DistanceFromPlayer = Vector3.Distance(Me.position, newpos);                
            }

            // Within one unit, force grows by 10 per second while it is at most 10. From 0.5 it
            // passes 10 after about 0.95 s, and Fixed stays on.
            if (DistanceFromPlayer <= 1 && force <= 10) 
            {
                force += Time.deltaTime * 10;
                Fixed = true;
            }

            // Falling one unit behind the target on z kills the copter through DeadNow.
            if (Me.position.z <= Target.position.z - 1) {
                DeadNow();
            }
        }
    }
}
