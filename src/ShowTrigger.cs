/*
 * Reacts to objects entering this trigger: when Show is true it reveals them, and when false it
 * hides or releases them. The collider's tag picks the branch, and each branch calls into that
 * object's own script.
 */
using UnityEngine;

public class ShowTrigger : MonoBehaviour
{
	public Transform TemplateCube;
	public bool Show = true;

	void OnTriggerEnter(Collider other)
	{

		if (Show)
		{
            if ((other.CompareTag("Boden") || (other.CompareTag("Cube") || other.CompareTag("Trapbox"))))
			{
				// Ground and cube pieces take TemplateCube's rotation before being shown, so every
				// revealed tile lines up with the template.
				other.transform.rotation = TemplateCube.rotation;
				if (other.GetComponent<CubeScript>() != null)
				{
					other.GetComponent<CubeScript>().Show();
				}
			}
			if (other.CompareTag ("FlashTrap")) {
				other.GetComponent<FlashTrap> ().Spawn ();
			}

            if (other.CompareTag("Bomb"))
            {
				other.GetComponent<Bomb> ().StartCoroutine ("StartSequence");
            }

            if (other.CompareTag("Item"))
            {
                other.GetComponent<ItemPopUp>().Show();
            }

		}
		else
		{
			if (other.GetComponent<CubeScript>() != null && (other.CompareTag("Boden")|| other.CompareTag("Cube")))
			{
				other.GetComponent<CubeScript>().Hide();
			}
			if (other.CompareTag ("Gap"))
			{
				// Gap objects go back through their PoolObj when one is attached; without it
				// nothing happens to them.
				PoolObj pool = other.GetComponent<PoolObj> ();
				if (pool != null)
					pool.FastDistroy ();
			}
			if (other.CompareTag ("FlashTrap"))
			{
				other.GetComponent<FlashTrap> ().StartCoroutine("Hide");
			}
            if(other.CompareTag("Kugel"))
            {
                other.GetComponent<IndianaJonesKugelScript>().Hide();
            }

            if (other.CompareTag("Item"))
            {
                other.GetComponent<ItemPopUp>().HideNow();
            }
		}
	}
}
