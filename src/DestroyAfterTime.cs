/*
 * Removes its object Zeit seconds after each start, either back through StaticManager with its
 * pool id or by deactivation when justDisable is set. Start and OnFastInstantiate each begin the
 * timer, and the pool hooks stop any running timer first so only one runs per spawn.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterTime : MonoBehaviour, IFastPoolItem
{
    public PoolDing poolItem;
    public bool justDisable;
    public int Zeit;

    private void Start()
    {
        StartCoroutine(Destroy());
    }
    public void OnFastInstantiate()
    {
        StopAllCoroutines();
        StartCoroutine(Destroy());
    }

    private void OnEnable()
    {
        if (this.justDisable)
        {
        }
    }

    public void OnFastDestroy()
    {
        StopAllCoroutines();
    }

    public void DestroyVoid()
    {
        StartCoroutine(Destroy());
    }

    /// <summary>
    /// The wait reads Zeit when it begins, so a new time affects only timers started after this
    /// call.
    /// </summary>
    public void SetTime(int time)
    {
        this.Zeit = time;
    }

    public IEnumerator Destroy()
    {
        yield return new WaitForSeconds(this.Zeit);
        if (!this.justDisable)
        {
            StaticManager.TryToDestroy(gameObject, this.poolItem.myId);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
