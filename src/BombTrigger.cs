/*
 * Turns trigger contacts into bomb reactions. A Player contact explodes it, while a Fire or
 * PlayerZerberst contact knocks it away. It then disables itself.
 */
using UnityEngine;

public class BombTrigger : MonoBehaviour
{
	public Bomb BombScript;

	private void OnTriggerEnter(Collider other)
	{
		if ((other.CompareTag("PlayerZerberst") || other.CompareTag("Player") || other.CompareTag("Fire")) && !BombScript.dead)
		{
			if (other.CompareTag("Player"))
			{
				BombScript.Exlpode();
			}
			if (other.CompareTag("Fire"))
			{
				// The bullet is removed as it hits.
				other.GetComponent<BulletScript>().SelfDestruct();
				BombScript.Zerberst();
			}
			if (other.CompareTag("PlayerZerberst"))
			{
				BombScript.Zerberst();
			}
			// Switching off the trigger stops any further contacts from reacting.
			gameObject.SetActive(false);
		}
	}
}
