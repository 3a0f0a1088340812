/*
 * Handles clicks on the pause and quit dialog buttons by type. Yes, No and Rate log an analytics
 * event and then quit, close the window or open the more URL. Retry and Menu reset the time scale,
 * show the loading indicator, wait half a second, and then show an ad or clear the replay state
 * and reload the scene. Tutorial has no case, so clicking it does nothing.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen_Handler : MonoBehaviour
{

		public enum buttonType
		{
				Yes,
				No,
				Rate,
				Menu,
				Tutorial,
				Retry
		}


		public buttonType type;

		// Use this for initialization
		void Start ()
		{

		}

		IEnumerator ShowAd ()
		{
				StaticManager.ShowLoading ();
				yield return new WaitForSeconds (0.5f);
				GoogleAdmobBridge_My.GetInstance ().ShowAd ();
		}

		IEnumerator ShowMenu ()
		{
				StaticManager.ShowLoading ();
				yield return new WaitForSeconds (0.5f);
				// The replay record is deleted and isReplay cleared before the reload, so the
				// reloaded scene does not find old replay data.
				ReplayOrNot.GetInstance ().Delete ();
				ReplayOrNot.GetInstance ().isReplay = false;

				StaticManager.ReloadScene ();
		}

	
		void OnClick ()
		{
				switch (type) {
				case buttonType.Yes:
						GoogleAnalytics.Instance.LogEvent (Configuration.backscreenTag, "Quit Game (Screen btn)", string.Empty, 0);
						Application.Quit ();
						break;
				case buttonType.No:
						GoogleAnalytics.Instance.LogEvent (Configuration.backscreenTag, "Return to game (Screen btn)", string.Empty, 0);
						PauseScreen_Manager.GetInstance ().closeWindow ();
						break;
				case buttonType.Rate:
						GoogleAnalytics.Instance.LogEvent (Configuration.backscreenTag, "More (Screen btn)", string.Empty, 0);
						Application.OpenURL (Configuration.moreUrl);
						break;
						
				case buttonType.Retry:
						// The time scale is reset first because WaitForSeconds counts in scaled
						// time; with the game paused at 0, the half-second wait in the coroutine
						// would never end.
						Time.timeScale = 1;
						StartCoroutine (ShowAd ());
						break;
				case buttonType.Menu:
						Time.timeScale = 1;
						
						StartCoroutine (ShowMenu ());
						break;
				}
				
		}
}
