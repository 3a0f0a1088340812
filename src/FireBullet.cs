/*
 * Moves a pooled projectile every frame and, when it touches a collider tagged Kugel, flashes the
 * player, marks and hides that object, then destroys itself.
 */
using UnityEngine;

public class FireBullet : MonoBehaviour, IFastPoolItem {
	public Transform trans;
	public PlayerRun PlayerScript;
	public BulletScript MyBulletScript;
	public ParticleSystem main, stream;
	public int Speed=30;

	void Update () {
		// Speed is in units per second along local down, e.g. 30 at 60 fps is 0.5 per frame.
		trans.Translate (-Vector3.up * Time.deltaTime * Speed);
	}

    public void OnFastInstantiate()
    {
    }

    public void OnFastDestroy()
    {
    }

    void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Kugel")) {
			PlayerScript.AufFlashen();
			other.GetComponent<IndianaJonesKugelScript>().Zerberst=true;
            other.GetComponent<IndianaJonesKugelScript>().Hide();
            MyBulletScript.SelfDestruct();
		}
	}
}
