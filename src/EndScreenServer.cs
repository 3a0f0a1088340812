/*
 * Drives the end-of-run screen and its in-game shop. It shows the saved best time and gem total,
 * animates three shop slots through NGUI tweens, and pages through the item catalogue in steps of
 * three. Gem purchases update the stock array and gem total in CryptoPlayerPrefs. Real-money items
 * go through the GoogleIAB purchase flow, and OnPurchaseCompleted grants their gems. The Slots,
 * Gems and ItemStock fields are shared by the display coroutines and the buy logic, and several
 * bool flags keep each coroutine from running twice at once.
 */
using UnityEngine;
using System;
using System.Collections;
public class EndScreenServer : MonoBehaviour
{
	private bool _debug;
	public TweenAlpha pauseAlphaTween;

	public GameObject countdownObj;
	public GameObject ingameShop;

	public GameObject[] disableWhenPause;

	public int Gems;
	public int MenuNumber;
	/// <summary>
	/// Catalogue indices currently shown in the three shop slots; each indexes Names, Prices,
	/// PricesNames and ItemStock, and the SlotNObjects arrays by position. Indices 7 to 10 are the
	/// real-money items.
	/// </summary>
	public int[] Slots = new int[3];

	public GameObject loadingLabel;
	public float LongestTime;
	public GameObject AdmobInstant;
	public UILabel[] StockLabels;
	public AudioClip SwipeSound;
	public Animator PlayerAnimator;
	public Color ColorNormal;
	public UIButton[] ButtonScripts;
	public GameObject[] Menu_Buttons;
	public UILabel Menu_TotalMoney;
	public UILabel LongestTime_TotalMoney;
	public TweenAlpha[] ShopStart_AlphaTweens;
	public TweenAlpha[] MenuAlphaTweens;
	public TweenScale[] MenuScaleTweens;
	public TweenAlpha Blackbackground_AplhaTween;
	public TweenAlpha BackButton_AplhaTween;
	public TweenAlpha EndScreenBackground_AplhaTween;
	public TweenAlpha EndScreen_AplhaTween;
	public TweenAlpha ShopButton_AplhaTween;
	public TweenAlpha RankButton_AplhaTween;
	public TweenAlpha ShopWindow_AplhaTween;
	public TweenScale TressorIcon_ScaleTween;
	public TweenScale TressorLabel_ScaleTween;
	public TweenColor TressorLabel_TweenColor;
	public UILabel TressorLabel_UILabel;
	public GameObject More;
	public Color Green;
	public TweenScale[] Slot_TweenScales;
	public TweenScale[] SlotName_TweenScales;
	public TweenScale[] SlotPrice_TweenScales;
	public Vector3 TressorLabelBig_Vector3;
	public UILabel[] SlotName_UILabels;
	public UILabel[] SlotPrices_UILabels;
	public UILabel[] SlotSymbol_UILabels;
	public UISprite[] SlotCrystalSprites_UISprites;
	public Transform[] SlotPivots;
	public string[] Names;
	/// <summary>
	/// A price of -1 makes ShopRefreshCycle show the PricesNames text for that item instead of a
	/// number.
	/// </summary>
	public float[] Prices;
	public string[] PricesNames;
	public GameObject[] Slot1Objects;
	public GameObject[] Slot2Objects;
	public GameObject[] Slot3Objects;
	public int PageNummer;
	public PlayerRun PLayerScript;
	public GameObject RankButton_Object;
	public bool ShopIsShowing;
	/// <summary>
	/// Owned count per catalogue index, loaded from and saved to the "StockItems" int array.
	/// </summary>
	public int[] ItemStock;
	public AudioSource CamSource;
	public AudioClip BuySound;
	public AudioClip BuyFailSound;
	public AudioClip GameStartSound;
	/// <summary>
	/// Each of these flags starts true and is set false while its coroutine runs, so a second start
	/// while one is in progress exits at once.
	/// </summary>
	private bool blinkedPlayed = true;
	private bool backCyclePlayed = true;
	private bool startCycleFinished = true;
	private bool refreshCycleFinished = true;
	/// <summary>
	/// Set only by OnBillingSupported; until billing reports support, Buy never starts a store
	/// purchase.
	/// </summary>
	bool CanBuyAndroid;
	/// <summary>
	/// Currency symbol shown beside real-money prices; OnItemDataReady replaces it with the last
	/// character of the first SKU's formatted price.
	/// </summary>
	private string symbol = "€";
	TimeSpan t;
	public AudioListener CamListener;
	public UIPanel replayPanel;
	ReplayOrNot ReplayScript;
	public bool canReplay;
	/// <summary>
	/// boughtonce blocks overlapping PurchaseBlitz runs; boughtsomething marks a completed store
	/// purchase so the flash and sound replay when the app regains focus, pauses or quits.
	/// </summary>
	bool boughtonce;
	bool boughtsomething;

