/*
 * Handles a pooled projectile's lifetime and its trigger hits. Unless it is marked isZerberster,
 * each spawn starts a five-second timer that returns it to the pool, though rockets are left to
 * their Rocket script. OnTriggerEnter checks the other collider's tag in a fixed order, and most
 * matches end in SelfDestruct. SelfDestruct plays sound and particles, spawns a fire hit for
 * FireBullet and hands the object back through StaticManager.TryToDestroy. Hits on Boden cubes
 * spawn broken-cube and gap-trigger pool objects and remove the cube, with the flags choosing
 * which branch runs.
 */
using System.Collections;
using UnityEngine;

public class BulletScript : MonoBehaviour, IFastPoolItem
{
    /// <summary>
    /// Pool entry whose myId is passed to StaticManager.TryToDestroy on every despawn path, so it
    /// has to be assigned before any of them run.
    /// </summary>
    public PoolDing poolItem;	

    public bulletType type;
	public GameObject BrokenCube;
	public Transform Parent;	
	public PlayerRun PlayerScript;	
	public GameObject GapTrigger;
	public bool MakeGapTrigger;	
	public AudioClip HitSound;	
	public ParticleSystem OnHitEffect;	
	public DestroyAfterTime DestroyScript;
    public bool LetItemInBrokenCube;
	public bool VerschonPlayer;
	public bool isBullet;		
    private Collider mCollider;
	public bool CanKillBoden;
	public bool isRocket;
	public Rocket RocketScript;
	public bool Zerberst;
	public bool ZerberstItems;
	public bool ZerberstOnFail;
    public bool isZerberster;
	public bool DestroyOnHit;
	public bool isParasite;
	public bool isRuecken;
	public bool GivePoints;	
	private CubeScript BlockScript;	
	public bool VerschonCopter;	

    /// <summary>
    /// Called by the pool on reuse. It restarts the five-second timer, because Awake runs only once
    /// per instance.
    /// </summary>
    public void OnFastInstantiate()
    {
        if (!isZerberster)
            StartCoroutine("Destroy");
    }

    /// <summary>
    /// Turns back on the collider that a Boden hit switches off on a rocket, so a reused rocket can
    /// collide again. mCollider is already set because Awake runs before the first OnEnable.
    /// </summary>
    private void OnEnable()
    {
        if(isRocket)
        {
            mCollider.enabled = true;
        }
    }

    public void OnFastDestroy()
    {
    }

    void Awake()
    {
        mCollider = GetComponent<Collider>();
        if (!isZerberster)
            StartCoroutine("Destroy");
    }

