// Stand-in for Unity's legacy Animation (blank placeholder clips of 1 s unless the host sets another length,
// events fired through SendMessage), Animator (kept parameters, an optional looping list of events from the host),
// and the state-only parts with no device behind them: audio, particles, renderers, meshes, textures.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    class AnimationEvent
    {
        internal float time;
        internal string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name) { this.name = name; }
        /// <summary>Adds an event that calls the method when playback passes the time (the host wires the game's clips so).</summary>
        public AnimationClip Event(float time, string method)
        {
            events.Add(new AnimationEvent { time = time, functionName = method });
            return this;
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time, speed = 1f;
        public int layer;
        internal bool enabled;
        public float length => clip.length;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>Every clip name asked for exists: a missing one is a blank placeholder of 1 s (missing art).</summary>
        public AnimationState this[string name]
        {
            // An unknown name gives null in Unity. Here it creates and keeps a placeholder state,
            // so Play with a mistyped name still succeeds.
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { clip = new AnimationClip(name) };
                return s;
            }
        }
        /// <summary>Gives the host's clip (its length and events) to this Animation.</summary>
        public void AddClip(AnimationClip c, string name) => this[name].clip = c;
        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
        public bool isPlaying => states.Values.Any(s => s.enabled);

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            AnimationState s = this[name];
            foreach (AnimationState o in states.Values.Where(o => o != s && o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
            if (!s.enabled) s.time = s.speed < 0 ? s.length : 0f;
            s.enabled = true;
            // Unity's Play(string) returns false when no clip has that name. This stub always
            // returns true.
            return true;
        }
        public void CrossFade(string name) => Play(name);
        /// <summary>
        /// fadeLength is ignored. The state switches at once, where Unity blends the weights over
        /// that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; }
        }
        public void Stop(string name)
        {
            AnimationState s = this[name];
            s.enabled = false;
            s.time = 0f;
        }
        public void Rewind()
        {
            foreach (AnimationState s in states.Values) s.time = 0f;
        }
        /// <summary>
        /// Unity's Sample applies the current time of every enabled state to the object. This stub
        /// does nothing.
        /// </summary>
        public void Sample() { }

        internal static void StepAll(float dt)
        {
            foreach (Animation a in Engine.Active<Animation>())
                if (a.enabled && !a.destroyed) a.Step(dt);
        }

        void Step(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList())
            {
                float before = s.time;
                s.time += dt * s.speed;
                foreach (AnimationEvent e in s.clip.events.ToList())
                    if (s.speed >= 0 ? before <= e.time && e.time < s.time : s.time < e.time && e.time <= before)
                        gameObject.SendMessage(e.functionName);
                if (s.time >= s.length || s.time < 0f)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        float loopLength, loopTime;
        readonly List<AnimationEvent> loop = new List<AnimationEvent>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>Gives this Animator a looping cycle of events (a run cycle's footsteps), as the host wires it.</summary>
        public void Loop(float length, params (float time, string method)[] events)
        {
            loopLength = length;
            loop.Clear();
            loop.AddRange(events.Select(e => new AnimationEvent { time = e.time, functionName = e.method }));
        }

        internal static void StepAll(float dt)
        {
            foreach (Animator a in Engine.Active<Animator>())
                if (a.enabled && !a.destroyed && a.loopLength > 0f) a.Step(dt * a.speed);
        }

        void Step(float dt)
        {
            float before = loopTime;
            loopTime += dt;
            foreach (AnimationEvent e in loop)
                if (before <= e.time && e.time < loopTime || loopTime >= loopLength && e.time < loopTime - loopLength)
                    gameObject.SendMessage(e.functionName);
            if (loopTime >= loopLength) loopTime -= loopLength;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float startSize = 1f;
        public void Play() { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }
    public class Mesh : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }
}