	void Awake()
	{
		// Creates the AdmobInstant prefab only when no object tagged "Google" exists yet, so the
		// ad object is not duplicated when the scene loads again.
		if (!GameObject.FindWithTag("Google")) {
			Instantiate(AdmobInstant, Vector3.zero, Quaternion.identity);
		}
	}

	void Start()
	{
		RefreshGems();

		// The best time is stored as seconds. For example, 83.456 gives Minutes 1, Seconds 23 and
		// Milliseconds 456, so 456 / 10 = 45 and the label reads "01:23:45". Hours are not shown.
		t = TimeSpan.FromSeconds (CryptoPlayerPrefs.GetFloat ("LongestTime"));
		LongestTime_TotalMoney.text = string.Format ("{0:D2}:{1:D2}:{2:00}", t.Minutes, t.Seconds,
			t.Milliseconds / 10);
		MenuScaleTweens[0].method = UITweener.Method.BounceIn;
		TressorIcon_ScaleTween.method = UITweener.Method.BounceIn;
		TressorLabel_ScaleTween.method = UITweener.Method.BounceIn;
		// All three tween arrays must be at least as long as Slot_TweenScales, because they share
		// the index i.
		for (int i = 0; i < Slot_TweenScales.Length; i++) {
			Slot_TweenScales[i].method = UITweener.Method.BounceIn;
			SlotName_TweenScales[i].method = UITweener.Method.BounceIn;
			SlotPrice_TweenScales[i].method = UITweener.Method.BounceIn;
			RefreshStock();
		}
	}

	public void DisableNonPauseUI()
	{
		for (int i = 0; i < disableWhenPause.Length; i++) {
			disableWhenPause [i].SetActive (false);
		}
	}

	/// <summary>
	/// Marks a slot button red only when the slot holds a catalogue index from 0 to 6 and its price
	/// is strictly above the current gems. With 500 gems, a price of 600 turns red, while a price
	/// of 500 keeps ColorNormal. Real-money slots always keep ColorNormal.
	/// </summary>
	public void CheckColor()
	{
		for (int i = 0; i < ButtonScripts.Length; i++) {
			// Prices[Slots[i]] is read before the range checks, so Slots[i] must already be a
			// valid index into Prices.
			if(Prices[Slots[i]] >= Gems && Slots[i] >= 0 && Slots[i] <= 6 && Prices[Slots[i]] != Gems)
			{
				ButtonScripts[i].hover = Color.red;
				ButtonScripts[i].pressed = Color.red;
				ButtonScripts[i].disabledColor = Color.red;
			}
			else
			{
				ButtonScripts[i].hover = ColorNormal;
				ButtonScripts[i].pressed = ColorNormal;
				ButtonScripts[i].disabledColor = ColorNormal;
			}
		}
	}

	/// <summary>
	/// Locks the menu: the player's play-button coroutine is stopped and the menu buttons lose
	/// their input components. This means StartGame cannot fire a second time from the same
	/// buttons.
	/// </summary>
	public void StartGame()
	{
		PLayerScript.AufFlashenOhneSound();
		StartCoroutine(StartGameCycle());
		PLayerScript.StopCoroutine("PlayButton_Cycle");
		PLayerScript.StartGame();
		CamSource.PlayOneShot(GameStartSound);
		DeleteButtons();
		MenuScaleTweens[0].PlayReverse();
	}

	public void DisabelIngameShop()
	{
		ingameShop.SetActive (false);
	}

