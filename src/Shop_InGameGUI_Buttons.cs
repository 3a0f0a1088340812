/*
 * On release of a press, a Next button asks the central shop script for the next item and an Item
 * button calls its Choosen.
 */
using UnityEngine;

public class Shop_InGameGUI_Buttons : MonoBehaviour {
	
	public enum ButtonTypes{
		Next, Item
	}
	
	public Shop_IngamGUICentral CentralScript;
	public ButtonTypes ButtonType;

	void OnPress(bool pressed){
		if(!pressed){
			if(ButtonType == ButtonTypes.Next){
				CentralScript.Next();
			}
			
			if(ButtonType == ButtonTypes.Item){
				CentralScript.Choosen();
			}
		}
	}
}
