/*
 * Keeps the button at zero scale while inactive, and when its scale tween finishes, deactivates
 * the object only if the tween ended at zero.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour {

	private TweenScale scaleTween;
	private GameObject me;
	private Transform mTransform;
	// Use this for initialization
	void Awake () {
		scaleTween = GetComponent<TweenScale>();
		scaleTween.AddOnFinished(Disable);
		me = gameObject;
		mTransform = transform;

		mTransform.localScale = Vector3.zero;
	}

	void OnDisable()
	{
		mTransform.localScale = Vector3.zero;
	}

	public void Disable()
	{
		if( transform.localScale == Vector3.zero )
		{
			me.SetActive (false);
		}
	}
}
