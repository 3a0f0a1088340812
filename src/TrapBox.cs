/*
 * Pooled trap cube that pops up with a caution sound on spawn. Shoot takes a laser bullet from the
 * pool at SpawnPoint, passes the tile's MainObject to it as parent, and sends it forward at speed
 * 5.
 */
using UnityEngine;

public class TrapBox : MonoBehaviour , IFastPoolItem {

	public Animation TrapBoxAni1 , TrapBoxAni2;
	public AudioSource MySource;

	public AudioClip ShootSound , PopUpSound;
	public CubeScript MyCubeScript;
	public LaserRotator rotateScript;
	public Transform SpawnPoint;
	public GameObject Projectile;

	public void StartTrap(){

		TrapBoxAni1.Play("PopUp");
		TrapBoxAni2.Play("PopUp");
		StaticManager.globalPlayerScript.PlayCaution();

	}

	public void Shoot(){

		GameObject bullet = StaticManager.bulletLaserPool.FastInstantiate(SpawnPoint.position , SpawnPoint.rotation , null);

		bullet.GetComponent<BulletScript>().Parent = MyCubeScript.MainObject;
		bullet.GetComponent<Rigidbody>().velocity = SpawnPoint.forward * 5;
		MySource.PlayOneShot(ShootSound);

	}

	public void OnFastInstantiate(){
		transform.localScale = StaticManager.defaultSize;

		StartTrap();
	}
	/// <summary>
	/// Unparents and moves to the origin so the pooled object no longer follows the old tile.
	/// </summary>
	public void OnFastDestroy(){
		transform.parent = null;
		transform.position = Vector3.zero;

	}

}
