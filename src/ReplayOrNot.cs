/*
 * Keeps an object carrying the isReplay flag alive across scene loads; each Awake overwrites the
 * static instance, so GetInstance returns the most recently woken copy, and Delete destroys the
 * object.
 */
using UnityEngine;

public class ReplayOrNot : MonoBehaviour {
	static ReplayOrNot instance;
	public bool isReplay;
	
	void Awake()
    {
		DontDestroyOnLoad(gameObject);
		instance = this;
    }
	
	public static ReplayOrNot GetInstance()
    {
        return instance;
    }
	
	public void Delete(){
		if (StaticManager.printsEnabled) {
			Debug.Log("Delete Replay Item", gameObject);
		}
		Destroy(gameObject);
	}
}
