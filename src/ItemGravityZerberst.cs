/*
 * Breaks an obstacle when it is hit by a PlayerZerberst collider or a Fire-tagged projectile, and
 * awards points. IsLaser makes the hit go through DieNow. IsRodelBob runs a similar break inline,
 * with a faster death animation, then removes this component. Both paths spawn a hit effect, make
 * sure MainObj has a rigidbody that can only move along y, detach MainObj, flash the player and
 * destroy the projectile.
 */
using UnityEngine;

public class ItemGravityZerberst : MonoBehaviour {
	public bool IsLaser;
	public bool IsRodelBob;
	public Animation MyAnis;
	public GameObject MainObj;
	public string DieAni;
	public LaserCube LaserScript;
	public TrapBox RodelBobScript;
	public AnimationEvents AnimationEventsMe;
	public GameObject HitMob;
	public Transform HitMobSpawnPos;
	public AudioSource MyAudioSource;
	public CubeScript cubeScript;
	public bool PlayParticleEffect = true;
	private Rigidbody rig;

	/// <summary>
	/// Also used apart from triggers; it mutes audio, stops the laser and lets cubeScript, if set,
	/// change its collider.
	/// </summary>
	public void DieNow() {
		if( PlayParticleEffect )
        {
			StaticManager.mobHitEffectPool.FastInstantiate (HitMobSpawnPos.position, Quaternion.identity, null);
		}

        MyAudioSource.mute = true;

        // An existing rigidbody is reused, otherwise one is added; freezing rotation and x/z
        // leaves only vertical movement.
        rig = MainObj.GetComponent<Rigidbody>();
		if(rig == null)
		{
			rig = MainObj.AddComponent< Rigidbody >();
		}

		rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		
        // Indexing a missing clip gives null, so a DieAni with no matching clip skips the
        // animation.
        if (MyAnis [DieAni] != null)
        {
            MyAnis.Play(DieAni);
		}
        LaserScript.StopLaser();

        StaticManager.globalPlayerScript.AufFlashen();

        MainObj.transform.parent = null;

		if (cubeScript != null) {
			cubeScript.SetZerberstCollider ();
		}
    }

	void OnTriggerEnter(Collider other) {
		if ((other.CompareTag ("PlayerZerberst") && IsLaser) || other.CompareTag ("Fire") && IsLaser) {
			// Rocket-named colliders are removed through ZerberstLaser and also turn off the
			// particle effect for this obstacle.
			if(other.name.Contains("Rocket")){
				other.GetComponent<ZerberstLaser> ().SelfDestruct ();
				PlayParticleEffect = false;
			}
			if( PlayParticleEffect )
			{
				StaticManager.mobHitEffectPool.FastInstantiate (HitMobSpawnPos.position, Quaternion.identity, null);
			}
			DieNow ();
			if(other.CompareTag("Fire"))
				other.GetComponent<BulletScript>().SelfDestruct();
			// A ZerberstLaser gives 50 points when GivePoints is set and is then told
			// SubmitVerreckt; a BulletScript with GivePoints also gives 50.
			if (other.GetComponent<ZerberstLaser> () != null) {
				if (other.GetComponent<ZerberstLaser> ().GivePoints)
					StaticManager.globalPlayerScript.AddPlus50();
                other.GetComponent<ZerberstLaser>().SubmitVerreckt();
			}

            BulletScript bullScript = other.GetComponent<BulletScript>();
            if (bullScript != null)
            {
                if (bullScript.GivePoints)
                {
                    StaticManager.globalPlayerScript.AddPlus50();
                }
            }
		}


        if ((other.CompareTag ("PlayerZerberst") && IsRodelBob) || (other.CompareTag ("Fire") && IsRodelBob)) {
            // This is cleared first, before the hit effect and detach steps below.
            AnimationEventsMe.CanReplaceWithRealCube = false;
            if (other.name.Contains ("Rocket"))
            {
                other.GetComponent<ZerberstLaser>().SelfDestruct();
				PlayParticleEffect = false;
            }
			if( PlayParticleEffect )
			{
				StaticManager.mobHitEffectPool.FastInstantiate (HitMobSpawnPos.position, Quaternion.identity, null);
			}

            MainObj.transform.parent = null;
            rig = MainObj.GetComponent<Rigidbody>();

            if (rig == null)
            {
                rig = MainObj.AddComponent<Rigidbody>();
            }

            rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			
            if (MyAnis[DieAni] != null)
            {
                // Speed 3 plays the death animation three times as fast as normal.
                MyAnis[DieAni].speed = 3;
                MyAnis.Play(DieAni);
            }
			PlayerRun player = StaticManager.globalPlayerScript;
            player.AufFlashen();
            if (other.CompareTag ("Fire")) {
                other.GetComponent<BulletScript> ().SelfDestruct ();
            }
            // Here a ZerberstLaser gives 25 points, while a BulletScript still gives 50.
            if (other.GetComponent<ZerberstLaser> () != null) {
                if (other.GetComponent<ZerberstLaser>().GivePoints)
                    player.AddPlus25();
                other.GetComponent<ZerberstLaser>().SubmitVerreckt();
            }
            BulletScript bullScript = other.GetComponent<BulletScript>();
            if (bullScript != null)
            {
                if (bullScript.GivePoints)
                {
                    player.AddPlus50();
                }
            }
            // Only this component is removed, not MainObj, so later triggers no longer run this
            // handler.
            Destroy(this);
        }
	}
}
