/*
 * Deactivates its own object when DestroyMe is called.
 */
using UnityEngine;

public class DestroyEvent : MonoBehaviour
{
    public void DestroyMe()
    {
        gameObject.SetActive(false);
    }
}