	public void DisableItems()
	{
		for (int i = 0; i < Slot_TweenScales.Length; i++) {
			Slot_TweenScales[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Strips the click, scale and NGUIControlls components from every menu button, leaving the
	/// visuals in place but unable to respond. NGUIControlls is optional; UIButton and
	/// UIButtonScale are destroyed unconditionally.
	/// </summary>
	public void DeleteButtons()
	{
		for (int i = 0; i < Menu_Buttons.Length; i++)
		{
			if(Menu_Buttons[i].GetComponent<NGUIControlls>() != null)
			{
				Destroy(Menu_Buttons[i].GetComponent<NGUIControlls>());
			}
			Destroy(Menu_Buttons[i].GetComponent<UIButton>());
			Destroy(Menu_Buttons[i].GetComponent<UIButtonScale>());

		}
	}

	public IEnumerator StartGameCycle()
	{
		if(MenuAlphaTweens[0] != null)
		{
			Destroy(MenuAlphaTweens[0].gameObject.GetComponent<UIButton>());
			Destroy(MenuAlphaTweens[0].gameObject.GetComponent<UIButtonScale>());
		}
		yield return new WaitForSeconds(0.2f);


	}

	public void RefreshStock()
	{
		// Replaces ItemStock with the saved array, so any change made in memory but not written by
		// SetStock is lost.
		ItemStock = CryptoPlayerPrefsX.GetIntArray("StockItems");
	}

	public void SetStock()
	{
		CryptoPlayerPrefsX.SetIntArray("StockItems", ItemStock);
	}

	public void RefreshGems()
	{
		Gems = CryptoPlayerPrefs.GetInt("DiamantenAll");
		Menu_TotalMoney.text = Gems.ToString();
	}

	public void Refund()
	{
		if (StaticManager.printsEnabled) {
			print ("Refunding....");
		}
	}

	/// <summary>
	/// Only acts when the replay panel is fully visible (alpha exactly 1) and canReplay is set. It
	/// flags the ReplayOrNot object tagged "Replay", then either opens pause window 2 when an ad
	/// can be shown or reloads the scene directly.
	/// </summary>
	public void Replay()
	{
		if (replayPanel.alpha != 1f || !canReplay) {
			return;
		}
		ReplayScript = GameObject.FindGameObjectWithTag ("Replay").GetComponent<ReplayOrNot> ();
		ReplayScript.isReplay = true;
		PauseMenu.GetInstance ().HidePauseButton ();
		if (GoogleAdmobBridge_My.GetInstance ().canShowAd) {
			PauseScreen_Manager.GetInstance ().openWindow (2);
		} else {
			StaticManager.ReloadScene ();
		}
	}

	/// <summary>
	/// Toggles the More object on and off six times, 0.2 s each way, so one run takes 2.4 s and
	/// always leaves it hidden.
	/// </summary>
	public IEnumerator MoreBlink()
	{
		if (blinkedPlayed == false) {
			yield break;
		}
		blinkedPlayed = false;
		if (StaticManager.printsEnabled) {
			print ("Blinken-----------------------------------");
		}
		for (int i = 0; i < 6; i++) {
			More.SetActive(true);
			yield return new WaitForSeconds(0.2f);
			More.SetActive(false);
			yield return new WaitForSeconds(0.2f);
		}
		blinkedPlayed = true;
	}

	/// <summary>
	/// Undoes the shop opening in reverse order, only when MenuNumber is 0. It hides the slot
	/// contents, shrinks slots from last to first with 0.2 s gaps, shrinks the gem label and icon,
	/// fades the shop and menu, and after one more second returns the player animator to non-menu
	/// state and asks PlayerRun to show its menu items. For other menu numbers it just resets the
	/// flag.
	/// </summary>
	public IEnumerator BackCycle()
	{
		if (backCyclePlayed == false) { 
			yield break;
		}
		backCyclePlayed = false;
		if (MenuNumber == 0) {
			BackButton_AplhaTween.PlayReverse();
			SetItemsActive(false);
			for (int i = Slot_TweenScales.Length-1; i > -1; i--) {
				if (StaticManager.printsEnabled) {
					print ((i).ToString());
				}
				Slot_TweenScales[i].PlayReverse();
				yield return new WaitForSeconds(0.2f);
				SlotName_TweenScales[i].PlayReverse();
				yield return new WaitForSeconds(0.2f);
				SlotPrice_TweenScales[i].PlayReverse();
			}
			PLayerScript.ResetItems();

			TressorLabel_ScaleTween.PlayReverse();
			yield return new WaitForSeconds(0.2f);
			TressorIcon_ScaleTween.PlayReverse();
			yield return new WaitForSeconds(0.2f);
			ShopWindow_AplhaTween.PlayReverse();
			EndScreenBackground_AplhaTween.PlayReverse();
			yield return new WaitForSeconds(0.2f);
			MenuAlphaTweens[0].PlayReverse();
			MenuAlphaTweens[1].PlayReverse();
			yield return new WaitForSeconds(1f);
			PlayerAnimator.SetBool ("IsInMenu", false);
			PLayerScript.StartCoroutine ("ShowMenuItems");
			
		}
		backCyclePlayed = true;

	}

	/// <summary>
	/// Switches every object of all three slots at once. ShopRefreshCycle later re-enables just the
	/// chosen one per slot.
	/// </summary>
	private void SetItemsActive(bool value)
	{
		for (int i = 0; i < Slot1Objects.Length; i++) {
			Slot1Objects[i].SetActive(value);
		}
		for (int i = 0; i < Slot2Objects.Length; i++) {
			Slot2Objects[i].SetActive(value);
		}
		for (int i = 0; i < Slot3Objects.Length; i++) {
			Slot3Objects[i].SetActive(value);
		}
	}

	/// <summary>
	/// For menu 0, sets the animator to menu state and fades in the end-screen background and shop
	/// start elements. For any other menu, removes the rank button's input components instead.
	/// </summary>
	public IEnumerator StartCycle()
	{
 		if (MenuNumber == 0) {
			PlayerAnimator.SetBool ("IsInMenu", true);
			EndScreenBackground_AplhaTween.PlayForward();
			for (int i = 0; i < ShopStart_AlphaTweens.Length; i++) {
				ShopStart_AlphaTweens [i].PlayForward ();
			}
			EndScreenBackground_AplhaTween.PlayForward ();
		} else {
			Destroy(RankButton_Object.GetComponent<UIButtonScale>());
			Destroy(RankButton_Object.GetComponent<UIButton>());
		}
		yield return new WaitForSeconds(0f);
	}

	/// <summary>
	/// Ignored while a slot refresh is still animating. It only stops ShopRefreshCycle when that
	/// cycle has already finished, so refreshCycleFinished is never left false by this stop.
	/// </summary>
	public void Back()
	{
		if (refreshCycleFinished == false) {
			return;
		}
		ShopIsShowing = false;
		StopCoroutine("ShopRefreshCycle");
		StartCoroutine ("BackCycle");
	}

	/// <summary>
	/// Stats are saved and the gem total refreshed before the gems are read, so the label starts
	/// from the stored value. The slot contents are filled by ShopStartCycle, which starts
	/// ShopRefreshCycle after its delay.
	/// </summary>
	public void ShowShop()
	{
		PLayerScript.SaveStats();
		PLayerScript.RefreshDiamatnetlTotal ();

		StartCoroutine ("StartCycle");
		ShopRefreshCycle ();
		RefreshGems();
		TressorLabel_UILabel.text = Gems.ToString();
		EndScreen_AplhaTween.PlayReverse ();
		ShopButton_AplhaTween.PlayReverse ();
		RankButton_AplhaTween.PlayReverse ();
		ShopWindow_AplhaTween.PlayForward ();
		ShopIsShowing = true;
		StartCoroutine ("ShopStartCycle");
		RefreshStock();
	}

	/// <summary>
	/// Opening sequence, started by name from ShowShop: waits 1 s, pops in the gem icon and then
	/// the label, and starts the slot refresh. After another 1.2 s it starts MoreBlink. Total time
	/// to the blink is 2.4 s.
	/// </summary>
	public IEnumerator ShopStartCycle()
	{
		if (startCycleFinished == false) {
			yield break;
		}
		startCycleFinished = false;
		yield return new WaitForSeconds (1f);
		TressorIcon_ScaleTween.PlayForward();
		yield return new WaitForSeconds (0.2f);
		TressorLabel_ScaleTween.PlayForward();
		yield return new WaitForSeconds (0.2f);
		
		StartCoroutine ("ShopRefreshCycle");
		yield return new WaitForSeconds (1.2f);
		StartCoroutine ("MoreBlink");
		startCycleFinished = true;
	}

	/// <summary>
	/// Asks GoogleIAB to buy the SKU at this index of Configuration.androidSkus. Gems are granted
	/// later by OnPurchaseCompleted, not here.
	/// </summary>
	private IEnumerator BuyCoroutine(int sku)
	{
		GoogleIAB.Instance().Purchase(Configuration.androidSkus[sku]);

		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Buys the item in the pressed slot. Catalogue indices 7 to 10 map to SKU indices 0 to 3 and
	/// need CanBuyAndroid. In test mode they all use SKU index 4.
	/// </summary>
	public void Buy(int ButtonNumber)
	{

		int currentn = Slots[ButtonNumber];
		RefreshGems();
		if (currentn <= 10 && currentn >= 7 && CanBuyAndroid) {
			if (Sync.isTest == false) {
				if (CanBuyAndroid ) {
					if(currentn == 7){
						StartCoroutine(BuyCoroutine(0));
					}

					if(currentn == 8){
						StartCoroutine(BuyCoroutine(1));
					}

					if(currentn == 9){
						StartCoroutine(BuyCoroutine(2));
					}

					if(currentn == 10){
						StartCoroutine(BuyCoroutine(3));
					}
				}
			} else {
				StartCoroutine(BuyCoroutine(4));

			}
		}

		// Gem items whose price fits are bought here: stock goes up by one and is saved, the price
		// is subtracted, the new total is saved, and BuyFade animates the label down. For indices
		// 7 to 10 this branch only plays the buy sound.
		if (Prices[currentn] <= Gems) {
			RefreshStock();
			if (currentn <= 10 && currentn >= 7) {
			} else {
				ItemStock[currentn]++;
				SetStock();
				if(ButtonNumber >= 7 && ButtonNumber <= 10)
				{
					// StockLabels is indexed by the pressed button, and the shown count is read
					// back through Slots, so it reflects the stock just saved.
					StockLabels[ButtonNumber].text = string.Empty;
				}
				else
				{
					StockLabels[ButtonNumber].text = ItemStock[Slots[ButtonNumber]].ToString();
				}
				Gems -= (int)Prices[currentn];
				CryptoPlayerPrefs.SetInt("DiamantenAll", Gems);
				StartCoroutine("BuyFade", false);

				if (StaticManager.printsEnabled) {
					print ("Bought: " + Names [currentn].ToString ());
				}

				GoogleAnalytics.Instance.LogEvent (Configuration.shopTag, "Bought Item: " + Names [currentn].ToString (), string.Empty, 0);
			}
			CamSource.PlayOneShot(BuySound);
		} else if(currentn <= 5 && currentn >= 0){
			CamSource.PlayOneShot(BuyFailSound);
		}
		// Recolours buttons against the gem total after this purchase.
		CheckColor();
	}
	
	/// <summary>
	/// Pulses the gem label and counts it from its displayed value to Gems. Gain false tweens the
	/// colour from Green to red (a spend); true keeps it Green. The scale and colour tweens reverse
	/// themselves on finish through the added callbacks.
	/// </summary>
	private IEnumerator BuyFade(bool Gain)
	{
		PLayerScript.AufFlashenOhneSound();
		RefreshGems ();
		PLayerScript.RefreshDiamatnetlTotal ();

		TressorLabel_ScaleTween.from = new Vector3(1f,1f,1f);
		TressorLabel_ScaleTween.to = TressorLabelBig_Vector3;
		TressorLabel_ScaleTween.duration = 0.5f;
		TressorLabel_ScaleTween.AddOnFinished(TressorLabel_ScaleTween.PlayReverse);
		TressorLabel_ScaleTween.PlayForward();
		TressorLabel_TweenColor.duration = 0.5f;
		if(Gain == false)
		{
			TressorLabel_TweenColor.from = Green;
			TressorLabel_TweenColor.to = Color.red;
		}
		else
		{
			TressorLabel_TweenColor.from = Green;
			TressorLabel_TweenColor.to = Green;
		}
		TressorLabel_TweenColor.AddOnFinished(TressorLabel_TweenColor.PlayReverse);
		TressorLabel_TweenColor.PlayForward();
		// The label must hold a parseable number here. ShowShop and Buy keep it numeric by writing
		// Gems or its counted value into it.
		float startValue = float.Parse (TressorLabel_UILabel.text);
		float endValue = (float)Gems;
		float lengthInSec = 0.5f;
		// t advances by deltaTime / 0.5 per frame, so the count lasts about half a second. For
		// example, from 1200 to 1000 at 60 fps the label steps roughly 7 gems per frame.
		for (var t = 0.0; t <= 1; t += Time.deltaTime * 1 / lengthInSec)
		{
			TressorLabel_UILabel.text = Mathf.RoundToInt(Mathf.Lerp(startValue, endValue, (float)t)).ToString();
			yield return new WaitForEndOfFrame();
		}
		// Clamp the value to the correct to value once the loop is finished.
		TressorLabel_UILabel.text = Mathf.RoundToInt(endValue).ToString();

	}

	/// <summary>
	/// Fills each slot in turn: shows only the chosen object, sets the stock text (blank for
	/// indices 7 to 10), then the name and the price or price text with the matching icon. Each
	/// slot's scale tweens restart from the beginning, with 0.2 s between steps. Back, SwipeNext
	/// and SwipeBack refuse to act until refreshCycleFinished is true again.
	/// </summary>
	public IEnumerator ShopRefreshCycle()
	{
		if (refreshCycleFinished == false) {
			yield break;
		}
		refreshCycleFinished = false;
		// choosen carries the slot's catalogue index. It is assigned only for i 0 to 2, so
		// Slot_TweenScales is expected to have three entries.
		int choosen = 0;
		for (int i = 0; i < Slot_TweenScales.Length; i++) {
			if (i == 0) {
				choosen = Slots[0];
				for (int j = 0; j < Slot1Objects.Length; j++) {
					if (j == choosen) {
						Slot1Objects[j].gameObject.SetActive(true);
					} else {
						Slot1Objects[j].gameObject.SetActive (false);
					}
				}
			}
			if (i == 1) {
				choosen = Slots[1];
				for (int j = 0; j < Slot2Objects.Length; j++) {
					if (j == choosen) {
						Slot2Objects[j].gameObject.SetActive(true);
					} else {
						Slot2Objects[j].gameObject.SetActive (false);
					}
				}
			}
			if (i == 2) {
				choosen = Slots[2];
				for (int j = 0; j < Slot3Objects.Length; j++) {
					if (j == choosen) {
						Slot3Objects[j].gameObject.SetActive(true);
					} else {
						Slot3Objects[j].gameObject.SetActive (false);
					}
				}
			}
			if(choosen >= 7 && choosen <= 10)
			{
				StockLabels[i].text = string.Empty;
			}
			else
			{
				StockLabels[i].text = ItemStock[Slots[i]].ToString();
			}
			// PlayForward, ResetToBeginning, PlayForward restarts the tween from its start even if
			// it was already played or mid-way.
			Slot_TweenScales[i].PlayForward();
			Slot_TweenScales[i].ResetToBeginning();
			Slot_TweenScales[i].PlayForward();
			yield return new WaitForSeconds(0.2f);
			SlotName_UILabels[i].text = Names[choosen];
			SlotName_TweenScales[i].PlayForward();
			SlotName_TweenScales[i].ResetToBeginning();
			SlotName_TweenScales[i].PlayForward();
			yield return new WaitForSeconds(0.2f);
			// Real-money items show the "euro" sprite, shifted further left, plus the store's
			// currency symbol. Gem items show "stats_crystal" and no symbol.
			if(choosen >= 7 && choosen <= 10)
			{
				SlotCrystalSprites_UISprites[i].spriteName = "euro";
				SlotCrystalSprites_UISprites[i].transform.localPosition = new Vector3(-160.8f,0f,0f);
				SlotSymbol_UILabels[i].text = symbol;
			}
			else
			{
				SlotCrystalSprites_UISprites[i].spriteName = "stats_crystal";
				SlotCrystalSprites_UISprites[i].transform.localPosition = new Vector3(-116.1f,0f,0f);
				SlotSymbol_UILabels[i].text = string.Empty;
			}
			if(Prices[choosen] != -1f)
			{
				SlotPrices_UILabels[i].text = Prices[choosen].ToString();
			}
			else
			{
				SlotPrices_UILabels[i].text = PricesNames[choosen].ToString();
			}
			SlotPrice_TweenScales[i].ResetToBeginning();
			SlotPrice_TweenScales[i].PlayForward();
		}
		if (MenuNumber==0) {
			BackButton_AplhaTween.PlayForward();
		}
		refreshCycleFinished = true;
	}

	public void ShowRank()
	{
		GoogleAdmobBridge_My.GetInstance().ShowRanks();
	}

	public void ShowRatings()
	{
		Application.OpenURL(Configuration.googlePlayUrl);
	}

	/// <summary>
	/// Advances every slot by three catalogue entries and wraps past the end. With 11 names, slots
	/// {6,7,8} become {9,10,11}, and 11 wraps to 0, giving {9,10,0}.
	/// </summary>
	public void SwipeNext()
	{
		if (refreshCycleFinished == false) {
			return;
		}

		CamSource.PlayOneShot(SwipeSound);

		if (StaticManager.printsEnabled) {
			print ("Next Page");	
		}
		for (int i = 0; i < Slots.Length; i++) {
			Slots[i] += 3;

			if(Slots[i] >= Names.Length)
			{
				Slots[i] = (Slots[i] - Names.Length);
			}
		}

		StartCoroutine ("ShopRefreshCycle");
	}

	/// <summary>
	/// Moves every slot back three entries and wraps below zero. With 11 names, {0,1,2} become
	/// {-3,-2,-1}, then {8,9,10}.
	/// </summary>
	public void SwipeBack()
	{
		if (refreshCycleFinished == false) {
			return;
		}

		CamSource.PlayOneShot(SwipeSound);

		if (StaticManager.printsEnabled) {
			print ("Previous Page");	
		}
		for (int i = 0; i < Slots.Length; i++) {
			Slots[i] -= 3;

			if(Slots[i] < 0)
			{
				Slots[i] = (Slots[i] + Names.Length);
			}
			if (StaticManager.printsEnabled) {
				print (Slots[i].ToString());
			}
		}

		StartCoroutine ("ShopRefreshCycle");
	}

	/// <summary>
	/// Keyboard paging while the shop is open: A goes back a page, D goes forward.
	/// </summary>
	void Update()
	{
		if (ShopIsShowing) {
			if (Input.GetKeyDown (KeyCode.A)) {
				SwipeBack ();
			}
			if (Input.GetKeyDown (KeyCode.D)) {
				SwipeNext ();
			}
		}
	}

	public void HideRankButton()
	{
		if (ShopIsShowing) {
			RankButton_Object.SetActive (false);
		}
	}

	/// <summary>
	/// A left swipe shows the next page and a right swipe the previous one, only while the shop is
	/// showing.
	/// </summary>
	private void On_SwipeEnd(Gesture gesture)
	{
		if (ShopIsShowing) {
			if (gesture.swipe == EasyTouch.SwipeType.Left) {
				SwipeNext ();
			}
			
			if (gesture.swipe == EasyTouch.SwipeType.Right) {
				SwipeBack ();
			}
		}
		
	}

	/// <summary>
	/// Subscribes to EasyTouch swipes and every GoogleIABAgent event. OnDisable removes the same
	/// handlers, so re-enabling does not double-subscribe.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		GoogleIABAgent.OnBillingSupported += OnBillingSupported;
		GoogleIABAgent.OnSubscriptionSupported += OnSubscriptionSupported;
		GoogleIABAgent.OnItemDataReady += OnItemDataReady;
		GoogleIABAgent.OnItemDataFailed += OnItemDataFailed;
		GoogleIABAgent.OnOwnedItemReported += OnOwnedItemReported;
		GoogleIABAgent.OnPurchaseCompleted += OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed += OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled += OnPurchaseCancelled;
		GoogleIABAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
		GoogleIABAgent.OnPurchaseCancelledByGoogle += OnPurchaseCancelledByGoogle;
		GoogleIABAgent.OnItemConsumed += OnItemConsumed;
		GoogleIABAgent.OnItemFailedToConsume += OnItemFailedToConsume;
		GoogleIABAgent.OnReceiptPosted += OnReceiptPosted;
		GoogleIABAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;


	}
	

	void OnDisable()
	{
		UnsubscribeEvent();
		GoogleIABAgent.OnBillingSupported -= OnBillingSupported;
		GoogleIABAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
		GoogleIABAgent.OnItemDataReady -= OnItemDataReady;
		GoogleIABAgent.OnItemDataFailed -= OnItemDataFailed;
		GoogleIABAgent.OnOwnedItemReported -= OnOwnedItemReported;
		GoogleIABAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed -= OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
		GoogleIABAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
		GoogleIABAgent.OnPurchaseCancelledByGoogle -= OnPurchaseCancelledByGoogle;
		GoogleIABAgent.OnItemConsumed -= OnItemConsumed;
		GoogleIABAgent.OnItemFailedToConsume -= OnItemFailedToConsume;
		GoogleIABAgent.OnReceiptPosted -= OnReceiptPosted;
		GoogleIABAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;

	}
	
	private void UnsubscribeEvent()
	{
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;

	}

	private void OnBillingSupported(bool supported, string response){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnBillingSupported: supported -> " + supported + ", response -> " + response);

		CanBuyAndroid = supported;
	}
	
	private void OnSubscriptionSupported(bool supported, string response){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response);
	}
	
	/// <summary>
	/// Reads each configured SKU's store price, drops its last character and stores the rest in
	/// PricesNames 7 to 10. For example, a formatted price of "1,99€" is stored as "1,99". The
	/// first SKU's last character also becomes the shown currency symbol. This assumes the
	/// formatted price is non-empty and ends with the symbol.
	/// </summary>
	private void OnItemDataReady(){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnItemDataReady() Fired.");

		for(int i = 0; i < Configuration.androidSkus.Length; i++){
			var item = GoogleIAB.Instance().GetItemInfo(Configuration.androidSkus[i]);

			string price = item.formattedPrice;
			
			price = price.Remove(price.Length-1);
			
			if (_debug) Debug.Log(String.Format("GOT ITEM => {0} with {1}", item.title, item.formattedPrice));
		
			switch (i)
			{
				case 0:
					symbol = item.formattedPrice[item.formattedPrice.Length-1].ToString();
					
					PricesNames[7] = price;
				break;
				case 1:
					PricesNames[8] = price;
					break;
				case 2:
					PricesNames[9] = price;
					break;
				case 3:
					PricesNames[10] = price;
					break;



				default:
					break;
			}

		
		
		}
	}
	
	private void OnItemDataFailed(string err){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnItemDataFailed Fired. Err -> " + err);
	}
	
	private void OnOwnedItemReported(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnOwnedItemReported(" + sku + ") Fired.");
	}
	
	/// <summary>
	/// Grants gems by SKU: androidSkus 0 to 3 give 10000, 25000, 50000 and 100000. In test mode the
	/// test SKU also gives 10000. Each grant saves the total, animates the label as a gain and
	/// queues the purchase flash. The SKU is consumed at the end in every case, so it can be bought
	/// again.
	/// </summary>
	private void OnPurchaseCompleted(GoogleIABReceipt receipt){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnPurchaseCompleted Fired. { \n" +
		                             "  sku -> " + receipt.sku + ", \n" +
		                             "  purchaseTime -> " + receipt.purchaseTime + ", \n" +
		                             "  orderId -> " + receipt.orderId + ", \n" +
		                             "  purchaseToken -> " + receipt.purchaseToken + ", \n" +
		                             "  purchaseState -> " + receipt.purchaseState + ", \n" +
		                             "  packageName -> " + receipt.packageName + ", \n" +
		                             "  originalJson -> " + receipt.originalJson + ", \n" +
		                             "  developerPayload -> " + receipt.developerPayload + ", \n" +
		                             "  data -> " + receipt.data + "\n}\n");

		var sku = receipt.sku;

		if(StaticManager.printsEnabled)
			Debug.Log("BOUGHT => " + sku);

		GoogleAnalytics.Instance.LogEvent (Configuration.shopTag, "Bought InApp Item: " + sku, string.Empty, 0);

			if (Sync.isTest && sku == "android.test.purchased") {
				Gems += 10000;
				
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Gems);
				StartCoroutine("BuyFade", true);
				EnablePurchaseBlitz();
			}
			if (sku == Configuration.androidSkus[0]) {
				Gems += 10000;
				
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Gems);
				StartCoroutine("BuyFade", true);
				EnablePurchaseBlitz();
			}
			if (sku == Configuration.androidSkus[1]) {
				Gems += 25000;
				
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Gems);
				StartCoroutine("BuyFade", true);
				EnablePurchaseBlitz();
			}
			if (sku == Configuration.androidSkus[2]) {
				Gems += 50000;
				
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Gems);
				StartCoroutine("BuyFade", true);
				EnablePurchaseBlitz();
			}
			if (sku == Configuration.androidSkus[3]) {
				Gems += 100000;
				
				CryptoPlayerPrefs.SetInt ("DiamantenAll", Gems);
				StartCoroutine("BuyFade", true);
				EnablePurchaseBlitz();
			}

		// Consume runs even for SKUs that matched none of the grants above.
		GoogleIAB.Instance().Consume(sku);
	}
	
	private void OnPurchaseFailed(string sku, string err){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
	}
	
	private void OnPurchaseCancelled(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
	}
	
	private void OnItemAlreadyOwned(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnItemAlreadyOwned(" + sku + ") Fired.");
	}
	
	private void OnPurchaseCancelledByGoogle(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnPurchaseCancelledByGoogle: sku -> " + sku);
	}
	
	private void OnItemConsumed(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnItemConsumed(" + sku + ") Fired.");
	}
	
	private void OnItemFailedToConsume(string sku){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnItemFailedToConsume(" + sku + ") Fired.");
	}
	
	private void OnReceiptPosted(string response){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnReceiptPosted Fired. Server Response: " + response);
	}
	
	private void OnFailedToPostReceipt(string err){
		if (_debug) Debug.Log(this.GetType().ToString() + " - OnFailedToPostReceipt Fired. Err: " + err);
	}

	///////////////////////Giving In-App purchases in background////////////////////////////

	private void EnablePurchaseBlitz(){
		// Marks that a purchase needs its flash replayed on the next focus, pause or quit, and
		// plays it now.
		this.boughtsomething = true;
		StartCoroutine(PurchaseBlitz());
	}

	private void purchaseFailedEvent(string error, int response){
		if (StaticManager.printsEnabled) {
			Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
		}
	}
	
	private void consumePurchaseFailedEvent(string error){
		if (StaticManager.printsEnabled) {
			Debug.Log("consumePurchaseFailedEvent: " + error);
		}
	}

	/// <summary>
	/// Waits one frame, then flashes the player and plays the buy sound. boughtonce drops a second
	/// call that arrives during that frame, so two grants in one frame give one flash.
	/// </summary>
	public IEnumerator PurchaseBlitz(){
		if(!boughtonce){
			boughtonce = true;
			yield return null;
			PLayerScript.AufFlashenOhneSound();
			CamSource.PlayOneShot(BuySound);
			boughtonce = false;
		}
	}

	/// <summary>
	/// On focus, pause or quit, a pending purchase flash runs once and the pending flag is cleared.
	/// </summary>
	private void OnApplicationFocus (bool focusStatus)
	{
		if(boughtsomething){
			StartCoroutine(PurchaseBlitz());
			boughtsomething = false;
		}

	}

	private void OnApplicationQuit ()
	{
		if(boughtsomething){
			StartCoroutine(PurchaseBlitz());
			boughtsomething = false;
		}

	}

	private void OnApplicationPause (bool pauseStatus)
	{
		if(boughtsomething){
			StartCoroutine(PurchaseBlitz());
			boughtsomething = false;
		}

	}
}
