/*
 * Handles what a destructive object (laser, rocket, rolling ball, spike or cube) does when it
 * touches other colliders, with its behaviour chosen by inspector flags. Collisions and trigger
 * entries run through a chain of tag checks. Players and items are killed or failed unless spared,
 * and ground cubes on layer 8 are replaced by a pooled broken cube and removed. Copters, balls and
 * rocket cubes get their own destruction calls. SelfDestruct ends a rocket with a pooled
 * explosion, and DelaySelfDestruct defers it by 0.05 seconds. State is shared through
 * StaticManager's pools and player script, and through MyCubeScript, which trigger handling may
 * overwrite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZerberstLaser : MonoBehaviour
{
	public PoolDing poolItem;
    public GameObject BrokenCube;
    public PlayerRun PlayerScript;
    public GameObject HitMob;
    public Transform HitMobSpawnPos;
    public bool VerschonItems;
    public bool VerrecktPlayer;
    public bool isRocket;
    public bool VerschonCopter;
    public bool VerschonPlayer;
    public GameObject Explosion;
    public AudioClip ExplosionSound;
    public GameObject MainObject;
    public bool isTankSuite;
    public bool VerschonPressCubes;
    public bool LetItemInBrokenCube;
	public bool isKugel;
	public bool cantBeDestroyed;
	public bool VerschonRocketCube;
    public CubeScript MyCubeScript;
    public bool isZerberster;
    public bool CanZerberst;
    public bool isFlash;
    public bool isSpike;
    public bool isRocketCubeTrigger;
    public bool GivePoints;
    public bool dieItem;
    public bool dieElse;

    /// <summary>
    /// Spawns a pooled explosion at this object's pose, calls the global player's AufFlashRocket
    /// and returns MainObject to its pool. Flash objects and those marked cantBeDestroyed skip all
    /// of it.
    /// </summary>
    public void SelfDestruct()
    {
        if (isFlash || cantBeDestroyed)
        {
            return;
        }

        StaticManager.explosionPool.FastInstantiate(transform.position, transform.rotation, null);
        StaticManager.globalPlayerScript.AufFlashRocket();

        // When MainObject is null or has no PoolObj, only the explosion and the player call take
        // effect.
        if (MainObject != null)
        {
            PoolObj pool = MainObject.GetComponent<PoolObj>();
            if (pool != null)
            {
                pool.FastDistroy();
            }
        }
    }

    /// <summary>
    /// Physics collisions first kill the player and fail items unless spared, then break a visible
    /// ground cube. isKugel only adds the rule that cubes whose name contains MissingCube are left
    /// alone.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && !VerschonPlayer)
        {
            collision.gameObject.GetComponent<PlayerRun>().Verreckt();
        }

        if (!VerschonItems && collision.gameObject.CompareTag("Item"))
        {
            collision.gameObject.GetComponent<ItemPopUp>().Fail(true);
        }

		if (!isKugel)
		{
			// Only ground-tagged objects on layer 8 are treated as breakable cubes, and their
			// CubeScript is read directly.
			if (collision.gameObject.CompareTag ("Boden") && collision.gameObject.layer==8)
			{
				CubeScript cube = collision.gameObject.GetComponent<CubeScript> ();
				// An invisible cube is already gone, so nothing is spawned; the player and item
				// checks above have still run.
				if (cube.isVisible == false)
				{
					return;
				}
				print ("LaserHit");
				// A pooled broken cube takes the solid cube's place; its position is set again
				// below after it comes out of the pool.
				GameObject go = StaticManager.brokenCubePool.FastInstantiate (collision.transform.position, Quaternion.identity, null);

				// With LetItemInBrokenCube the broken cube's child at index 8 is deactivated.
				if (LetItemInBrokenCube)
				{
					print ("--------------------------------------------------------------------------------------------------------------------");
					go.transform.GetChild (8).gameObject.SetActive (false);
				}

				go.transform.position = collision.transform.position;
				// The order is gravity check, DestroyMe, rocket self-destruct, then pool return of
				// the hit cube.
				cube.CheckForGravity ();
				cube.DestroyMe ();

				if (isRocket)
				{
					SelfDestruct ();
				}

				// Pooled cubes go back to their pool; for others, DestroyMe is the only removal
				// step here.
				PoolObj pool = collision.gameObject.GetComponent<PoolObj> ();
				if (pool != null)
				{
					pool.FastDistroy ();
				}
			}		
		}
		else
		{
			// Same steps as the branch above, except cubes named MissingCube are ignored and
			// nothing is logged.
			if (collision.gameObject.CompareTag ("Boden") && !collision.transform.name.Contains("MissingCube")  && collision.gameObject.layer==8) 
			{
				CubeScript cube = collision.gameObject.GetComponent<CubeScript> ();
				if (cube.isVisible == false)
				{
					return;
				}
				GameObject go = StaticManager.brokenCubePool.FastInstantiate (collision.transform.position, Quaternion.identity, null);

				if (LetItemInBrokenCube)
				{
					print ("--------------------------------------------------------------------------------------------------------------------");
					go.transform.GetChild (8).gameObject.SetActive (false);
				}

				go.transform.position = collision.transform.position;
				cube.CheckForGravity ();
				cube.DestroyMe ();
				if (isRocket)
				{
					SelfDestruct ();
				}

				PoolObj pool = collision.gameObject.GetComponent<PoolObj> ();
				if (pool != null)
				{
					pool.FastDistroy ();
				}
			}
		}
    }

    /// <summary>
    /// Every check below runs in order, and several can fire for one collider. Each early return
    /// skips all later checks, including the player and item checks at the end.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Rocket cubes burst on contact with anything that is not a tank suit or a rocket-cube
        // trigger and is not set to spare them.
        if (!isTankSuite && !isRocketCubeTrigger && !VerschonRocketCube && other.CompareTag("RocketCube"))
        {
            other.GetComponent<RocketCubeTrigger>().ZerberstRocketCube();
        }


        // For a destroyer, dieItem and dieElse each give the DestroyHelper a veto. If a chosen
        // check returns false, the handler returns without self-destructing, so with both flags
        // set both checks must pass. Without a DestroyHelper component it self-destructs at once.
        if (other.CompareTag("DestroyHelper") && isZerberster)
        {
            DestroyHelper helper = other.GetComponent<DestroyHelper>();
            if (helper != null)
            {
                if (dieItem)
                {
                    if (!helper.DieItem())
                    {
                        return;
                    }
                }

                if (dieElse)
                {
                    if (!helper.DieElse())
                    {
                        return;
                    }
                }
            }

            SelfDestruct();
            return;
        }

        // A destroyer hitting a ball can give 25 points and flashes unless it is a flash itself.
        // It then marks the ball burst and hides it. A rocket suppresses the ball's hit effect and
        // never kills the player here. A non-flash, non-rocket object calls SubmitVerreckt.
        if (other.CompareTag("Kugel") && isZerberster)
        {
            if (GivePoints)
            {
                StaticManager.globalPlayerScript.AddPlus25();
            }
            if (!isFlash)
            {
                StaticManager.globalPlayerScript.AufFlashen();
            }
            IndianaJonesKugelScript kugel = other.GetComponent<IndianaJonesKugelScript>();
            if (isRocket)
            {
                kugel.PlayHitEffect = false;
            }
            kugel.Zerberst = true;
            kugel.Hide();
            if (!isFlash)
            {
                if (!isRocket)
                {
                    SubmitVerreckt();
                }
            }
        }

        // The copter's DestroyAfterHits coroutine is started on the copter itself by name. A
        // rocket first turns off the copter's death particles and then destroys itself.
        if (!isTankSuite && other.CompareTag("Copter") && !VerschonCopter)
        {
            Copter c = other.GetComponent<Copter>();

            if (isRocket)
            {
                c.PlayHitParticleEffectOnDie = false;
            }

           
            c.StartCoroutine("DestroyAfterHits");
            if (isRocket)
            {
                SelfDestruct();
            }
        }

        // Here this object is the cube and the other collider is a burst source. Invisible and
        // static cubes are skipped.
        if (CanZerberst && other.CompareTag("PlayerZerberst") && !isRocket)
        {
            if (MyCubeScript != null && !MyCubeScript.isVisible)
            {
                return;
            }

            if (MyCubeScript.isStaticCube)
            {
                return;
            }

            // Non-rocket sources spawn a hit effect parented under HitMobSpawnPos and flash the
            // screen; rockets do neither.
            if (!other.name.Contains("Rocket"))
            {
                GameObject go = StaticManager.mobHitEffectPool.FastInstantiate(HitMobSpawnPos.position,Quaternion.identity,HitMobSpawnPos);
                go.transform.parent = HitMobSpawnPos;
            }


            if (!other.name.Contains("Rocket"))
            {
                StaticManager.globalPlayerScript.AufFlashen();
            }


            // Points are decided by the other collider's ZerberstLaser, so a PlayerZerberst
            // collider is read as having one.
            if (other.GetComponent<ZerberstLaser>().GivePoints)
            {
                StaticManager.globalPlayerScript.AddPlus25();
            }
            MyCubeScript.Zerberst();
            // After bursting, this collider becomes a trigger and stops blocking physically; a
            // spike also hides its whole object.
            GetComponent<Collider>().isTrigger = true;
            if (isSpike)
            {
                gameObject.SetActive(false);
            }
        }

        // A rocket hitting a fail zone, ball, rocket cube or bomb self-destructs 0.05 seconds
        // later rather than at once. A bomb gives 25 points, and any BugE on the target is burst
        // first.
        if (isRocket)
        {
            if (other.CompareTag("Fail") || other.CompareTag("Kugel") || other.CompareTag("RocketCube") || other.CompareTag("Bomb"))
            {
                if (other.CompareTag("Bomb"))
                {
                    StaticManager.globalPlayerScript.AddPlus25();
                }

                BugE bug = other.GetComponent<BugE>();
                if (bug != null)
                {
                    bug.BugeZerberst();
                }
                StartCoroutine(DelaySelfDestruct());
            }
        }

        // These checks repeat the collision ones for triggers and still run after the rocket
        // branch, because its self-destruct is delayed.
        if (other.CompareTag("Player") && !VerschonPlayer)
        {
            other.GetComponent<PlayerRun>().Verreckt();
        }

        if (!VerschonItems && other.gameObject.CompareTag("Item"))
        {
            other.GetComponent<ItemPopUp>().Fail(true);
        }

        if (other.gameObject.CompareTag("Boden") && !isTankSuite && other.gameObject.layer==8)
        {
            if (!isSpike)
            {
                // MyCubeScript is overwritten with the hit cube, replacing any inspector value. If
                // the result is null, both skip checks pass and the broken cube still spawns.
                MyCubeScript = other.GetComponent<CubeScript>();
                if (MyCubeScript != null && !MyCubeScript.isVisible)
                {
                    return;
                }
                if (MyCubeScript != null && MyCubeScript.isStaticCube)
                {
                    return;
                }
                GameObject go = StaticManager.brokenCubePool.FastInstantiate(other.transform.position, other.transform.rotation, null);
                BrokenCube brok = go.GetComponent<BrokenCube>();

                if (LetItemInBrokenCube)
                {
                    brok.HideItemDestroy();
                }

                // Rockets score 25 points on cubes whose name contains PressCube, and they switch
                // off the broken cube's mob_hit child.
                if (isRocket)
                {
                    if (other.name.Contains("PressCube"))
                    {
                        StaticManager.globalPlayerScript.AddPlus25();
                    }
                    go.transform.FindChild("mob_hit").gameObject.SetActive(false);
                }

                go.transform.position = other.transform.position;
                go.transform.rotation = other.transform.rotation;
                // Only a visible cube gets the gravity check and removal; a top cube also hides
                // the broken cube's item pop-up.
                if (MyCubeScript != null && MyCubeScript.isVisible)
                {
                    if (MyCubeScript.isTopCube)
                    {
                        brok.HideItemPopUp();
                    }
                    MyCubeScript.CheckForGravity();
                    MyCubeScript.DestroyMe();
                }

                if (MyCubeScript != null)
                {
                    if (MyCubeScript.ShouldBlitzen)
                    {
                        StaticManager.globalPlayerScript.AufFlashen();
                    }
                }

				// With VerrecktPlayer set, breaking a cube kills the player.
				if (VerrecktPlayer && !isTankSuite)
				{
					StaticManager.globalPlayerScript.Verreckt();
				}

                if (isRocket)
                {
                    SelfDestruct();
                }
                PoolObj pool = other.GetComponent<PoolObj>();
                if (pool != null)
                {
                    pool.FastDistroy();
                }
            }
            else
            {
                // Spikes skip cubes named CubeStachel or spike_cube. Unlike the non-spike path,
                // MyCubeScript is kept when the hit has no CubeScript, and static cubes are not
                // skipped; the other steps match.
                if (!other.name.Contains("CubeStachel") && !other.name.Contains("spike_cube"))
                {
                    if (other.GetComponent<CubeScript>() != null)
                    {
                        MyCubeScript = other.GetComponent<CubeScript>();
                    }
                    if (MyCubeScript != null && !MyCubeScript.isVisible)
                    {
                        return;
                    }
                    GameObject go = StaticManager.brokenCubePool.FastInstantiate(other.transform.position, other.transform.rotation, null);
                    BrokenCube brok = go.GetComponent<BrokenCube>();
                    if (LetItemInBrokenCube)
                    {
                        print("--------------------------------------------------------------------------------------------------------------------");
                        brok.HideItemDestroy();
                    }
                    if (isRocket)
                    {
                        go.transform.FindChild("mob_hit").gameObject.SetActive(false);
                    }
                    go.transform.position = other.transform.position;
                    go.transform.rotation = other.transform.rotation;
                    if (MyCubeScript != null && MyCubeScript.isVisible)
                    {
                        if (MyCubeScript.isTopCube)
                        {
                            brok.HideItemPopUp();
                        }
                        MyCubeScript.CheckForGravity();
                        MyCubeScript.DestroyMe();
                    }

                    if (MyCubeScript != null)
                    {
                        if (MyCubeScript.ShouldBlitzen)
                        {
                            StaticManager.globalPlayerScript.AufFlashen();
                        }
                    }

					if (VerrecktPlayer && !isTankSuite)
					{
						StaticManager.globalPlayerScript.Verreckt();
					}

                    if (isRocket)
                    {
                        SelfDestruct();
                    }
                    PoolObj pool = other.GetComponent<PoolObj>();
                    if (pool != null)
                    {
                        pool.FastDistroy();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.05 seconds of scaled game time, then self-destructs; the rocket branch of
    /// OnTriggerEnter starts it.
    /// </summary>
    public IEnumerator DelaySelfDestruct()
    {
        yield return new WaitForSeconds(0.05f);
        SelfDestruct();
    }

    /// <summary>
    /// Kills the player only when VerrecktPlayer is set.
    /// </summary>
    public void SubmitVerreckt()
    {
		if (VerrecktPlayer)
		{
			StaticManager.globalPlayerScript.Verreckt();
		}
    }
}