    /// <summary>
    /// Lifetime limit: after 5 seconds a non-rocket projectile goes back to the pool even if it
    /// never hit anything. Rockets are not removed here.
    /// </summary>
    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(5f);
        StopCoroutine("Destroy");
        if (!isRocket)
        {
            StaticManager.TryToDestroy(gameObject, poolItem.myId);
        }       
    }

    /// <summary>
    /// Shared ending for a hit. The sound plays at the current position, and the hit particle is
    /// detached and moved there so it keeps playing after this object is pooled. The object is
    /// handed back to the pool last.
    /// </summary>
    public void SelfDestruct()
    {     	
		if (HitSound != null)
        {
            AudioSource.PlayClipAtPoint(HitSound, transform.position);
        }

        if (OnHitEffect != null)
        {
            OnHitEffect.transform.parent = null;
            OnHitEffect.transform.position = transform.position;
            OnHitEffect.Play();
        }

        // Only FireBullet adds a spawn, a fire hit from the workerFireHit pool at the projectile's
        // position.
        switch (type)
        {
            case bulletType.None:                
                break;
            case bulletType.FireBullet:
                StaticManager.workerFireHit.FastInstantiate(this.transform.position, Quaternion.identity, null);
                break;
        }

		if (DestroyScript != null)
        {
            DestroyScript.DestroyVoid();
        }

        StaticManager.TryToDestroy(gameObject, poolItem.myId);
	}

    /// <summary>
    /// Checks run in this order, and a case that returns stops the later ones. The Item,
    /// PlayerZerberst and Kugel cases do not call SelfDestruct, so the projectile survives those
    /// hits and the method continues.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {        
		if (other.CompareTag("DestroyHelper") && isZerberster)
        {
            DestroyHelper d = other.GetComponent<DestroyHelper>();
            // A DestroyHelper whose DieElse returns false spares the Zerberster. A collider
            // without the component still destroys it.
            if (d != null && !d.DieElse())
                return;

			SelfDestruct();
            return;
        }

        // With GivePoints, a Qualle hit adds 25 points, calls Zerberst on its Parasite and removes
        // the projectile.
        if (GivePoints && other.CompareTag("Qualle"))
        {
            StaticManager.globalPlayerScript.AddPlus25();
            other.GetComponent<Parasite>().Zerberst();          

            SelfDestruct();
            return;            
        }

        // Starting DestroyAfterHits kills the copter at once, whatever Lifes it has left, unless
        // VerschonCopter is set.
        if (!VerschonCopter && other.CompareTag("Copter"))
        {
            Copter c = other.GetComponent<Copter>();
            c.StartCoroutine("DestroyAfterHits");

            SelfDestruct();
            return;
        }

        if (other.CompareTag("FlashTrap"))
        {
            other.GetComponent<FlashTrap>().Zerberst();

                SelfDestruct();            
            return;
        }

        if (ZerberstItems && other.CompareTag("Item"))
        {
            other.GetComponent<ItemPopUp>().Fail(true);
        }

        // RocketScript has to be assigned on any projectile with isBullet, because its Die
        // coroutine is started here. Points come only when the ZerberstLaser hit has GivePoints.
        if (isBullet && other.CompareTag("PlayerZerberst"))
        {
            ZerberstLaser z = other.GetComponent<ZerberstLaser>();
            if (z != null && z.GivePoints)
            {
                StaticManager.globalPlayerScript.AddPlus25();
            }

            RocketScript.StartCoroutine("Die");
        }

        if (isZerberster)
        {
            if (other.CompareTag("Kugel"))
            {
                // Points go to the assigned PlayerScript, or to StaticManager.globalPlayerScript
                // when none is set.
                if (GivePoints)
                {
                    if (PlayerScript != null)
                    {
                        PlayerScript.AddPlus5();
                    }
                    else
                    {
                        StaticManager.globalPlayerScript.AddPlus5();
                    }
                }

                other.GetComponent<IndianaJonesKugelScript>().Zerberst = true;
            }

            // Zerbersters flagged isRuecken pass through RocketCube triggers without breaking
            // them.
            if (!isRuecken)
            {
                if (other.CompareTag("RocketCube"))
                {
                    other.GetComponent<RocketCubeTrigger>().ZerberstRocketCube();
                    print(this.gameObject.name);
                    SelfDestruct();
                    return;
                }
            }
        }

        if (other.CompareTag("Boden"))
        {
            BlockScript = other.GetComponent<CubeScript>();
            PoolObj po = other.GetComponent<PoolObj>();

            // The hit is ignored unless the collider has both a CubeScript and a PoolObj and the
            // cube is visible. Returning here also skips the Player check below.
            if (BlockScript == null || po == null)
                return;

            if (BlockScript != null && !BlockScript.isVisible)
            {
                return;
            }

            // Spike boxes hit by a point-giving projectile add 25 points and a flash, then the
            // layer checks below still run.
            if (BlockScript != null && GivePoints && BlockScript.isSpikeBox)
            {
                PlayerRun player = StaticManager.globalPlayerScript;                

                player.AddPlus25();
                player.AufFlashen();
                BlockScript.Zerberst();
            }

            // Layer 18 cubes break only for CanKillBoden. The cube is replaced by a broken cube
            // and a gap trigger, flagged zerbersted and removed. A rocket dies at once with its
            // collider off until OnEnable restores it.
            if (CanKillBoden && other.gameObject.layer == 18)
            {
                BlockScript.CheckForGravity();
                
                GameObject b = StaticManager.brokenCubePool.FastInstantiate(other.transform.position, Quaternion.identity, null);
                
                if (LetItemInBrokenCube)
                {
                    print("--------------------------------------------------------------------------------------------------------------------");
                    // Deactivates the broken cube's child at index 8 when LetItemInBrokenCube is
                    // set.
                    b.transform.GetChild(8).gameObject.SetActive(false);
                }

                b.transform.position = other.transform.position;

				StaticManager.gapTriggerPool.FastInstantiate(other.transform.position, Quaternion.identity, null);
				
                BlockScript.zerbersted = true;
                BlockScript.DestroyMe();
                BlockScript.DeleteInstant();

                if (isRocket)
                {
                    RocketScript.DieNow();
                    mCollider.enabled = false;
                }

                return;
            }

            // Layer 8 cubes keep their rotation in the broken copy. The effects repeat
            // SelfDestruct's, but the projectile is pooled only when DestroyOnHit is set.
            if (other.gameObject.layer == 8)
            {
                BlockScript.CheckForGravity();                
                
                GameObject b = StaticManager.brokenCubePool.FastInstantiate(other.transform.position, other.transform.rotation, null);
                BrokenCube brokenCube = b.GetComponent<BrokenCube>();
                    
                
                if (LetItemInBrokenCube)
                {
                    brokenCube.HideItemDestroy();
                }				                
                
                
                // A top cube's broken copy hides its item pop-up.
                if (BlockScript != null && BlockScript.isTopCube)
                {
                    brokenCube.HideItemPopUp();
                }
                
                if (isRocket)
                {
                    RocketScript.StartCoroutine("Die");
                    
                    GetComponent<Collider>().enabled = false;
                }

                // Non-Zerberster projectiles place the broken cube under Parent at the cube's
                // local position. Zerbersters use the cube's world position.
                if (!isZerberster)
                {
                    b.transform.parent = Parent;
                    b.transform.localPosition = other.transform.localPosition;
                }
                else
                {
                    b.transform.position = other.transform.position;
                }


                if (HitSound != null)
                {
                    AudioSource.PlayClipAtPoint(HitSound, transform.position);
                }

                if (OnHitEffect != null)
                {
                    // The effect is detached but not moved here, so it plays where it currently
                    // is.
                    OnHitEffect.transform.parent = null;
                    OnHitEffect.Play();
                }

                switch (type)
                {
                    case bulletType.None:                        
                        break;
                    case bulletType.FireBullet:
                        StaticManager.workerFireHit.FastInstantiate(this.transform.position, Quaternion.identity, null);
                        break;
                }

                if (DestroyScript != null)
                {
                    DestroyScript.DestroyVoid();
                }

                if (DestroyOnHit)
                {                    
                    StaticManager.TryToDestroy(gameObject, poolItem.myId);
                }
            }

            // Reached after the layer 8 branch and for any other layer. Layer 18 without
            // CanKillBoden leaves the cube alone. Any other cube is removed, or Zerberst is called
            // if it is a spike box.
            if (other.gameObject.layer == 18 && !CanKillBoden)
            {
                return;
            }

            if (!BlockScript.isSpikeBox)
            {
                BlockScript.DestroyMe();
                BlockScript.DeleteInstant();
            }
            else
            {
                BlockScript.Zerberst();
            }
        }

        // Kills the player on contact unless VerschonPlayer is set. Only non-Zerberster,
        // non-rocket projectiles are pooled afterwards; the others stay active.
        if (!VerschonPlayer)
        {
            if (other.CompareTag("Player"))
            {
                other.GetComponent<PlayerRun>().Verreckt();

                if (!isZerberster && !isRocket)
                {
                    StaticManager.TryToDestroy(gameObject, poolItem.myId);
                }
            }
        }
    }

    /// <summary>
    /// Selects the extra spawn used by SelfDestruct and the layer 8 hit, where only FireBullet
    /// spawns anything.
    /// </summary>
    public enum bulletType
    {
        None,
        FireBullet
    }
}
