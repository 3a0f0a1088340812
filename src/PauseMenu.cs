/*
 * A singleton that keeps EasyTouch from taking touches in the top-left corner of the screen. It
 * also stores the static paused flag and fades the pause button. The reserved area is worked out
 * from the current screen size in Awake, again one second after start, and on every Pause, so a
 * later size change is picked up.
 */
using UnityEngine;
using System.Collections;

public class PauseMenu : MonoBehaviour
{

		public TweenAlpha panelTween;


		private static PauseMenu instance;
		private Rect lockEasyTouch;
		public static bool paused;


		void Awake ()
		{
				instance = this;
				Add ();
		}


		public static PauseMenu GetInstance ()
		{
				return instance;
		}

		IEnumerator Start ()
		{
				yield return new WaitForEndOfFrame ();
				yield return new WaitForSeconds (1f);
				Add ();
		}

		private void Add ()
		{
				// The area is a tenth of the width by a fifth of the height, so a 1080x1920 screen
				// reserves 108 by 384 pixels.
				lockEasyTouch = new Rect (0, 0, Screen.width * 0.1f, Screen.height * 0.2f); //Rect( left, top, width, height)

				EasyTouch.AddReservedArea (lockEasyTouch);
				EasyTouch.AddReservedGuiArea (lockEasyTouch);
		}

		public void Pause (bool pPaused)
		{
				Add ();
				paused = pPaused;
				if (StaticManager.printsEnabled)
						Debug.Log ("Showing pause menu =>" + paused);

				if (paused)
						PauseScreen_Manager.GetInstance ().openWindow (1);

				PauseScreen_Manager.GetInstance ().closeWindow ();

		}

		public void ShowPauseButton ()
		{
				// The button shows only while a run is going and the player is alive. It fades in
				// over 1 s and fades out in 0.1 s.
				if (!PlayerRun.GetInstance ().GameIsRunning || PlayerRun.GetInstance().isDead)
						return;

				panelTween.duration = 1;
				panelTween.PlayForward ();
		}

		public void HidePauseButton ()
		{
				panelTween.duration = 0.1f;
				panelTween.PlayReverse();
		}
}
