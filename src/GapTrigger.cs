/*
 * A pooled trigger that reports gaps. The player entering calls Gap(false) on the global player
 * script, and a Fail-tagged collider with a BugE component has its own Gap called.
 */
using UnityEngine;

public class GapTrigger : MonoBehaviour , IFastPoolItem {

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StaticManager.globalPlayerScript.Gap(false);
        }
        if (other.CompareTag("Fail") && other.GetComponent<BugE>() != null)
        {
            other.GetComponent<BugE>().Gap();
        }
    }
    
    
    public Transform mTransform;    
    Vector3 rotation = new Vector3(90, 0, 0);

    public void OnFastInstantiate()
    {
        mTransform = transform;
        // Scale 1.5 is set both here and in OnFastDestroy, so each reuse starts from the same
        // size.
        mTransform.localScale = Vector3.one * 1.5f;
        mTransform.localEulerAngles = rotation;
        // Setting eulerAngles after localEulerAngles makes the world rotation 90,0,0 whatever the
        // parent's rotation is.
        mTransform.eulerAngles = rotation;
    }

    public void OnFastDestroy()
    {
        transform.parent = StaticManager.globalPoolParent;
        transform.position = Vector3.zero;
        mTransform.localScale = Vector3.one * 1.5f;
    } 
}
