/*
 * Calls the shop's CheckColor each time the pointer moves onto this NGUI object; leaving it does
 * nothing.
 */
using UnityEngine;

public class NguiShopOnHover : MonoBehaviour {

	public EndScreenServer ShopScript;
	
	void OnHover (bool isOver)
	{
		if (isOver) 
		{
			ShopScript.CheckColor();
		}
	}
}
