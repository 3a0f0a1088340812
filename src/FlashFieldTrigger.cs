/*
 * When a collider tagged Boden enters this trigger while CanShow is true, calls ShowField with
 * Vorlage on that collider's CubeScript. FlashTrap sets and clears CanShow.
 */
using UnityEngine;

public class FlashFieldTrigger : MonoBehaviour {

    public Transform Vorlage;
    public bool CanShow = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Boden"))
        {
            if (CanShow)
            {
                other.GetComponent<CubeScript>().ShowField(Vorlage);
            }
        }
    }
}
