/*
 * Logs the tag of every physical collision. A bullet collision shatters the bug without counting
 * as a player hit and then deactivates this collider object.
 */
using UnityEngine;

public class Ebug_Collider : MonoBehaviour
{
    public BugE BugScript;

    private void OnCollisionEnter(Collision collision)
    {
        print("Tag : " + collision.gameObject.tag);
        if (collision.gameObject.CompareTag("Kugel"))
        {
            this.BugScript.HitedByPlayer = false;
            this.BugScript.BugeZerberst();
            gameObject.SetActive(false);
        }
    }
}
