// Stand-in for DOTween's tween types (Tween, Tweener, TweenerCore, Sequence); the real plugin is not available here.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of DOTween's Ease values, in a different order, so their integer values do not
    /// match the real enum, where Unset comes before Linear and many more curves follow.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBack, InSine, InBounce, InOutSine, OutCubic, InOutExpo, Flash, InOutFlash, InExpo, OutExpo }
    /// <summary>
    /// Unlike DOTween's LoopType, this stub has no Incremental loop type.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's RotateMode also has FastBeyond360 and WorldAxisAdd, which this stub leaves out.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>Base of every tween: timing, loops, ease, callbacks. Values are written by subclasses.</summary>
    public abstract class Tween
    {
        internal object target, id;
        internal float duration, delay, delayLeft, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float amplitude = 1.70158f, period;
        internal bool isRelative, isFrom, unscaled, startedUp, completed, killed, nested;
        internal TweenCallback onComplete;

        /// <summary>Length of one loop.</summary>
        internal virtual float LoopDuration => duration;

        /// <summary>Length of all loops (infinity for infinite loops), without the delay.</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : LoopDuration * Math.Max(1, loops);

        internal virtual void Startup() { startedUp = true; }

        /// <summary>Writes the state at the given eased fraction of one loop.</summary>
        internal abstract void Render(float easedFraction);

        internal virtual bool TargetDead() => target is UnityEngine.Object o && o == null;

        internal virtual void OnRelativeChanged() { }

        /// <summary>Moves to a time (without delay) over all loops.</summary>
        internal void Goto(float total)
        {
            float d = LoopDuration;
            if (d <= 0f) { Render(EaseFn.Eval(ease, 1f, amplitude, period)); return; }
            int n = Math.Max(1, loops);
            int idx; float local;
            if (loops >= 0 && total >= d * n) { idx = n - 1; local = d; }
            else { idx = (int)Math.Floor(total / d); local = total - idx * d; }
            if (local > d) local = d;
            if (loopType == LoopType.Yoyo && (idx & 1) == 1) local = d - local;
            Render(EaseFn.Eval(ease, local / d, amplitude, period));
        }

        /// <summary>One frame for a top-level tween.</summary>
        internal void Update(float dt)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            if (!startedUp) Startup();
            elapsed += dt;
            if (elapsed >= FullDuration - 1e-5f) Complete();
            else Goto(elapsed);
        }

        /// <summary>Jumps to the end (finite loops only), fires OnComplete once and kills.</summary>
        internal void Complete()
        {
            if (completed || killed || loops < 0) return;
            if (!startedUp) Startup();
            delayLeft = 0f;
            elapsed = FullDuration;
            Goto(elapsed);
            completed = killed = true;
            DOTween.Fire(onComplete);
        }

        /// <summary>Drives a tween nested in a sequence; x is the sequence time minus the tween's insert time.</summary>
        internal void SeqGoto(float x)
        {
            if (TargetDead()) return;
            float t = x - delay;
            if (t < 0f && !startedUp) return;
            if (t < 0f) t = 0f;
            if (!startedUp) Startup();
            float full = FullDuration;
            if (t >= full - 1e-5f)
            {
                Goto(full);
                if (!completed) { completed = true; DOTween.Fire(onComplete); }
            }
            else
            {
                completed = false;
                Goto(t);
            }
        }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
        internal abstract void ApplyFrom();
    }

    /// <summary>Runs nested tweens on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        private float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        internal override float LoopDuration
        {
            get
            {
                float d = 0f;
                for (int i = 0; i < children.Count; i++)
                {
                    float end = starts[i] + children[i].delay + children[i].FullDuration;
                    if (end > d) d = end;
                }
                return d;
            }
        }

        internal override void Render(float easedFraction)
        {
            float time = easedFraction * LoopDuration;
            for (int i = 0; i < children.Count; i++)
                if (time >= starts[i] || children[i].startedUp) children[i].SeqGoto(time - starts[i]);
        }

        public Sequence Append(Tween t) => Insert(LoopDuration, t);

        public Sequence Join(Tween t) => Insert(lastInsert, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || t.nested || t == this) return this;
            DOTween.Detach(t);
            t.nested = true;
            children.Add(t);
            starts.Add(atPosition);
            lastInsert = atPosition;
            return this;
        }
    }

    /// <summary>An empty tween that only waits (DOVirtual.DelayedCall).</summary>
    internal sealed class Interval : Tween
    {
        internal override void Render(float easedFraction) { }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Plug-in options placeholder (the stand-in needs none).</summary>
    public struct NoOptions { }

    /// <summary>Tweens a value read by a getter and written by a setter, from start to end.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal DOGetter<T1> getter;
        internal DOSetter<T1> setter;
        internal T1 value, origin, start, end;
        internal Func<T1, T1, T1> add;
        internal Func<T1, T1, float, T1> lerp;
        internal Action<TweenerCore<T1, T2, TPlugOptions>> onSetup;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 value, float duration,
            Func<T1, T1, T1> add, Func<T1, T1, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.value = value;
            this.duration = duration;
            this.add = add;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            startedUp = true;
            origin = getter();
            Compute();
        }

        private void Compute()
        {
            T1 v = isRelative ? add(origin, value) : value;
            if (isFrom) { start = v; end = origin; }
            else { start = origin; end = v; }
            onSetup?.Invoke(this);
        }

        internal override void ApplyFrom()
        {
            isFrom = true;
            if (!startedUp) Startup(); else Compute();
            setter(start);
        }

        internal override void OnRelativeChanged()
        {
            if (!startedUp) return;
            Compute();
            if (isFrom) setter(start);
        }

        internal override void Render(float e)
        {
            if (Math.Abs(e - 1f) < 1e-6f) setter(end);
            else if (Math.Abs(e) < 1e-6f) setter(start);
            else setter(lerp(start, end, e));
        }
    }
}
