/*
 * Gives the bug the transform of each floor cube this trigger enters, as its landing target.
 */
using UnityEngine;

public class EbugAufkommTrigger : MonoBehaviour
{

    public BugE bugeSript;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Boden"))
        {
            this.bugeSript.SetAufkommTarget(other.transform);
        }
    }
}
