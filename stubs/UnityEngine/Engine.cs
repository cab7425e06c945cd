// Stand-in for the Unity engine: the frame loop that runs every device (scene) on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the simulation: scenes (one per device), frames at 60 a second,
    /// fixed steps of 0.02 s, the log, and the scene builders that LoadScene uses.
    /// </summary>
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        public static readonly List<Scene> Scenes = new List<Scene>();
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<string> Logged;
        public static Scene Current;
        public static int FrameCount;
        public static bool QuitRequested;
        internal static int FixedCount;
        internal static bool InFixedStep;
        internal static readonly List<Object> PendingDestroy = new List<Object>();

        public static double Now { get { return (double)FrameCount / FramesPerSecond; } }

        /// <summary>Forgets every scene, the network and the log; seeds Random.</summary>
        public static void Reset(int seed = 1)
        {
            Scenes.Clear(); Builders.Clear(); Log.Clear(); Exceptions.Clear(); PendingDestroy.Clear();
            Logged = null; Current = null; FrameCount = 0; FixedCount = 0; QuitRequested = false;
            Random.InitState(seed);
            Networking.NetworkServer.Shutdown();
            Networking.NetworkDiscovery.lan.Clear();
        }

        /// <summary>Adds a device running the named scene, built by its registered builder.</summary>
        public static Scene AddScene(string device, string sceneName)
        {
            var scene = new Scene(device, sceneName);
            Scenes.Add(scene);
            scene.Build();
            return scene;
        }

        /// <summary>Builds objects outside every scene (prefabs and assets); nothing of theirs runs.</summary>
        public static GameObject Prefab(string name, Action<GameObject> fill)
        {
            var previous = Current;
            Current = null;
            try
            {
                var go = new GameObject(name);
                fill?.Invoke(go);
                return go;
            }
            finally { Current = previous; }
        }

        /// <summary>Runs every scene once; the running scene is as it was before.</summary>
        public static void Frame()
        {
            var previous = Current;
            FrameCount++;
            int fixedSteps = 0;
            while (6 * (FixedCount + fixedSteps + 1) <= 5 * FrameCount) fixedSteps++;
            int firstFixed = FixedCount;
            foreach (var scene in Scenes.ToArray())
            {
                FixedCount = firstFixed;
                scene.Step(fixedSteps);
            }
            FixedCount = firstFixed + fixedSteps;
            Current = previous;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the time is up; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds * FramesPerSecond);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void Write(string line)
        {
            Log.Add(line);
            Logged?.Invoke(line);
        }

        internal static string Device { get { return Current == null ? "-" : Current.device; } }

        internal static void Call(Component c, string method)
        {
            var m = Lifecycle(c.GetType(), method);
            if (m != null) Invoke(c, m);
        }

        internal static void Invoke(object target, MethodInfo m, params object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Fail(e.InnerException ?? e); }
        }

        /// <summary>As in Unity, an exception in a callback is logged and the frame goes on.</summary>
        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Write("[" + Device + "] Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Lifecycle(Type type, string name)
        {
            if (lifecycle.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            lifecycle[(type, name)] = m;
            return m;
        }

        internal static void FlushDestroyed()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in batch) o.DestroyNow();
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int resumeFrame;

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        internal bool Advance()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e) { Engine.Fail(e); return false; }
            var wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? 0 : Engine.Now + wait.seconds;
            resumeFrame = Engine.FrameCount + 1;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>One device: its objects, input, screen and coroutines.</summary>
    public class Scene
    {
        public readonly string device;
        public string name;
        public readonly List<GameObject> objects = new List<GameObject>();
        public readonly InputState input = new InputState();
        public Resolution screen = new Resolution { width = 1600, height = 1000 };
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal string pendingLoad;
        internal bool loading;

        internal Scene(string device, string name)
        {
            this.device = device;
            this.name = name;
        }

        internal void Build()
        {
            var previous = Engine.Current;
            Engine.Current = this;
            loading = true;
            try
            {
                if (Engine.Builders.TryGetValue(name, out var build)) build();
                else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            }
            finally { loading = false; }
            // As a scene loads: every object exists with its fields set before the first Awake.
            try
            {
                foreach (var go in objects.ToArray())
                    if (go.transform.parent == null) go.Activate();
            }
            finally { Engine.Current = previous; }
        }

        IEnumerable<Component> Running()
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c.Runs(this)) yield return c;
        }

        void Starts()
        {
            foreach (var c in Running())
                if (c is MonoBehaviour b && !b.started && c.Runs(this))
                {
                    b.started = true;
                    Engine.Call(b, "Start");
                }
        }

        void Each(string method)
        {
            foreach (var c in Running())
            {
                var m = Engine.Lifecycle(c.GetType(), method);
                if (m != null && (!(c is MonoBehaviour b) || b.started) && c.Runs(this)) Engine.Invoke(c, m);
            }
        }

        internal void Step(int fixedSteps)
        {
            Engine.Current = this;
            // A load asked for between frames (a click, a network message) is done before this scene runs.
            LoadPending();
            for (int i = 0; i < fixedSteps; i++)
            {
                Engine.FixedCount++;
                Engine.InFixedStep = true;
                Starts();
                Each("FixedUpdate");
                Engine.InFixedStep = false;
            }
            Starts();
            Each("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner == null || !co.owner.Runs(this)) { coroutines.Remove(co); continue; }
                if (Engine.FrameCount < co.resumeFrame || Engine.Now < co.resumeAt) continue;
                if (!co.Advance()) coroutines.Remove(co);
            }
            input.EndFrame();
            Engine.FlushDestroyed();
            LoadPending();
            Engine.Current = null;
        }

        void LoadPending()
        {
            if (pendingLoad == null) return;
            name = pendingLoad;
            pendingLoad = null;
            foreach (var go in objects.ToArray()) go.DestroyNow();
            objects.Clear();
            coroutines.Clear();
            Build();
        }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame (or, asked between frames, before its next one) rebuilds the scene that asked for it.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.Current != null) Engine.Current.pendingLoad = sceneName;
        }
    }
}
