// Stand-in for Unity's UnityEngine.MonoBehaviour (no Unity here): coroutines and Invoke run by
// StandInHost's frames; the life cycle (Awake, OnEnable, Start, Update, ..., OnDestroy) is called
// by reflection like Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Routines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Life.Find(GetType(), methodName, value == null ? 0 : 1) ?? Life.Find(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Routines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Routines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Routines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Routines.Stop(this, c => c.method == methodName); }
        public void StopAllCoroutines() { Routines.Stop(this, c => true); }
        public void Invoke(string methodName, float time) { Routines.Invoke(this, methodName, time); }
    }

    // Calls the life-cycle messages: the method of that name declared nearest the concrete class,
    // whatever its visibility.
    static class Life
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (cache.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition);
            return cache[key] = found;
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name, 0) != null; }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                // Any message that returns IEnumerator is started as a coroutine here, Awake and
                // Update included, while Unity runs only some messages, such as Start, that way
                // and reports a script error for an Update written as a coroutine.
                if (m.Invoke(mb, args) is IEnumerator routine && mb.go.activeInHierarchy) Routines.Start(mb, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var m = Find(mb.GetType(), name, 1);
            if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) { Invoke(mb, m, new[] { value }); return true; }
            m = Find(mb.GetType(), name, 0);
            if (m != null) { Invoke(mb, m, null); return true; }
            return false;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                StandInHost.live.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.destroyed || !mb.go.activeInHierarchy || !mb.enabled || mb.onEnabled) return;
            mb.onEnabled = true;
            Call(mb, "OnEnable");
            if (!mb.started) StandInHost.pendingStart.Add(mb);
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        internal static void HierarchyChanged(GameObject go, bool nowActive)
        {
            if (nowActive) Activate(go); else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var mb in go.comps.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (var ch in go.transform.children.ToList())
                if (ch.go.activeSelf && go.activeInHierarchy) Activate(ch.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var mb in go.comps.OfType<MonoBehaviour>().ToList())
            {
                Sleep(mb);
                Routines.Stop(mb, c => true);
            }
            foreach (var ch in go.transform.children.ToList())
                if (ch.go.activeSelf) Deactivate(ch.go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Gather(go, all);
                var scripts = all.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in scripts) Sleep(mb);
                foreach (var mb in scripts) if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                foreach (var g in all)
                {
                    foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Routines.Stop(mb, r => true); }
                    g.destroyed = true;
                }
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                    Routines.Stop(mb, r => true);
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var ch in go.transform.children.ToList()) Gather(ch.go, all);
        }
    }
}
