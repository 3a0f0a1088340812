// Stand-in for Unity's SceneManagement: the host registers a builder per scene name; a load happens at the end
// of the frame, ends every object not kept by DontDestroyOnLoad, builds the scene and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static (int index, AsyncOperation op)? pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host registers a scene: its builder makes the scene's objects in code. The order gives the build index.</summary>
        public static void Register(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => LoadScene(IndexOf(name));
        public static void LoadScene(int index) => pending = (index, new AsyncOperation());
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            pending = (IndexOf(name), op);
            return op;
        }
        /// <summary>A single-mode load already replaces the scene; unloading the only scene is refused, as in Unity.</summary>
        public static bool UnloadScene(string name) => false;

        static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        internal static void LoadPending()
        {
            if (pending == null || !pending.Value.op.allowSceneActivation) return;
            (int index, AsyncOperation op) = pending.Value;
            pending = null;
            Engine.ClearScene();
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Engine.Build(scenes[index].build);
            op.isDone = true;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try { handler(active, LoadSceneMode.Single); }
                catch (Exception ex) { Console.Error.WriteLine(ex.GetType().Name + " in sceneLoaded (" + handler.Method.DeclaringType?.Name + "): " + ex.Message); }
            }
        }
    }
}
