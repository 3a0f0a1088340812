/*
 * When a Player-tagged collider enters and CanSpawn is true, asks the global Generator to run
 * SpawnAbschnitte.
 */
using UnityEngine;

public class GenTrigger : MonoBehaviour
{

	public bool CanSpawn = true;

	void OnTriggerEnter (Collider other)
	{
        if (other.CompareTag("Player"))
        {
            if (CanSpawn)
            {
                StaticManager.globalGeneratorScript.SpawnAbschnitte();               
            }
		}
	}
	
}
