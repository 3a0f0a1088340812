/*
 * Runs one round of the game. After StartGame sets GameIsRunning, Update moves the runner forward
 * each frame, turns the shared tile rotation a quarter turn per swipe or A/D key, eases the body's
 * height toward the ground or flying level, and drains Fuel while an ability is on. Verwandeln
 * picks a suit and fills Fuel, and the suit decides which ability call does anything. When UseFuel
 * finds the tank empty, it ends every ability and falls back to Normalo. Time.timeScale is set by
 * TimeSpeedUp, by the slow-motion calls and by Verreckt, which ends the run once, saves the stats
 * and fades in the end screen.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The player: runs forward along the beam, turns the beam on a swipe, wears suits and uses their
/// abilities, spawns the hazards that follow the player, dies, and saves the run's stats once.
/// </summary>
public class PlayerRun : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so GetInstance gives null until a PlayerRun has woken, and the last one to
	/// wake wins.
	/// </summary>
	static PlayerRun instance;
	/// <summary>
	/// Raised after the turn has started: R for a right swipe, L for a left one. With no
	/// subscriber, nothing is called.
	/// </summary>
	public static Action SwipeL, SwipeR;

	[Header("RUN")]
	public float Speed = 5f;
	/// <summary>
	/// Every SpeedUpEvery seconds of scaled time, SpeedScale grows by this step up to MaxTimeScale:
	/// going from 1 to 1.5 takes 25 steps, or 125 scaled seconds.
	/// </summary>
	public float SpeedUpStep = 0.02f;
	public float SpeedUpEvery = 5f;
	public float MaxTimeScale = 1.5f;
	/// <summary>
	/// Multiplies the speed-up scale while slow motion is on: at a SpeedScale of 1.2 the time scale
	/// becomes 0.6.
	/// </summary>
	public float SlowMotionScale = 0.5f;
	public float BigTime = 10f;
	public float FlyHeight = 2f;
	[Header("FUEL")]
	public float MaxFuel = 100f;
	/// <summary>
	/// Fuel per second while flying, sucking or in slow motion, so a full tank of 100 lasts 5
	/// seconds. TankFuelUse is also per second (20 seconds from full), while the rocket and fire
	/// costs are paid per use (5 volleys or 20 shots from full).
	/// </summary>
	public float FuelUse = 20f;
	public float TankFuelUse = 5f;
	public float RocketFuelUse = 20f;
	public float FireFuelUse = 5f;
	public float Fuel;
	public int StealAmount = 10;

	public bool isBig, isDead, isVerwandelt, GameIsRunning, isFlying, isTank, isGrounded;
	public bool CopterAlive, QuallenSpawned, SandwhichComplete = true, KickBack;
	public ItemPopUp.ItemTypes CurrentAnzugType = ItemPopUp.ItemTypes.Normalo;
	/// <summary>
	/// RocketFire fires at each filled slot and empties it; slots whose object has gone inactive
	/// are cleared before firing.
	/// </summary>
	public Transform[] TargetForRocket = new Transform[3];
	public Rigidbody PlayerRig;
	public Animation Plus1, Plus5, Plus25, Plus50;

	public Menu MenuScript;
	public EndScreenServer EndScreenScript;
	public PauseMenu PauseScript;
	public Shop_IngamGUICentral IngameShopScript;
	public WalkSounds WalkScript;
	public UILabel TotalLabel;
	public TweenAlpha FlashTween;
	public Animation CameraAnimation;
	public AudioSource Source;
	public AudioClip FlashSound, RocketSound, CautionSound, MiniStompSound;
	public GameObject SaugTriggerObject;
	public GameObject ZerberstTrigger;
	public GameObject TankTrigger;

	public float RunTime;
	/// <summary>
	/// StatsSaved makes SaveStats add a run's totals only once.
	/// </summary>
	bool LockLeftSide, Saugen, SlowMotion, StatsSaved;
	/// <summary>
	/// GroundY is the height the runner starts at, taken in Start, and is the base of the height
	/// easing in Update.
	/// </summary>
	float SpeedScale = 1f, GroundY;

	public static PlayerRun GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		// Creates the StockItems array, all zeros with one entry per end-screen name, only when
		// none is stored. EndScreenScript must already be assigned at this point.
		if (CryptoPlayerPrefsX.GetIntArray("StockItems").Length == 0)
		{
			CryptoPlayerPrefsX.SetIntArray("StockItems", new int[EndScreenScript.Names.Length]);
		}
	}

	void Start()
	{
		GroundY = transform.position.y;
		// Subscribed once here and removed in OnDisable.
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		// On a replay the play-button pulse is skipped: the end-screen buttons are deleted, the
		// menu tween plays back and the countdown object appears.
		if (ReplayOrNot.GetInstance() != null && ReplayOrNot.GetInstance().isReplay)
		{
			EndScreenScript.DeleteButtons();
			EndScreenScript.MenuScaleTweens[0].PlayReverse();
			EndScreenScript.countdownObj.SetActive(true);
		}
		else
		{
			StartCoroutine("PlayButton_Cycle");
		}
	}

	void OnDisable()
	{
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	public IEnumerator PlayButton_Cycle()
	{
		// Pulses the play button every 2 scaled seconds until GameIsRunning turns true.
		while (!GameIsRunning)
		{
			WalkScript.PlayButtonLarge();
			yield return new WaitForSeconds(2f);
		}
	}

	public void StartGame()
	{
		GameIsRunning = true;
		RunTime = 0f;
		PauseScript.ShowPauseButton();
		// GameIsRunning is set before ResumeTimeSpeedUp, which starts the speed-up loop only for a
		// running game.
		ResetItems();
		ResumeTimeSpeedUp();
	}

	void Update()
	{
		// Nothing moves, turns or burns fuel before the start or after death.
		if (!GameIsRunning || isDead)
			return;
		RunTime += Time.deltaTime;
		// A kinematic body is the developer console's freeze: it holds the runner still.
		if (!PlayerRig.isKinematic)
			transform.position += Vector3.forward * Speed * Time.deltaTime;
		// A sends a Right swipe (a turn of -90 degrees) and D sends a Left one.
		if (Input.GetKeyDown(KeyCode.A))
			Swipe(EasyTouch.SwipeType.Right);
		if (Input.GetKeyDown(KeyCode.D))
			Swipe(EasyTouch.SwipeType.Left);
		// Ground check: a 1-unit ray straight down from the pivot.
		isGrounded = Physics.Raycast(transform.position, Vector3.down, 1f);
		// Height is eased only while the body is neither kinematic nor under gravity, so once Gap
		// turns gravity on, the body falls freely.
		if (!PlayerRig.isKinematic && !PlayerRig.useGravity)
		{
			Vector3 pos = transform.position;
			// Climbs or sinks at 5 units per scaled second: with a FlyHeight of 2, the rise takes
			// 0.4 seconds.
			pos.y = Mathf.MoveTowards(pos.y, GroundY + (isFlying ? FlyHeight : 0f), 5f * Time.deltaTime);
			transform.position = pos;
		}
		// Flying, sucking and slow motion share one FuelUse rate and are not added together; the
		// tank's lower rate applies only when none of them is on.
		if (isFlying || Saugen || SlowMotion)
			UseFuel(FuelUse * Time.deltaTime);
		else if (isTank)
			UseFuel(TankFuelUse * Time.deltaTime);
	}

	void UseFuel(float amount)
	{
		// Fuel at or below zero is set to 0, all abilities end, and the suit drops back to Normalo
		// with the tank trigger off.
		Fuel -= amount;
		if (Fuel > 0f)
			return;
		Fuel = 0f;
		EndAbilities();
		isVerwandelt = false;
		isTank = false;
		TankTrigger.SetActive(false);
		CurrentAnzugType = ItemPopUp.ItemTypes.Normalo;
	}

	void EndAbilities()
	{
		FlyEnd();
		SaugenEnde();
		TimeEnd();
	}

	void On_SwipeEnd(Gesture gesture)
	{
		// With the left side locked, a swipe that starts left of mid-screen is dropped: on a
		// screen 1080 pixels wide, that is any start x below 540.
		if (LockLeftSide && gesture.startPosition.x < Screen.width / 2f)
			return;
		Swipe(gesture.swipe);
	}

	void Swipe(EasyTouch.SwipeType type)
	{
		// Swipe types other than Left and Right do nothing.
		if (!GameIsRunning || isDead)
			return;
		if (type == EasyTouch.SwipeType.Right)
		{
			Turn(-90f);
			if (SwipeR != null)
				SwipeR();
		}
		if (type == EasyTouch.SwipeType.Left)
		{
			Turn(90f);
			if (SwipeL != null)
				SwipeL();
		}
	}

	void Turn(float angle)
	{
		TweenRotation rotation = StaticManager.globalTileRotation;
		Vector3 current = rotation.transform.localEulerAngles;
		// While the tween is still enabled, the new angle builds on its pending target rather than
		// the current angle, so quick swipes add up. For example, halfway through a turn from 0 to
		// 90, at z 40, another left swipe tweens from 40 to 180.
		float from = rotation.isActiveAndEnabled ? rotation.to.z : current.z;
		rotation.from = current;
		rotation.to = new Vector3(current.x, current.y, from + angle);
		rotation.ResetToBeginning();
		rotation.PlayForward();
	}

	public void LockLeft()
	{
		LockLeftSide = true;
	}

	public void UnlockLeft()
	{
		LockLeftSide = false;
	}

	public IEnumerator TimeSpeedUp()
	{
		while (GameIsRunning && !isDead)
		{
			// WaitForSeconds counts scaled time, so each step comes sooner in real time as the
			// time scale grows, and slow motion stretches it.
			yield return new WaitForSeconds(SpeedUpEvery);
			SpeedScale = Mathf.Min(SpeedScale + SpeedUpStep, MaxTimeScale);
			ApplyTimeScale();
		}
	}

	void ApplyTimeScale()
	{
		// Slow motion multiplies the current speed-up scale instead of replacing it.
		Time.timeScale = SlowMotion ? SpeedScale * SlowMotionScale : SpeedScale;
	}

	public void StopTimeSpeedUp()
	{
		StopCoroutine("TimeSpeedUp");
	}

	public void ResumeTimeSpeedUp()
	{
		// Stops the loop first so that two speed-up loops never run together.
		StopCoroutine("TimeSpeedUp");
		if (GameIsRunning && !isDead)
			StartCoroutine("TimeSpeedUp");
	}

	public void GemUp()
	{
		Plus1.Play();
	}

	/// <summary>
	/// The +5, +25 and +50 calls play their animation and add that many items through the menu;
	/// GemUp only plays its animation.
	/// </summary>
	public void AddPlus5()
	{
		Plus5.Play();
		MenuScript.AddItem(5);
	}

	public void AddPlus25()
	{
		Plus25.Play();
		MenuScript.AddItem(25);
	}

	public void AddPlus50()
	{
		Plus50.Play();
		MenuScript.AddItem(50);
	}

	public void AufFlashen()
	{
		AufFlashenOhneSound();
		Source.PlayOneShot(FlashSound);
	}

	public void AufFlashenOhneSound()
	{
		// Resetting before playing restarts the flash from its beginning even while an earlier one
		// is still fading.
		FlashTween.ResetToBeginning();
		FlashTween.PlayForward();
	}

	public void AufFlashenUndShake(bool strong)
	{
		AufFlashen();
		CameraAnimation.Play(strong ? "ShakeStrong" : "Shake");
	}

	public void AufFlashRocket()
	{
		AufFlashenOhneSound();
		Source.PlayOneShot(RocketSound);
	}

	public void PlayCaution()
	{
		StaticManager.globalCautionParticle.Play();
		Source.PlayOneShot(CautionSound);
	}

	public void PlayMiniStompSound()
	{
		Source.PlayOneShot(MiniStompSound);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Fail"))
			Verreckt();
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Fail"))
			Verreckt();
	}

	public void Verreckt()
	{
		// Ends the run only once; later hits return here, as do all hits while the manager's
		// cantDie is set.
		if (isDead || StaticManager.GetManager().cantDie)
			return;
		isDead = true;
		GameIsRunning = false;
		StopTimeSpeedUp();
		// Abilities end before the time scale is forced to 1, because TimeEnd would otherwise set
		// it back to the speed-up value.
		EndAbilities();
		Time.timeScale = 1f;
		if (KickBack)
		{
			PlayerRig.isKinematic = false;
			// An impulse of 5 back and 5 up, applied only with KickBack and after the body is made
			// non-kinematic.
			PlayerRig.AddForce((Vector3.back + Vector3.up) * 5f, ForceMode.Impulse);
		}
		MenuScript.Verkackt();
		// SaveStats needs isDead, which is set above; without it, nothing is saved.
		SaveStats();
		GoogleAdmobBridge_My.GetInstance().Submit(MenuScript.Gamas, RunTime);
		PauseScript.HidePauseButton();
		StartCoroutine(ShowEndScreen());
	}

	IEnumerator ShowEndScreen()
	{
		ShowEndScreenButtons();
		// Fades the replay panel in by unscaled time, taking about one second from zero, and
		// allows a replay only once it is fully visible.
		while (EndScreenScript.replayPanel.alpha < 1f)
		{
			EndScreenScript.replayPanel.alpha += Time.unscaledDeltaTime;
			yield return null;
		}
		EndScreenScript.canReplay = true;
	}

	public void Gap(bool fromAbove)
	{
		// A flying runner passes over gaps; otherwise gravity is turned on so the body drops as
		// the run ends.
		if (isFlying || isDead)
			return;
		PlayerRig.isKinematic = false;
		PlayerRig.useGravity = true;
		Verreckt();
	}

	public void SaveStats()
	{
		if (StatsSaved || !isDead)
			return;
		StatsSaved = true;
		// Adds the run's Gamas to the stored total and raises the high score and longest time when
		// beaten: a stored total of 120 plus a run of 30 gems stores 150.
		CryptoPlayerPrefs.SetInt("DiamantenAll", CryptoPlayerPrefs.GetInt("DiamantenAll") + MenuScript.Gamas);
		if (MenuScript.Gamas > CryptoPlayerPrefs.GetInt("DiamantenHighScore"))
			CryptoPlayerPrefs.SetInt("DiamantenHighScore", MenuScript.Gamas);
		if (RunTime > CryptoPlayerPrefs.GetFloat("LongestTime"))
			CryptoPlayerPrefs.SetFloat("LongestTime", RunTime);
	}

	public void RefreshDiamatnetlTotal()
	{
		TotalLabel.text = CryptoPlayerPrefs.GetInt("DiamantenAll").ToString();
	}

	public void Verwandeln(ItemPopUp.ItemTypes type, bool instant, bool fromShop)
	{
		// A sandwich only restarts GrowUp, so a second sandwich gives a fresh BigTime, and the
		// suit and fuel stay as they were.
		if (type == ItemPopUp.ItemTypes.Sandwich)
		{
			StopCoroutine("GrowUp");
			StartCoroutine("GrowUp");
			return;
		}
		// Every other item ends the old suit's abilities before switching, then fills the fuel for
		// the new suit.
		EndAbilities();
		isVerwandelt = true;
		CurrentAnzugType = type;
		isTank = type == ItemPopUp.ItemTypes.TankSuit;
		TankTrigger.SetActive(isTank);
		Fuel = MaxFuel;
		AufFlashen();
	}

	public void AddFuel(ItemPopUp.ItemTypes fillUp)
	{
		// Only a refill in the current suit's colour fills the tank; any other refill leaves Fuel
		// unchanged.
		if (fillUp == ItemPopUp.ItemTypes.FillUp_Red && CurrentAnzugType == ItemPopUp.ItemTypes.FireSuit
			|| fillUp == ItemPopUp.ItemTypes.FillUp_Blue && CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit
			|| fillUp == ItemPopUp.ItemTypes.FillUp_Yellow && CurrentAnzugType == ItemPopUp.ItemTypes.BlackMesa
			|| fillUp == ItemPopUp.ItemTypes.FillUp_Gold && CurrentAnzugType == ItemPopUp.ItemTypes.Rocket
			|| fillUp == ItemPopUp.ItemTypes.FillUp_Violett && CurrentAnzugType == ItemPopUp.ItemTypes.TimeSuit)
		{
			Fuel = MaxFuel;
		}
	}

	public void FlyStart()
	{
		// Flying starts only in the AirSuit, with fuel left, during a running game; Update then
		// burns fuel and raises the body.
		if (CurrentAnzugType == ItemPopUp.ItemTypes.AirSuit && Fuel > 0f && GameIsRunning)
			isFlying = true;
	}

	public void FlyEnd()
	{
		isFlying = false;
	}

	public void SaugenStart()
	{
		// Sucking needs the BlackMesa suit with fuel left during a running game, and keeps the
		// trigger object on until SaugenEnde.
		if (CurrentAnzugType != ItemPopUp.ItemTypes.BlackMesa || Fuel <= 0f || !GameIsRunning)
			return;
		Saugen = true;
		SaugTriggerObject.SetActive(true);
	}

	public void SaugenEnde()
	{
		Saugen = false;
		SaugTriggerObject.SetActive(false);
	}

	public void TimeStart()
	{
		if (CurrentAnzugType != ItemPopUp.ItemTypes.TimeSuit || Fuel <= 0f || !GameIsRunning)
			return;
		SlowMotion = true;
		ApplyTimeScale();
	}

	public void TimeEnd()
	{
		// Returns early when slow motion is off, so ending abilities does not rewrite
		// Time.timeScale.
		if (!SlowMotion)
			return;
		SlowMotion = false;
		ApplyTimeScale();
	}

	public void RocketFire()
	{
		if (CurrentAnzugType != ItemPopUp.ItemTypes.Rocket || Fuel <= 0f || isDead)
			return;
		// Slots whose target went inactive are cleared first; each remaining slot gets a rocket
		// from one unit above the runner, aimed at its target.
		CheckRocketSuitTargets();
		for (int i = 0; i < TargetForRocket.Length; i++)
		{
			if (TargetForRocket[i] == null)
				continue;
			Vector3 start = transform.position + Vector3.up;
			GameObject rocket = StaticManager.rocketPool.FastInstantiate(start, Quaternion.LookRotation(TargetForRocket[i].position - start), null);
			Rockets rocketScript = rocket.GetComponent<Rockets>();
			rocketScript.Target = TargetForRocket[i];
			rocketScript.Player = transform;
			TargetForRocket[i] = null;
		}
		// The fuel is paid for the volley even when no slot held a target.
		UseFuel(RocketFuelUse);
	}

	public void CheckRocketSuitTargets()
	{
		for (int i = 0; i < TargetForRocket.Length; i++)
		{
			if (TargetForRocket[i] != null && !TargetForRocket[i].gameObject.activeInHierarchy)
				TargetForRocket[i] = null;
		}
	}

	public void FireSync()
	{
		if (CurrentAnzugType != ItemPopUp.ItemTypes.FireSuit || !GameIsRunning || isDead)
			return;
		// Each call fires one bullet, turned -90 degrees about x, and costs FireFuelUse.
		GameObject bullet = StaticManager.fireBulletPool.FastInstantiate(transform.position, Quaternion.Euler(-90f, 0f, 0f), null);
		bullet.GetComponent<FireBullet>().PlayerScript = this;
		UseFuel(FireFuelUse);
	}

	public void SpawnCopter()
	{
		// The copter appears 3 units up and 10 ahead with the runner as its target; CopterAlive is
		// set here.
		GameObject copter = StaticManager.copterPool.FastInstantiate(transform.position + new Vector3(0f, 3f, 10f), Quaternion.identity, null);
		Copter copterScript = copter.GetComponent<Copter>();
		copterScript.Target = transform;
		copterScript.PlayerScript = this;
		CopterAlive = true;
	}

	public IEnumerator SpawnBullet()
	{
		// Warns first; then, after 1 scaled second, sends a bullet from 20 units ahead, facing
		// back toward the runner.
		PlayCaution();
		yield return new WaitForSeconds(1f);
		StaticManager.bulletPool.FastInstantiate(transform.position + Vector3.forward * 20f, Quaternion.LookRotation(Vector3.back), null);
	}

	public IEnumerator SpawnKugel(Transform tile)
	{
		// Waits one frame before placing the ball 1 unit up and 12 ahead of the tile.
		yield return null;
		StaticManager.indiaJonesKugelPool.FastInstantiate(tile.position + new Vector3(0f, 1f, 12f), Quaternion.identity, null);
	}

	public void TileSpawned(Transform tile)
	{
		StaticManager.bugePool.FastInstantiate(tile.position + new Vector3(0f, 3f, 6f), Quaternion.identity, null);
	}

	public void QuallenAttack()
	{
		MenuScript.StealGems(StealAmount);
		AufFlashen();
	}

	public IEnumerator GrowUp()
	{
		// While big, SandwhichComplete is false and the ZerberstTrigger is on; all of these turn
		// back after BigTime scaled seconds. A restart from Verwandeln stops the old run, so only
		// the newest run turns them off.
		SandwhichComplete = false;
		isBig = true;
		WalkScript.isBig = true;
		ZerberstTrigger.SetActive(true);
		yield return new WaitForSeconds(BigTime);
		ZerberstTrigger.SetActive(false);
		WalkScript.isBig = false;
		isBig = false;
		SandwhichComplete = true;
	}

	public IEnumerator ShowMenuItems()
	{
		// Shows the end-screen buttons after 0.2 scaled seconds.
		yield return new WaitForSeconds(0.2f);
		ShowEndScreenButtons();
	}

	void ShowEndScreenButtons()
	{
		EndScreenScript.EndScreen_AplhaTween.PlayForward();
		EndScreenScript.ShopButton_AplhaTween.PlayForward();
		EndScreenScript.RankButton_AplhaTween.PlayForward();
	}

	public void ResetItems()
	{
		IngameShopScript.CheckAll();
	}
}
