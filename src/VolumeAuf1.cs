/*
 * Sets the global AudioListener volume to full when this object wakes.
 */
using UnityEngine;

public class VolumeAuf1 : MonoBehaviour {

	void Awake () {
		AudioListener.volume = 1;
	}

}
