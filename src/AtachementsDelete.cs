/*
 * Coroutine, run through StartCoroutine, that waits the named clip's length, then passes the
 * object and its pool id to StaticManager.TryToDestroy.
 */
using System.Collections;
using UnityEngine;

public class AtachementsDelete : MonoBehaviour
{
    public string AnimationName = "Take 001";
    public PoolDing poolItem;

    public IEnumerator Delete()
    {
        yield return new WaitForSeconds(GetComponent<Animation>()[AnimationName].length);
        StaticManager.TryToDestroy(gameObject, poolItem.myId);
    }
}
