/*
 * Handles NGUI buttons by ButtonType. OnPress runs the EndScreenServer action when the button is
 * released and logs an analytics event for most types. Pressing Replay down saves the player's
 * stats first. TutorialEscape runs BlackOut: it fades out, loads MainGame in the background
 * without showing it yet, unloads Tutorial, and only then lets the new scene appear. loopFade is a
 * separate fade for the loading sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NGUIControlls : MonoBehaviour {

	public ButtonTypes ButtonType;

	public enum ButtonTypes
	{
		Replay, ShowShop, ShowRating, ShowRank, BuyButton, Play, Back, Refund, TutorialEscape
	}

	public EndScreenServer EndScreenScript;

	public int ButtonNumber;

	public PlayerRun PlayerScript;

	public TweenAlpha BlackBlackOut_Tween;

	public TweenAlpha crystalTweenAlpha;
	public UISprite loadingSprite;
	private AsyncOperation async = null; // When assigned, load is in progress.
	bool loading = false;

	public IEnumerator BlackOut()
	{
		// The loading flag makes a second tap during the fade or load do nothing.
		if (loading)
			yield break;

		loading = true;
		crystalTweenAlpha.PlayForward();
		BlackBlackOut_Tween.PlayForward ();
		yield return new WaitForSeconds(1);
		Debug.Log ("Level loading started");
		async = SceneManager.LoadSceneAsync ("MainGame");
		// With scene activation held back, Unity stops progress at 0.9, so the loop waits for 0.9
		// rather than 1.
		async.allowSceneActivation = false;
		while (async.progress < 0.9f)
			yield return null;
		SceneManager.UnloadScene ("Tutorial");
		ActivateScene ();
	}

	public void ActivateScene()
	{
		async.allowSceneActivation = true;
	}

	float start = 0;
	float end = 1;
	bool ready = true;
	float length = 0.5f;

	IEnumerator loopFade()
	{
		// ready is false while a fade runs and is set back to true when it ends.
		ready = false;
		// i advances by unscaled frame time over length, so one fade takes 0.5 s and still runs
		// while timeScale is 0.
		for (float i = 0; i <= 1; i += Time.unscaledDeltaTime * (1.0f / length)) 
		{
			loadingSprite.alpha = Mathf.Lerp(start, end, i);
			yield return new WaitForEndOfFrame ();
		}
		(start, end) = (end, start);
		ready = true;
	}

	void OnPress (bool pressed)
	{
		// Most actions happen on release (pressed false). The press-down branch handles only
		// Replay.
		if (!pressed) 
		{
			if (ButtonType == ButtonTypes.TutorialEscape)
			{
				if (loading)
					return;
				
				StartCoroutine(BlackOut ());
			}

			if (ButtonType == ButtonTypes.BuyButton) 
			{
				EndScreenScript.Buy (ButtonNumber);
			}
			if (ButtonType == ButtonTypes.Replay)

			{

				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Starting Game", string.Empty, 0);
				EndScreenScript.Replay ();
			}



			if (ButtonType == ButtonTypes.ShowRank)
			{
				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Showing Ranks", string.Empty, 0);
				EndScreenScript.ShowRank ();
			}
			if (ButtonType == ButtonTypes.ShowShop)
			{
				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Showing Shop", string.Empty, 0);
				EndScreenScript.ShowShop ();
			}
			if (ButtonType == ButtonTypes.ShowRating)
			{
				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Showing Ratings", string.Empty, 0);
				EndScreenScript.ShowRatings ();
			}

			if (ButtonType == ButtonTypes.Play)
			{
				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Starting Game", string.Empty, 0);
				EndScreenScript.StartGame ();
				// The component removes itself after Play, so later presses on this object do
				// nothing.
				Destroy (this);
			}




			if (ButtonType == ButtonTypes.Back)
			{
				EndScreenScript.Back ();
				
			}
			if (ButtonType == ButtonTypes.Refund)
			{
				EndScreenScript.Refund ();
				
			}
		} else 
		{
			if (ButtonType == ButtonTypes.Replay)
			{
				// The null check lets Replay buttons work even when no player script is assigned.
				if (PlayerScript != null) 
				{
					PlayerScript.SaveStats ();
				}
				GoogleAnalytics.Instance.LogEvent(Configuration.regularGameTag, "Starting Game", string.Empty, 0);
			}
		}
	}
}
