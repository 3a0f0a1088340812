/*
 * Runs an in-game item panel over a stock array saved under StockItems through CryptoPlayerPrefsX.
 * CheckIfAvailable reloads the stock and fades the panel in when any count is non-zero, or calls
 * UnlockLeft and fades out when all are zero; CheckAll adds choosing a stocked item and its
 * preview. Choosen either spends one stocked item to transform the player (ShopModus off) or buys
 * one with DiamantenAll from CryptoPlayerPrefs (ShopModus on), saving the stock after each change.
 * MoveToNextAvailableItem and Next cycle SelectedItem with wrap-around, skipping empty entries.
 */
using UnityEngine;
using System.Collections;

public class Shop_IngamGUICentral : MonoBehaviour {
	public UISprite ItemPreview;
	public GameObject NextButton;
	public int SelectedItem ;
	public int[] ItemStock;
	public Texture2D[] AvailibleItems;
	public ItemPopUp.ItemTypes[] AvailableItemTypes;
	
	public int[] Prices = new int[6];
	
	public PlayerRun PlayerScript;
	
	public UILabel ItemCounterLabel;
	
	public TweenAlpha PanelAplhaTween;
	public TweenScale SwitchTween;
	
	public UILabel Title1Label, Title2Label;
	public string[] Titel1 = new string[6];
	public string[] Titel2 = new string[6];
	public Color[] TitelColors = new Color[6];
	
	public UILabel PriceLabel;
	
	public AudioClip FailBuy;
	public AudioSource CamSource;
	public GameObject[] ItemsPreviews;
	
	public Transform ItemPivot;
	
	public GameObject Plus1;
	
	public UILabel TotalMoneyLabel;
	
	public TweenColor TotalMoneyLabelColorTween, KontoSproteColorTween, AbziehColorTween;
	public Color GreenColor;
	public bool ShopModus;
	
	public Transform Minus1Parent;
	public GameObject Minus1;
	
	void Start () {	
		CheckAll();
		
		// When the summed stock is 0, e.g. {0,0,0}, every preview is hidden.
		int check = 0;
		for(int i = 0; i < ItemStock.Length; i++){
			check += ItemStock[i];
		}
		if(check == 0){
			for(int i = 0; i < ItemsPreviews.Length; i++){
				ItemsPreviews[i].gameObject.SetActive(false);
			}
		}
	}
	
	private int run;
	
	private int ItemsCount;
	
	public IEnumerator Lock_Touch(){
		yield return new WaitForEndOfFrame();
		PlayerScript.LockLeft();
	}
	
	public int check;
	
	public bool isAvailabe;
	
	public void CheckAll(){
		run = 0;
		CheckIfAvailable();
		SwitchTween.method = UITweener.Method.BounceIn;
		if(isAvailabe){
			RefreshItemCounter();
			
			if(PlayerScript.GameIsRunning)
				StartCoroutine(Lock_Touch());
		}

		
		// SelectedItem past the last stock entry skips selection and the switch tween; e.g. with 6
		// entries only 0 to 5 pass.
		if(SelectedItem <= ItemStock.Length - 1){
			// An empty selected slot is replaced by the next stocked one before the previews are
			// set.
			if(ItemStock[SelectedItem] == 0 && isAvailabe == true){
				if(StaticManager.printsEnabled)
					print("-------------------------------------------------------------------------------------------");
				MoveToNextAvailableItem();
			}
		
			if(isAvailabe){
				if(ItemStock[SelectedItem] != 0){
					// Only the preview at SelectedItem stays active.
					for(int i = 0; i < ItemsPreviews.Length; i++){
						if(i == SelectedItem){
							ItemsPreviews[i].gameObject.SetActive(true);
						}else{
							ItemsPreviews[i].gameObject.SetActive(false);
						}
					}
				}
			}
		
			SwitchTween.PlayForward();
		}
	}
	
	public void RefreshPrice(){
		// Reads four arrays by SelectedItem, so each needs an entry at that index (6 by default).
		PriceLabel.text = Prices[SelectedItem].ToString();
		Title1Label.text = Titel1[SelectedItem];
		Title2Label.text = Titel2[SelectedItem];
		Title1Label.color = TitelColors[SelectedItem];
	}
	
