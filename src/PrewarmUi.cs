/*
 * Shows its own object at Start, waits for the end of that frame in a coroutine, then hides it
 * again.
 */
using System.Collections;
using UnityEngine;

public class PrewarmUi : MonoBehaviour
{
	private GameObject mGameObject;	// cached 
	
	void Awake()
	{
		mGameObject = gameObject;
	}
	
    IEnumerator Start()
	{
        mGameObject.SetActive(true);

        yield return new WaitForEndOfFrame();
        mGameObject.SetActive(false);
	}
}
