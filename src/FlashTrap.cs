/*
 * A pooled trap that runs through a fixed order of calls. The pool calls OnFastInstantiate, which
 * hides the model and poses the animations at their first frame. Spawn then shows the trap, and
 * StartIdle starts the sound, particles and field triggers, which speed up after one second.
 * Zerberst knocks the trap away as a physics body and starts Hide, and Hide plays Die before
 * handing the object back to flashTrapPool, whose OnFastDestroy resets it. The died flag blocks
 * Spawn, StartIdle and a repeated Hide while the trap is dying.
 */
using UnityEngine;
using System.Collections;

public class FlashTrap : MonoBehaviour , IFastPoolItem {
    
    public Animation MyAnimation;
    public ParticleSystem FlashFieldParticleEffect;
    public ParticleSystem FlashTrapParticle;
    public Animation ItemShadow;
    public GameObject ItemObject;

    public Animation Trigger1;
    public Animation Trigger2;

    public FlashFieldTrigger FlashFieldTriggerScript1;
    public FlashFieldTrigger FlashFieldTriggerScript2;
    public GameObject Flashes;

    public AudioClip ActiveSound;
    public AudioClip DieSound;
    public AudioSource LoopSource;
    public ParticleSystem MobHit;
    public ZerberstLaser ZerberstLaser1;
    public ZerberstLaser ZerberstLaser2;
    public PlayerRun PlayerScript;
    public RotateEwig RotateScript;

    public Rigidbody MyRig;
    public Collider MyCollider;
    /// <summary>
    /// Set by Hide and cleared only in OnFastDestroy. While it is true, Spawn and StartIdle do
    /// nothing and Hide does not run a second time.
    /// </summary>
    bool died;

    float triggerSpeed = 1f;
    /// <summary>
    /// Plays the trigger clips 10000 times as fast as triggerSpeed once DeployDelay switches them
    /// over.
    /// </summary>
    float triggerSpeedDeployed = 10000f;

    public GameObject flashTrapModel;
    public bool PlayParticleEffect = true;
    public bool Spawned;

    /// <summary>
    /// Sideways push used in Zerberst, which picks its sign at random.
    /// </summary>
    int sideforce = 255;

    void Start()
    {
        PlayerScript = StaticManager.globalPlayerScript;   
        ResetAniSpeeds();
    }

    void ResetAniSpeeds()
    {
        Trigger1["FlashFieldTrigger1"].speed = triggerSpeed;
        Trigger2["FlashFieldTrigger2"].speed = triggerSpeed;
    }

    void SetAniDeploySpeeds()
    {
        Trigger1.Stop();
        Trigger2.Stop();
        Trigger1["FlashFieldTrigger1"].speed = triggerSpeedDeployed;
        Trigger2["FlashFieldTrigger2"].speed = triggerSpeedDeployed;
        Trigger1.Play("FlashFieldTrigger1");
        Trigger2.Play("FlashFieldTrigger2");
    }

    public void OnFastInstantiate()
    {      
        // Cancels a DeployDelay or Hide left over from the object's last use, so neither can fire
        // on the reused trap.
        StopAllCoroutines();
        ResetAniSpeeds();
        flashTrapModel.SetActive(false);
        StaticManager.globalPlayerScript.PlayCaution();   
        
        // Rewind, Play, Sample and Stop pose each animation at its first frame without leaving it
        // playing.
        Trigger1.Rewind();
        Trigger1.Play("FlashFieldTrigger1");
        Trigger1.Sample();
        Trigger1.Stop();
        Trigger2.Rewind();
        Trigger2.Play("FlashFieldTrigger2");
        Trigger2.Sample();
        Trigger2.Stop();

        ItemShadow.Rewind();
        ItemShadow.Play("Spawn");
        ItemShadow.Sample();
        ItemShadow.Stop();
        // The item starts invisible at zero scale.
        ItemObject.transform.localScale = Vector3.zero;

    }  

    public void OnFastDestroy()
    { 
        // Parks the pooled object unparented at the origin and turns off the physics that Zerberst
        // switched on.
        transform.parent = null;
        transform.position = Vector3.zero; 
        MyRig.isKinematic = true;
        MyRig.useGravity = false;
        died = false;
        LoopSource.Stop();
        ZerberstLaser1.enabled = true;
        ZerberstLaser2.enabled = true;

        if (Flashes != null)
        {
            Flashes.SetActive(true);
        }
        FlashTrapParticle.Play();

        ItemObject.SetActive(true);
        Spawned = false;
        PlayParticleEffect = true;

        Trigger1.Stop();
        Trigger2.Stop();
        Trigger1.Rewind();
        Trigger2.Rewind();

        if (FlashFieldParticleEffect != null)
        {
            FlashFieldParticleEffect.Stop();
        }
        FlashTrapParticle.Stop();

        // Cleared here and set again in Spawn.
        FlashFieldParticleEffect.playOnAwake = false;
        FlashFieldTriggerScript1.CanShow = false;
        FlashFieldTriggerScript2.CanShow = false;
        MyAnimation.Rewind();
    }

