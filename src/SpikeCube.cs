/*
 * Manages a pooled spike cube's triggers. On spawn it plays the player's caution cue and arms only
 * activeTrigger, and the deadly triggers stay off until ActiveDeadTriggers is called.
 */
using UnityEngine;

public class SpikeCube : MonoBehaviour , IFastPoolItem
{
    public GameObject normalCube;
    public GameObject spikeCube;
    public GameObject activeTrigger;
    public GameObject deadTrigger;
    public GameObject deadTrigger2;
    public RotateEwig rotateScript;

	public void OnFastDestroy()
	{
        EnableTriggers(false);
        rotateScript.enabled = false;
        spikeCube.SetActive(false);
        normalCube.SetActive(false);
	}

	public void OnFastInstantiate()
	{
        EnableTriggers(false);
        StaticManager.globalPlayerScript.PlayCaution();
        activeTrigger.SetActive(true);
        deadTrigger.SetActive(false);
	}

    void EnableTriggers(bool enable)
    {
        deadTrigger.SetActive(enable);
        // deadTrigger2 is optional; a null slot is skipped, so cubes with a single deadly trigger
        // still work.
        if (deadTrigger2 != null)
        {
            deadTrigger2.SetActive(enable);
        }
    }

    public void ActiveDeadTriggers()
    {
        EnableTriggers(true);
    }

	void Start () {
	}
}
