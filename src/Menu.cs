/*
 * Keeps the run's gem count, compares it with the best score stored under "DiamantenHighScore",
 * and drives the trophy readout. It also passes each collected item on to the player script.
 * AddGem and AddItem raise the count and StealGems lowers it. Each of them then calls
 * RefreshHighScoreNote, which updates the progress bar and the gap label and starts the new-record
 * effect once per run. Awake must read the stored score before any refresh, because every ratio
 * and gap is measured against it.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
	public bool Failed;
	public UILabel MeterLabel;
	public UILabel GamaLabel;
	public UISprite TrophySprite;
	public UIProgressBar TrophyProgress;
	public TweenScale TrophyScale;
	public UILabel MinusTrophy;
	public int Meter;
	public  int Gems;
	public Animator PlayerAnimator;
	public Animation HelmetAnimation;
	public int Gamas;
	public GameObject ReplayButton;
	public ParticleSystem NewRecordParticle;
	public AudioClip NewRecord;

	public AudioSource CamSource;
	public AudioClip Gem, ScaleUp, 
	Hurt,FailClip,LooseDiamonds,
	FailSound;

	public PlayerRun PlayerScript;

	public int OldHighScore;

	public Generator GeneratorScript;

	public bool Colorieren;
	public AudioClip Sandwhich;

	public AudioSource FailSoundAudioSource;

	public TweenColor LabelColorTween;
	public ParticleSystem ItemPickUpParticleEffect;

	bool HighScoreNoteShowed;

	bool highscoreshowedonce;

	void Awake () 
	
	{
		// The stored score is read only once, so a record is judged against the score from the
		// start of the run, not against the current count.
		OldHighScore = CryptoPlayerPrefs.GetInt("DiamantenHighScore");
		RefreshHighScoreNote ();
	}

	public void PlayGemSound()
	{
		CamSource.PlayOneShot(Gem);
	}

	public bool CanPlayFailSound = true;

	public void PlayFailSound()
	{
		if (CanPlayFailSound)
		{
			FailSoundAudioSource.PlayOneShot(FailSound);
			StartCoroutine( PlayFailSoundYield());
		}
	}

	public IEnumerator PlayFailSoundYield()
	{
		CanPlayFailSound = false;
		// The cooldown lasts one tenth of the clip, so a 2 s clip blocks repeat calls for 0.2 s.
		yield return new WaitForSeconds (FailSound.length/10);
		CanPlayFailSound = true;
	}

	public void AddItem (int amount)
	{
		//Play Animation
		PlayerAnimator.SetTrigger("AddItem");
		LabelColorTween.PlayForward ();

		PlayerScript.GemUp ();
		CamSource.PlayOneShot(Gem);
		Gamas += amount;
		GamaLabel.text = Gamas.ToString ();
		RefreshHighScoreNote ();
	}


	public void StealGems(int amount)
	{
			CamSource.PlayOneShot (LooseDiamonds);
		Gamas -= amount;
		// The count never goes below zero: stealing 5 from 3 leaves 0, not -2.
		if (Gamas <= 0) {
			Gamas = 0;
				}
		GamaLabel.text = Gamas.ToString ();
		RefreshHighScoreNote ();
	}

	public void RefreshHighScoreNote ()
	{
		// Mathf.Max avoids dividing by zero when no score is stored. For example, 30 gems against
		// a record of 120 gives 0.25. With a record of 0 the bar gets the raw count.
		TrophyProgress.value = (float)Gamas/ Mathf.Max(OldHighScore, 1);
		if (!HighScoreNoteShowed) 
		{
			// A record of 120 with 30 gems shows "-90 ". With no record the difference, such as -3
			// for 3 gems, already carries its own sign.
			if (OldHighScore != 0)
			{
				MinusTrophy.text = "-" + (OldHighScore  - Gamas).ToString () + " ";
			}
			else
			{
				MinusTrophy.text = (OldHighScore  - Gamas).ToString ();
			}
		}
		else
		{
			MinusTrophy.text = "0";
		}

		// HighScoreNoteShowed lets the celebration fire at most once per Menu instance. The Gamas
		// != 0 check stops a zero-gem run from counting as a record when no record is stored.
		if (Gamas >= OldHighScore && !HighScoreNoteShowed && Gamas != 0) 
		{
			StartCoroutine ("CheckIfCanPlayHighScore");
			HighScoreNoteShowed = true;
		}
	}

	public IEnumerator CheckIfCanPlayHighScore ()
	{
		// If any of the four bonus popups is still animating, the label drops to "0" at once and
		// the sound and trophy pulse wait 1.5 s so the effects don't overlap.
		if (!PlayerScript.Plus1.isPlaying && !PlayerScript.Plus25.isPlaying && !PlayerScript.Plus5.isPlaying && !PlayerScript.Plus50.isPlaying) 
		{
			PlayNewHighScore ();
			TrophyScale.ResetToBeginning ();
			TrophyScale.PlayForward ();
		}
		else 
		{
			MinusTrophy.text = "0";
			yield return new WaitForSeconds (1.5f);
			TrophyScale.ResetToBeginning ();
			TrophyScale.PlayForward ();
			PlayNewHighScore ();
		}
	}

	public void PlayNewHighScore()
	{
		CamSource.PlayOneShot (NewRecord);
		NewRecordParticle.Play ();
		MinusTrophy.text = "0";
	}

	public void AddGem (ItemPopUp.ItemTypes Type, ItemPopUp ItemScript)
	{
		//Play Animation
		PlayerAnimator.SetTrigger("AddItem");

		if (Colorieren) 
		{
			LabelColorTween.enabled = true;
			LabelColorTween.PlayForward ();
			Colorieren = false;
		}


		// A gem is handled in two blocks: this one plays the sound and removes the popup, and the
		// last block of the method raises the count and refreshes the trophy.
		if (Type == ItemPopUp.ItemTypes.Gama) 
		{
			CamSource.PlayOneShot(Gem);

			ItemScript.DestroyMe (gameObject);
		}

		if (Type == ItemPopUp.ItemTypes.FillUp_Blue || Type == ItemPopUp.ItemTypes.FillUp_Red || Type == ItemPopUp.ItemTypes.FillUp_Gold || Type == ItemPopUp.ItemTypes.FillUp_Yellow  || Type == ItemPopUp.ItemTypes.FillUp_Violett) 
		{
			PlayerScript.AddFuel(Type);
			ItemScript.DestroyMe (gameObject);
		}

		if (Type == ItemPopUp.ItemTypes.Blue)
		{
			PlayerScript.AddPlus25 ();
			ItemScript.DestroyMe (gameObject);
		}

		if (Type == ItemPopUp.ItemTypes.Red)
		{
			PlayerScript.AddPlus50 ();
			ItemScript.DestroyMe (gameObject);
		}

		// While the player is big, suits and the rocket are refused: the popup is only hidden, not
		// destroyed, and the fail clip plays.
		if (Type == ItemPopUp.ItemTypes.FireSuit  || Type == ItemPopUp.ItemTypes.BlackMesa || Type == ItemPopUp.ItemTypes.AirSuit || Type == ItemPopUp.ItemTypes.TankSuit || Type == ItemPopUp.ItemTypes.Rocket || Type == ItemPopUp.ItemTypes.TimeSuit) 
		{
			if (PlayerScript.isBig)
			{
				ItemScript.HideNow ();
				CamSource.PlayOneShot(FailClip);
			}
			else 
			{
				PlayerScript.Verwandeln (Type, false, false);
				ItemScript.DestroyMe (gameObject);
			}
		}

		if (Type == ItemPopUp.ItemTypes.GreenItem)
		{
			PlayerScript.AddPlus5 ();
			ItemScript.DestroyMe (gameObject);
		}

		if (Type == ItemPopUp.ItemTypes.Sandwich) 
		{
			if (!PlayerScript.isBig)
			{
				CamSource.PlayOneShot(Sandwhich);
				CamSource.PlayOneShot(ScaleUp);
				// GrowUp is stopped by name before it is restarted, so only one copy of it runs at
				// a time.
				PlayerScript.StopCoroutine ("GrowUp");
				PlayerScript.StartCoroutine ("GrowUp");
				ItemScript.DestroyMe (gameObject);
			}

			if (PlayerScript.isBig)
			{
				ItemScript.HideNow ();
				CamSource.PlayOneShot (FailClip);
			}
		}

		if (Type == ItemPopUp.ItemTypes.Gama) 
		{
			Gamas ++;
			GamaLabel.text = Gamas.ToString ();
			RefreshHighScoreNote ();
			PlayerScript.GemUp ();
		}

	}

	public void StartCounting ()
	{


	}

	public void CountUp ()
	{
		// Meter is only incremented here and is not read anywhere in this class.
		Meter ++;
	}

	void Update () {
	}

	public void Verkackt ()
	{
		CamSource.PlayOneShot(Hurt);
		// Failed is only set here; apart from the hurt sound, this method has no other effect.
		Failed = true;


	}
}
