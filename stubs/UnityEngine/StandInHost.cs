// Stand-in for the Unity player loop (no Unity here): the host program runs frames through this
// class; see HOST-API in the README. Not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class StandInHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<WWW> requests = new List<WWW>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static double time, realTime, levelLoadTime;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static string loadedLevel = "";
        static bool initialized;

        public static float FrameSeconds { get; set; } = 1f / 30f;
        public static Action<string, bool> LevelLoader { get; set; }
        public static string HostMap { get; set; }
        public static bool QuitRequested { get; internal set; }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go && go.transform.parentT == null)
            {
                if (go.activeInHierarchy) Life.HierarchyChanged(go, false);
                go.asset = true;
            }
            resources[path] = asset;
        }

        public static string MapUrl(string url)
        {
            var map = HostMap ?? Environment.GetEnvironmentVariable("RALVIZO_HOST_MAP");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || uri.IsFile) return url;
            foreach (var pair in map.Split(','))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + kv[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }

        public static void Reset()
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parentT == null) Life.DestroyNow(go);
            objects.Clear(); live.Clear(); pendingStart.Clear(); doomed.Clear(); nextFrame.Clear(); resources.Clear();
            foreach (var w in requests.ToList()) w.Dispose();
            requests.Clear();
            Routines.Clear();
            time = realTime = levelLoadTime = 0;
            frameCount = 0;
            timeScale = 1f;
            loadedLevel = "";
            LevelLoader = null;
            QuitRequested = false;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(go => !go.destroyed).ToList(); }
        internal static void QueueDestroy(Object obj, float t) { doomed.Add((obj, time + t - 1e-6)); }
        internal static void OnNextFrame(Action action) { nextFrame.Add(action); }

        internal static AsyncOperation LoadLevel(string name, bool additive)
        {
            var op = new AsyncOperation();
            OnNextFrame(() =>
            {
                if (!additive)
                {
                    foreach (var go in objects.ToList())
                        if (!go.destroyed && !go.asset && !go.keep && go.transform.parentT == null) Life.DestroyNow(go);
                    loadedLevel = name;
                    levelLoadTime = time;
                }
                if (LevelLoader != null) LevelLoader(name, additive);
                else Debug.LogWarning("Level '" + name + "' has no loader: nothing created");
                op.done = true;
            });
            return op;
        }

        static void Frame()
        {
            if (!initialized) { initialized = true; RunInitializers(); }
            WaitForRequests();
            frameCount++;
            var actions = nextFrame.ToList();
            nextFrame.Clear();
            foreach (var a in actions) a();
            while (pendingStart.Count > 0)
            {
                var starting = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in starting)
                    if (!mb.started && !mb.destroyed && mb.onEnabled) { mb.started = true; Life.Call(mb, "Start"); }
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame, as many times as the fixed timestep fits into the elapsed time.
            Each("FixedUpdate");
            Routines.Resume(0);
            Each("Update");
            Routines.Resume(1);
            Each("LateUpdate");
            Routines.Resume(2);
            foreach (var d in doomed.ToList())
                if (d.due <= time) { doomed.Remove(d); if (!d.obj.destroyed) Life.DestroyNow(d.obj); }
            live.RemoveAll(mb => mb.destroyed);
            objects.RemoveAll(go => go.destroyed);
            // Both clocks step by FrameSeconds however long the frame took, so realTime does not
            // follow the wall clock as Unity's unscaled time does.
            time += FrameSeconds * timeScale;
            realTime += FrameSeconds;
        }

        static void Each(string message)
        {
            foreach (var mb in live.ToList())
                if (mb.started && mb.onEnabled && !mb.destroyed && Life.Has(mb, message)) Life.Call(mb, message);
        }

        // Network is made deterministic: a request started in one frame is done in the next.
        static void WaitForRequests()
        {
            // The 30 seconds are shared by all pending requests, so one frame may block up to that
            // long; a request still unfinished then stays queued for a later frame, unlike Unity,
            // where a frame never waits for the network.
            var deadline = DateTime.UtcNow.AddSeconds(30);
            foreach (var w in requests.ToList())
            {
                var left = deadline - DateTime.UtcNow;
                if (w.task.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero)) { w.Complete(); requests.Remove(w); }
            }
        }

        // Unity calls [RuntimeInitializeOnLoadMethod] methods once, after the first scene is loaded.
        static void RunInitializers()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!asm.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine")) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0 && !t.ContainsGenericParameters)
                            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
