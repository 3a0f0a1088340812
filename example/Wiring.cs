// The host's small wiring helper: plain leaf parts (objects, colliders, bodies, labels, tweens, clips) for the
// scene builders.
using System;
using UnityEngine;

public static class Wiring
{
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, int layer = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        if (tag != null) g.tag = tag;
        g.layer = layer;
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(this GameObject g, Action<T> init = null) where T : Component
    {
        T c = g.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static T Part<T>(string name, Transform parent, Action<T> init = null, bool active = true) where T : Component =>
        Obj(name, parent, active: active).Add(init);

    public static BoxCollider Box(this GameObject g, Vector3 size, bool trigger = false, Vector3 center = default) =>
        g.Add<BoxCollider>(b => { b.size = size; b.isTrigger = trigger; b.center = center; });

    /// <summary>A kinematic body of its own, so that a child trigger reports its own contacts.</summary>
    public static Rigidbody Kinematic(this GameObject g) => g.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });

    /// <summary>A legacy Animation with blank clips of these lengths; the first is its default clip, not played on its own.</summary>
    public static Animation Clips(this GameObject g, params (string name, float length)[] clips)
    {
        Animation a = g.Add<Animation>(n => n.playAutomatically = false);
        foreach ((string name, float length) c in clips) a.Clip(c.name, c.length);
        if (clips.Length > 0) a.clip = a[clips[0].name].clip;
        return a;
    }

    /// <summary>Adds a blank clip whose events call the methods when playback passes their times.</summary>
    public static Animation Clip(this Animation a, string name, float length, params (float time, string method)[] events)
    {
        AnimationClip clip = new AnimationClip(name) { length = length };
        foreach ((float time, string method) e in events) clip.Event(e.time, e.method);
        a.AddClip(clip, name);
        return a;
    }

    public static UILabel Label(string name, Transform parent, string text = "") => Part<UILabel>(name, parent, l => l.text = text);

    public static TweenAlpha Fade(string name, Transform parent, float from = 0f, float to = 1f, float duration = 0.5f)
    {
        GameObject g = Obj(name, parent);
        g.Add<UIWidget>(w => w.alpha = from);
        return g.Add<TweenAlpha>(t => { t.from = from; t.to = to; t.duration = duration; t.enabled = false; });
    }

    public static TweenScale Scale(string name, Transform parent, Vector3 from, Vector3 to, float duration = 0.3f) =>
        Part<TweenScale>(name, parent, t => { t.from = from; t.to = to; t.duration = duration; t.enabled = false; });

    public static TweenColor Tint(string name, Transform parent) =>
        Part<TweenColor>(name, parent, t => { t.duration = 0.3f; t.enabled = false; });

    public static AudioClip Sound(string name, float length = 0.5f) => new AudioClip { name = name, length = length };

    public static UIButton Button(string name, Transform parent, EventDelegate.Callback click = null)
    {
        UIButton b = Part<UIButton>(name, parent);
        if (click != null) EventDelegate.Add(b.onClick, click);
        return b;
    }

    public static PoolDing Pool(int id) => new PoolDing { myId = id };
}
