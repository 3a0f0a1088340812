/*
 * On Awake, resizes its BoxCollider to 0.5 by 1 by 1. When a Player-tagged collider enters,
 * cross-fades Anis to the clip named Name over one second.
 */
using UnityEngine;

public class ForceTrigger : MonoBehaviour {

    public Animation Anis;
    public string Name = "ItemForceActive";

    void Awake()
	{			
        GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Anis.CrossFade(Name,1);           
        }
    }
}
