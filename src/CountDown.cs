/*
 * Plays a pre-game countdown. After a second the ready label scales in, then the countdown label
 * does, followed by three one-second ticks. PlayerRun then starts the game, and the object hides
 * once the label has scaled out.
 */
using System.Collections;
using UnityEngine;

public class CountDown : MonoBehaviour
{
    public TweenScale countdownLabel_ScaleTween;
    public TweenScale readyLabel_ScaleTween;

    public UILabel countdownLabel;

    private int time = 3;

    void Awake()
    {
        StopAllCoroutines();

        countdownLabel_ScaleTween.method = UITweener.Method.BounceIn;
        readyLabel_ScaleTween.method = UITweener.Method.BounceIn;
    }

    void Start()
    {
        countdownLabel_ScaleTween.transform.localScale = Vector3.zero;
        readyLabel_ScaleTween.transform.localScale = Vector3.zero;

        StartCoroutine(Cycle());
    }


    private IEnumerator Cycle()
    {
        yield return new WaitForSeconds(1);

        readyLabel_ScaleTween.PlayForward();
        
        yield return new WaitForSeconds(readyLabel_ScaleTween.duration);

        countdownLabel_ScaleTween.PlayForward();
        
        yield return new WaitForSeconds(countdownLabel_ScaleTween.duration);

        // time starts at 3 and is decremented before display, so the label shows 2, 1 and 0. The
        // ready label scales out when it shows 1.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1);
            time--;

            countdownLabel.text = time.ToString ();

            if (time == 1)
            {
                readyLabel_ScaleTween.PlayReverse();
            }
        }

        countdownLabel_ScaleTween.PlayReverse();

        PlayerRun.GetInstance ().StartGame ();

        yield return new WaitForSeconds(countdownLabel_ScaleTween.duration);                       
        gameObject.SetActive(false);
    }
}
