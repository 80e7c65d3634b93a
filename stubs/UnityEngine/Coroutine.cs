// Stand-in for Unity's coroutines and yield instructions (no Unity here): a coroutine runs at once
// up to its first yield, then StandInHost's frames resume it when what it yielded is over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    // Done when StandInHost completes it, at the start of the frame after it began.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Only 0 or 1 in this stub, where Unity's progress can take values in between while
        /// loading.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal object wait;
        internal int waitFrame;
        internal double until;
        internal bool done;

        internal Coroutine() { }
    }

    static class Routines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started because the routine is null"); return null; }
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, method = method };
            c.stack.Push(routine);
            all.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine other && !other.done) other.waiters.Add(c);
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = StandInHost.time + w.seconds - 1e-6;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (var w in c.waiters)
                if (!w.done && w.wait == c) { w.wait = null; Step(w); }
        }

        internal static void Stop(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in all) if (c.owner == mb && which(c)) c.done = true;
            if (mb.destroyed) invokes.RemoveAll(i => i.mb == mb);
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add((mb, name, StandInHost.time + time - 1e-6));
        }

        // phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
        internal static void Resume(int phase)
        {
            if (phase == 1)
                foreach (var i in invokes.ToList())
                {
                    if (i.due > StandInHost.time) continue;
                    invokes.Remove(i);
                    if (!i.mb.destroyed && i.mb.go.activeInHierarchy) Life.Call(i.mb, i.name);
                }
            foreach (var c in all.ToList())
            {
                if (c.done || !Ready(c, phase)) continue;
                c.wait = null;
                Step(c);
            }
            all.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, int phase)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return phase == 2;
            if (w is WaitForFixedUpdate) return phase == 0 && Time.frameCount > c.waitFrame;
            if (phase != 1) return false;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return Time.frameCount > c.waitFrame && (!(w is WaitForSeconds) || StandInHost.time >= c.until);
        }

        internal static void Clear() { all.Clear(); invokes.Clear(); }
    }
}
