// Stand-in for the NGUI asset-store library: widgets hold their state (alpha, color, text, sprite), tweeners
// really move their target over their duration after their delay (unscaled time, as NGUI's default), and
// buttons and popup lists run their callback lists. Touch input (OnPress/OnClick/OnHover) comes from the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback call;
    EventDelegate(Callback call) { this.call = call; }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list.Any(d => d.call == callback)) return;
        list.Add(new EventDelegate(callback));
    }
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToList()) d.call?.Invoke();
    }
}

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public override float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIPanel : UIRect
{
    float own = 1f;
    public override float alpha { get => own; set => own = Mathf.Clamp01(value); }
}

/// <summary>
/// Only stores the clamped value; NGUI's UIProgressBar also redraws its bar and runs its onChange
/// list when the value changes.
/// </summary>
public class UIProgressBar : UIWidget
{
    float own;
    public float value { get => own; set => own = Mathf.Clamp01(value); }
}

public class UIButtonColor : UIWidget
{
    public Color hover = Color.white, pressed = Color.white, disabledColor = Color.white, defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// Runs the list on every click, whereas NGUI's UIButton skips it while the button is disabled.
    /// </summary>
    void OnClick() => EventDelegate.Execute(onClick);
}

/// <summary>
/// Empty here, whereas NGUI's UIButtonScale tweens its target's scale on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour { }

public class UIPopupList : UIWidget
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string current;
    /// <summary>Choosing an entry sets it and runs the onChange list.</summary>
    public string value
    {
        get => current;
        set
        {
            if (current == value) return;
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, BounceIn }
    public Method method = Method.Linear;
    public float duration = 1f, delay;
    readonly List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor, direction = 1f, waitUntil;
    bool playing;

    public void AddOnFinished(EventDelegate.Callback callback) => EventDelegate.Add(onFinished, callback);
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        if (!playing) { playing = true; waitUntil = Now + delay; }
        enabled = true;
    }
    public void ResetToBeginning()
    {
        playing = false;
        factor = direction < 0f ? 1f : 0f;
        Sample(factor);
    }

    /// <summary>NGUI tweens ignore the time scale, so they play on while the game is paused.</summary>
    static float Now => Time.unscaledTime;

    void Update()
    {
        if (!playing) { playing = true; waitUntil = Now + delay; }
        if (Now < waitUntil) return;
        factor = duration > 0f ? Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / duration) : (direction > 0 ? 1f : 0f);
        Sample(factor);
        if (direction > 0 && factor >= 1f || direction < 0 && factor <= 0f)
        {
            enabled = false;
            playing = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void Sample(float f) => OnUpdate(method == Method.BounceIn ? Bounce(f) : f);

    static float Bounce(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get => GetComponent<UIRect>() != null ? GetComponent<UIRect>().alpha : 1f;
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }
    protected override void OnUpdate(float f) => value = Mathf.Lerp(from, to, f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) => transform.localScale = from * (1f - f) + to * f;
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) =>
        transform.localRotation = Quaternion.Euler(new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f)));
    static float Lerp(float a, float b, float f) => a + (b - a) * f;
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void OnUpdate(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, f);
    }
}

public class TweenVolume : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f)
    {
        AudioSource s = GetComponent<AudioSource>();
        if (s != null) s.volume = Mathf.Lerp(from, to, f);
    }
}
