/*
 * Collects rocket targets for the player. Qualifying colliders that enter this trigger are stored
 * in the first empty slot of PlayerScript.TargetForRocket, and some are removed again on exit.
 */
using UnityEngine;

public class TargetForRockets : MonoBehaviour {

    public PlayerRun PlayerScript;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bomb") || (other.CompareTag("Boden") && other.gameObject.layer == 8) ||
            other.CompareTag("Fail") || other.CompareTag("Kugel") ||
            other.CompareTag("FlashTrap") || other.CompareTag("Copter") ||
            other.CompareTag("RocketCube") || other.CompareTag("Qualle") ||
            other.CompareTag("TrapBoxHit"))
        {
            // Names containing any listed fragment are never stored, even with a matching tag;
            // ground tiles count only on layer 8.
            if (!other.name.Contains("RocketCube") && !other.name.Contains("Trigger") &&
                !other.name.Contains("broken_cube") && !other.name.Contains("basic") &&
                !other.name.Contains("Missing") && !other.name.Contains("FailTrigger") &&
                !other.name.Contains("spike") && !other.name.Contains("flashfield")&&
                !other.name.Contains("BoundyBox"))
            {
                for (int i = 0; i < PlayerScript.TargetForRocket.Length; i++)
                {
                    if (PlayerScript.TargetForRocket[i] == null)
                    {
                        PlayerScript.TargetForRocket[i] = other.transform;
                        return;
                    }
                }
            }
            // Reached only when the collider was filtered out by name or every slot is taken,
            // since a successful store returns early.
            PlayerScript.CheckRocketSuitTargets();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only ground on layer 8, Fail and Kugel colliders are cleared on exit, and only the first
        // slot holding them; other stored targets stay in their slots.
        if ((other.CompareTag("Boden") && other.gameObject.layer == 8) ||
            other.CompareTag("Fail") || other.CompareTag("Kugel"))
        {
            for (int i = 0; i < PlayerScript.TargetForRocket.Length; i++)
            {
                if (PlayerScript.TargetForRocket[i] == other.transform)
                {
                    PlayerScript.TargetForRocket[i] = null;
                    return;
                }
            }
        }
    }
}
