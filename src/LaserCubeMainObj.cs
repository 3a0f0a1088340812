/*
 * On both pool callbacks, shows the real cube, hides the trap cube, and restores the laser cube's
 * floor state and animations without replacing it.
 */
using UnityEngine;

public class LaserCubeMainObj : MonoBehaviour, IFastPoolItem {

	public GameObject realCube;
	public GameObject trapCube;
	public GameObject trapCubeChild;
    public LaserCube laserCubeScript;

    public void OnFastDestroy()
    {
		Reset ();
        
    }

    public void OnFastInstantiate()
    {
		Reset ();
		
    }

	void Reset(){
		trapCube.SetActive (false);
		realCube.SetActive (true);
		laserCubeScript.NormalOver (false);
		laserCubeScript.ResetAnis ();
	}
}