    /// <summary>
    /// Spawned must be true for Zerberst to react, so a trap that was never spawned ignores hits.
    /// </summary>
    public void Spawn()
    {
        if (!died)
        {
            LoopSource.PlayOneShot(ActiveSound);
            flashTrapModel.SetActive(true);
            MyAnimation.Rewind();
            FlashFieldParticleEffect.playOnAwake = true;
            MyAnimation.Play("Spawn");
            ItemShadow.Play("Spawn");
            Spawned = true;
        }
    }

    /// <summary>
    /// Arms the field: both FlashFieldTrigger scripts may now call ShowField, and the trigger
    /// animations start at triggerSpeed.
    /// </summary>
    public void StartIdle()
    {
        if (!died)
        {
            LoopSource.Play();
            MyAnimation.Play("Idle");
            if (FlashFieldParticleEffect != null)
            {
                FlashFieldParticleEffect.Play();
            }
            FlashTrapParticle.Play();
            FlashFieldTriggerScript1.CanShow = true;
            FlashFieldTriggerScript2.CanShow = true;

            Trigger1.Play("FlashFieldTrigger1");
            Trigger2.Play("FlashFieldTrigger2");

            // After one second, DeployDelay switches both trigger animations to
            // triggerSpeedDeployed.
            StartCoroutine("DeployDelay");
        }
    }
    IEnumerator DeployDelay()
    {
        yield return new WaitForSeconds(1);
        SetAniDeploySpeeds();
    }

    public void Zerberst()
    {
        // Reacts once per spawn: Spawned is cleared first, so a second call before the next Spawn
        // does nothing.
        if (Spawned)
        {
            Spawned = false;
            PlayerScript.AufFlashen();
            PlayerScript.AddPlus25();

            if (this.PlayParticleEffect)
            {
                MobHit.Play();
            }
            // Hide runs alongside the physics set up below and returns the object to the pool once
            // the Die clip has played.
            StartCoroutine("Hide");
            MyRig.freezeRotation = false;
            MyRig.constraints = RigidbodyConstraints.None;

            transform.parent = null;
            MyRig.isKinematic = false;
            MyRig.useGravity = true;
            MyRig.drag = 1;
            MyRig.angularDrag = 1;
            MyRig.mass = 2;

            // A value below 0 from Random.Range(-1f, 1f) gives about an even chance. The trap
            // either turns 80 degrees and is pushed right by 255, or turns -80 degrees and is
            // pushed left.
            if (Random.Range(-1f, 1f) < 0)
            {
                transform.Rotate(Vector3.up * 80);
                MyRig.AddForce(Vector3.right * sideforce);
            }
            else
            {
                transform.Rotate(Vector3.up * -80);
                MyRig.AddForce(Vector3.right * -sideforce);
            }

            // With mass 2, each impulse of 25 changes velocity by 12.5 units per second, upward
            // and forward, before drag 1 slows it.
            MyRig.AddForce(Vector3.up * 25, ForceMode.Impulse);
            MyRig.AddForce(Vector3.forward * 25, ForceMode.Impulse);
        }
    }
    /// <summary>
    /// A Player-tagged collider entering the trap calls Verreckt on its PlayerRun; this check tests
    /// neither Spawned nor died.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerRun>().Verreckt();
        }
    }
    /// <summary>
    /// Does nothing unless run through StartCoroutine, as Zerberst does by name.
    /// </summary>
    public IEnumerator Hide()
    {
        if (!died)
        {
            died = true;
            LoopSource.Stop();
            LoopSource.PlayOneShot(DieSound);

            ZerberstLaser1.enabled = false;
            ZerberstLaser2.enabled = false;

            if (Flashes != null)
            {
                Flashes.SetActive(false);
            }

            FlashTrapParticle.Stop();
            ItemObject.SetActive(false);

            MyAnimation.Play("Die");
            // Waits for the Die clip's length in seconds, then hands the object back to
            // flashTrapPool.
            yield return new WaitForSeconds(MyAnimation["Die"].length);
            StaticManager.flashTrapPool.FastDestroy(gameObject);
        }
    }
}
