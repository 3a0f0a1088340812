/*
 * Hides the optional itemDestroy or itemPopUp objects, ignoring any that are unassigned.
 */
using UnityEngine;

public class BrokenCube : MonoBehaviour
{
	public GameObject itemDestroy;

	public GameObject itemPopUp;

	public void HideItemDestroy()
	{
		if (itemDestroy != null)
		{
			itemDestroy.SetActive(false);
		}
	}

	public void HideItemPopUp()
	{
		if (itemPopUp != null)
		{
			itemPopUp.SetActive(false);
		}
	}
}
