/*
 * Keeps this object at x 0 and height YPos while following the player's z, and eases YPos between
 * 6 and 12 over three seconds.
 */
using UnityEngine;
using System.Collections;

public class SkyLimit : MonoBehaviour {

	public Transform Me;
	public Transform Player;
	public float YPos = 6f;

	void Update () {
		Me.position = new Vector3(0, YPos, Player.position.z);
	}

	public void InstantOben()
	{
		StopAllCoroutines ();
		StartCoroutine (Tween (YPos, 12, 3));
	}

	public void TweenNachUnten()
	{
		StopAllCoroutines ();
		StartCoroutine (Tween (YPos, 6, 3));
	}

	IEnumerator Tween(float start, float end, float length)
	{

		float i = 0.0f;
		while (i <= 1.0f) {
			YPos = Mathf.Lerp (start, end, i);
			yield return new WaitForEndOfFrame ();
			// With length 3 at 60 fps each frame adds about 0.0056, so a tween spans roughly 180
			// frames; i overshoots 1, which is why YPos is set to end after the loop.
			i += Time.deltaTime * (1.0f / length);
		}
		YPos = end;
	}
}