	public void FadeOutButtons(){
		// The fade runs from opaque to transparent; ResetToBeginning makes it replay from the
		// start even after an earlier run.
		PanelAplhaTween.from = 1f;
		PanelAplhaTween.to = 0f;
		
		
		PanelAplhaTween.ResetToBeginning();
		PanelAplhaTween.PlayForward();
		
		SwitchTween.PlayReverse();
	}
	
	public void CheckIfAvailable(){
		
		// The stock is reloaded from storage on each call, replacing the array held in memory.
		ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");
		
		if(run == 0){
			run++;
		}
		RefreshItemCounter();
		
		check = 0;
		
		for(int i = 0; i < ItemStock.Length; i++){
			check += ItemStock[i];
		}
		
		// The fade-in only runs on a change from unavailable to available, so repeated calls while
		// items remain do not restart it; a zero total fades out on every call.
		if(check != 0){
			if(!isAvailabe){
				isAvailabe = true;
				PanelAplhaTween.from = 0f;
				PanelAplhaTween.to = 1f;
				
				
				PanelAplhaTween.ResetToBeginning();
				PanelAplhaTween.PlayForward();
				
				SwitchTween.PlayForward();
				
				if(PlayerScript.GameIsRunning)
					StartCoroutine(Lock_Touch());
			}
		}else{
			PlayerScript.UnlockLeft();
			isAvailabe = false;
			FadeOutButtons();
		}
		
	}
	
	public void RefreshItemCounter(){
		ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");
		// Shows the count of the selected item, so SelectedItem must index into the reloaded
		// stock.
		ItemCounterLabel.text = ItemStock[SelectedItem].ToString();
	}
	
	/// <summary>
	/// Counts the money label from its shown number to the stored DiamantenAll over length seconds
	/// while both colour tweens go white to red in 0.3 s, then reverses them and the switch tween;
	/// e.g. 500 to 300 over 1 s shows 400 at i 0.5.
	/// </summary>
	private IEnumerator UserTotalCount(float length)
	{
		TotalMoneyLabelColorTween.from = Color.white;
		TotalMoneyLabelColorTween.to = Color.red;
		TotalMoneyLabelColorTween.duration = 0.3f;
		TotalMoneyLabelColorTween.ResetToBeginning();
		TotalMoneyLabelColorTween.PlayForward();
		
		KontoSproteColorTween.from = Color.white;
		KontoSproteColorTween.to = Color.red;
		KontoSproteColorTween.duration = 0.3f;
		KontoSproteColorTween.ResetToBeginning();
		KontoSproteColorTween.PlayForward();
		
		// int.Parse needs the label to hold a plain integer.
		float start = int.Parse(TotalMoneyLabel.text);
		float end = CryptoPlayerPrefs.GetInt("DiamantenAll");
		
		float i = 0f;
		float rate = 1f/length;
		while ( i <= 1f )
		{
			TotalMoneyLabel.text = Mathf.RoundToInt(Mathf.Lerp(start, end, i)).ToString();
			yield return new WaitForEndOfFrame();
			i += Time.deltaTime * rate;
		}
		TotalMoneyLabel.text = end.ToString();
		SwitchTween.PlayReverse();
		TotalMoneyLabelColorTween.PlayReverse();
		KontoSproteColorTween.PlayReverse();
	}
	
