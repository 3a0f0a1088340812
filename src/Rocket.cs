/*
 * Pooled rocket that holds station a random distance ahead of the player along z. DieNow runs Die
 * once: it stops the trail and flight animation, shakes the player, spawns an explosion from the
 * pool, plays Die and returns itself through StaticManager.TryToDestroy once that clip's length
 * has passed.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour, IFastPoolItem {
	
	public PoolDing poolItem;
	
	int zpos;
	bool died;
	public Transform HitPos;
	
	public GameObject Explosion;
	
	public PlayerRun PlayerScript;
	
	public ParticleSystem Trail;
	
	public Animation BulletFlyAni;
	
	public float Speed = 1f;
	
	public BoxCollider hitCollider;
	
	public Animation Ani;
	
	public Transform Player;
	
	void Start () {
		BulletFlyAni["BulletFly"].speed = Speed;
		Player = StaticManager.globalPlayerTransform;
		PlayerScript = StaticManager.globalPlayerScript;
	}
	
	public void OnFastInstantiate (){
		StopAllCoroutines();
		hitCollider.enabled = true;
		hitCollider.isTrigger = true;
		// Integer Random.Range excludes its upper bound, so the lead is 8 to 14 units.
		zpos = Random.Range(8, 15);
		died = false;
	}
	
	public void OnFastDestroy (){
		StopAllCoroutines();
		Destroy(hitCollider.attachedRigidbody);
		hitCollider.transform.localPosition = Vector3.zero;
	}

	void Update () {
		// x is kept, y is pinned to 0 and z follows the player plus zpos; e.g. a player at z 100
		// with zpos 10 puts the rocket at z 110.
		if(Player != null)
			transform.position = new Vector3(transform.position.x, 0f, Player.position.z + zpos);
	}
	
	public void DieNow(){
		if(died)
			return;
		StopAllCoroutines();
		StartCoroutine("Die");
	}
	
	public IEnumerator Die(){
		if(died == false){
			died = true;
		
			
			Trail.Stop();
			BulletFlyAni.Stop();
			if(PlayerScript != null)
				PlayerScript.AufFlashenUndShake(true);
			StaticManager.explosionPool.FastInstantiate(HitPos.position, Quaternion.identity, null);
		
			Ani.Play("Die");
			
			// The return to the pool waits exactly one playthrough of the Die clip.
			yield return new WaitForSeconds(Ani["Die"].length);
			StaticManager.TryToDestroy(gameObject, poolItem.myId);
		}
	}
}
