// Stand-in for UnityEngine's coroutine types (Coroutine, YieldInstruction, WaitForSeconds, ...) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Scaled time: never ends while timeScale is 0.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A yield that waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Unscaled time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                // Here the wait ends once realtimeSinceStartup comes within 1e-5 seconds of the
                // end time, while Unity's WaitForSecondsRealtime compares with the end time
                // exactly.
                if (Time.realtimeSinceStartup < until - 1e-5f) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>A running routine owned by a MonoBehaviour.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int kind, frame; // kind: 0 next frame, 1 scaled seconds, 2 end of frame, 3 another coroutine
        internal float until;
        internal Coroutine waitFor;
        internal bool done;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            Engine.depth++;
            try
            {
                while (!c.done)
                {
                    var top = c.stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                    if (c.done) return;
                    if (!moved)
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0) Finish(c);
                        continue;
                    }
                    c.frame = Time.frameCount;
                    switch (top.Current)
                    {
                        case WaitForSeconds w: c.kind = 1; c.until = Time.time + w.seconds; return;
                        case WaitForEndOfFrame _: c.kind = 2; return;
                        case Coroutine other: c.kind = 3; c.waitFor = other; return;
                        case IEnumerator nested: c.stack.Push(nested); continue;
                        default: c.kind = 0; return;
                    }
                }
            }
            finally { Engine.Leave(); }
        }

        /// <summary>Resumes the coroutines whose wait is over (end-of-frame ones only when endOfFrame).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                bool later = Time.frameCount > c.frame, ready;
                if (endOfFrame) ready = c.kind == 2;
                else if (c.kind == 0) ready = later;
                else if (c.kind == 1) ready = later && Time.time >= c.until - 1e-5f;
                else if (c.kind == 3) ready = c.waitFor == null || c.waitFor.done;
                else ready = false;
                if (ready) Advance(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        internal static void Stop(Coroutine c) { if (c != null) Finish(c); }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in running.ToArray()) if (c.owner == owner && c.routine == routine) Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        internal static void Clear()
        {
            foreach (var c in running) c.done = true;
            running.Clear();
        }
    }
}