	public void Choosen(){
		
		if(ShopModus == false){
			// Using an item needs the player not big, the sandwich complete and a suit type other
			// than the selected one; otherwise the fail sound plays.
			if(PlayerScript.isBig == false && PlayerScript.SandwhichComplete == true && PlayerScript.CurrentAnzugType != AvailableItemTypes[SelectedItem]){
				if(ItemStock[SelectedItem] > 0){
					
					// Reloads the stock and availability from storage before the decrement is
					// applied.
					CheckIfAvailable();
					
					if(isAvailabe){
						PlayerScript.Verwandeln(AvailableItemTypes[SelectedItem], false, false);
						
						ItemStock[SelectedItem]--;
						
						// A copy of Minus1 is placed at the local origin of Minus1Parent with unit
						// scale while AbziehColorTween plays toward red.
						Transform minusOne = Instantiate(Minus1.transform);
						
						minusOne.parent = Minus1Parent;
						
						minusOne.localPosition = Vector3.zero;
						
						minusOne.localScale = new Vector3(1f, 1f, 1f);
						
						AbziehColorTween.to = Color.red;
						AbziehColorTween.ResetToBeginning();
						
						AbziehColorTween.PlayForward();
						
						CryptoPlayerPrefsX.SetIntArray("StockItems", ItemStock);
						
						// When the last unit is spent, selection moves to the next stocked item,
						// or the panel fades out if none is left.
						if(ItemStock[SelectedItem] == 0){
							MoveToNextAvailableItem();
						}
							
						RefreshItemCounter();
					}else{
						CryptoPlayerPrefsX.SetIntArray("StockItems", ItemStock);
					}
				}
			}else{
				CamSource.PlayOneShot(FailBuy);
			}
		}else{
			// Buying needs a DiamantenAll balance of at least the price; e.g. 500 with price 300
			// stores 200 and adds one to the stock, while a short balance does nothing.
			int liveChek = CryptoPlayerPrefs.GetInt("DiamantenAll");
			if(liveChek >= Prices[SelectedItem]){
				
				Transform NewOne = (Transform)Instantiate(Plus1.transform);
				NewOne.parent = Minus1Parent;
				NewOne.localPosition = Vector3.zero;
				NewOne.localScale = new Vector3(1f, 1f, 1f);
				
				AbziehColorTween.to = GreenColor;
				AbziehColorTween.ResetToBeginning();
				AbziehColorTween.PlayForward();
				
				liveChek -= Prices[SelectedItem];
				CryptoPlayerPrefs.SetInt("DiamantenAll", liveChek);
				ItemStock[SelectedItem]++;
				CryptoPlayerPrefsX.SetIntArray("StockItems", ItemStock);
				
				// Counts the money label toward the new balance over one second.
				StartCoroutine(UserTotalCount(1f));
				
				RefreshItemCounter();
			}
		}
	}
	
	public void MoveToNextAvailableItem(){
		// Steps forward and wraps past the end; e.g. with 6 entries, 5 becomes 0.
		SelectedItem++;
		if(SelectedItem > ItemStock.Length - 1){
			SelectedItem = 0;
		}
			
		ItemsCount = 0;
		// Counting non-zero entries first ensures the do-while below finds a stocked slot and
		// ends; with none, UnlockLeft and the fade-out run and the selection stays where it was.
		for(int i = 0; i < ItemStock.Length; i++){
			if(ItemStock[i] != 0){
				ItemsCount++;
			}
		}
		
		if(ItemsCount == 0){
			PlayerScript.UnlockLeft();
			FadeOutButtons();
			return;
		}
		
		// E.g. stock {0,3,0,1} at index 3 wraps to 0, which is empty, so the loop steps on to 1.
		if(ItemsCount > 0 && ItemStock[SelectedItem] == 0){
			do{
				SelectedItem++;
				if(SelectedItem >= ItemStock.Length){
					SelectedItem = 0;
				}
			}while(ItemStock[SelectedItem] == 0);
		}
		
		for(int i = 0; i < ItemsPreviews.Length; i++){
				if(i == SelectedItem){
					ItemsPreviews[i].gameObject.SetActive(true);
				}else{
					ItemsPreviews[i].gameObject.SetActive(false);
				}
		}
		SwitchTween.ResetToBeginning();
		SwitchTween.PlayForward();
		
		RefreshItemCounter();
	 }
	
	public void Next(){
		if(StaticManager.printsEnabled)
			print("next item");
		// SelectedItem equal to the number of item textures resets to 0 only when item 0 has
		// stock; any other value moves to the next stocked item.
		if(SelectedItem != AvailibleItems.Length){
				MoveToNextAvailableItem();
		}else{
			if(ItemStock[0] > 0){
				SelectedItem = 0;
				
				RefreshItemCounter();
			
				for(int i = 0; i < ItemsPreviews.Length; i++){
					if(i == SelectedItem){
						ItemsPreviews[i].gameObject.SetActive(true);
					}else{
						ItemsPreviews[i].gameObject.SetActive(false);
					}
				}
				
				SwitchTween.ResetToBeginning();
				SwitchTween.PlayForward();
			}
		}	
	}
}
