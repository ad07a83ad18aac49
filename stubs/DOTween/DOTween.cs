// Stand-in for DOTween's static manager (DOTween, DOVirtual, eases); the real plugin is not available here.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Returned by DOTween.Init.</summary>
    public interface IDOTweenInit { }

    /// <summary>Keeps the active tweens and advances them once per engine frame.</summary>
    public static class DOTween
    {
        private sealed class InitResult : IDOTweenInit { }

        private static readonly List<Tween> active = new List<Tween>();
        internal static bool safeMode = true;

        /// <summary>
        /// Only useSafeMode is applied in this stub. recycleAllByDefault and logBehaviour are
        /// ignored, whereas DOTween applies all three settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null,
            LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) safeMode = useSafeMode.Value;
            return new InitResult();
        }

        /// <summary>
        /// This stub offers only the Vector3 overload of To, whereas DOTween also has overloads for
        /// float, int, Color and other value types.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, NoOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, NoOptions>(getter, setter, endValue, duration, V3Add, V3Lerp));
        }

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>Kills the tweens with that target or id (completing finite ones first when asked).</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !Matches(t, targetOrId)) continue;
                n++;
                if (complete && !(safeMode && t.TargetDead())) SafeRun(t, t.Complete);
                t.killed = true;
            }
            active.RemoveAll(t => t.killed);
            return n;
        }

        /// <summary>True while an active top-level tween has that target or id.</summary>
        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in active)
                if (!t.killed && !t.completed && Matches(t, targetOrId)) return true;
            return false;
        }

        internal static void EngineUpdate(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                if (safeMode && t.TargetDead()) { t.killed = true; continue; }
                float dt = t.unscaled ? unscaledDelta : scaledDelta;
                SafeRun(t, () => t.Update(dt));
            }
            active.RemoveAll(t => t.killed);
        }

        internal static void EngineReset()
        {
            foreach (Tween t in active) t.killed = true;
            active.Clear();
            safeMode = true;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        internal static void Detach(Tween t) => active.Remove(t);

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>In safe mode, a tween whose getter/setter throws (e.g. destroyed target) is dropped silently.</summary>
        private static void SafeRun(Tween t, Action a)
        {
            if (!safeMode) { a(); return; }
            try { a(); }
            catch (Exception) { t.killed = true; }
        }

        private static bool Matches(Tween t, object o) =>
            ReferenceEquals(t.target, o) || (t.id != null && t.id.Equals(o));

        internal static readonly Func<Vector3, Vector3, Vector3> V3Add = (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal static readonly Func<Vector3, Vector3, float, Vector3> V3Lerp = (a, b, f) =>
            new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        internal static readonly Func<float, float, float> FAdd = (a, b) => a + b;
        internal static readonly Func<float, float, float, float> FLerp = (a, b, f) => a + (b - a) * f;
    }

    /// <summary>Tween-based helpers not bound to a target.</summary>
    public static class DOVirtual
    {
        /// <summary>Calls back once after delay seconds (unscaled time when ignoreTimeScale).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Interval { duration = delay, ease = Ease.Linear, unscaled = ignoreTimeScale, onComplete = callback };
            return DOTween.Add(t);
        }
    }

    /// <summary>Ease curves: fraction of time in [0,1] to fraction of value.</summary>
    internal static class EaseFn
    {
        internal static float Eval(Ease e, float t, float amplitude, float period)
        {
            if (t <= 0f) t = 0f;
            if (t >= 1f) t = 1f;
            const float PI = (float)Math.PI;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InSine: return 1f - (float)Math.Cos(t * PI / 2f);
                case Ease.InOutSine: return -((float)Math.Cos(PI * t) - 1f) / 2f;
                case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case Ease.OutBack: { float u = t - 1f, s = amplitude; return 1f + (s + 1f) * u * u * u + s * u * u; }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.Flash: return Flash(t, amplitude, period);
                case Ease.InOutFlash: return Flash(-((float)Math.Cos(PI * t) - 1f) / 2f, amplitude, period);
                // Any ease not listed above, such as InQuad or OutElastic, falls back to linear in
                // this stub, whereas DOTween gives each ease its own curve.
                default: return t;
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        /// <summary>Goes to the end and back `flashes` times: ends on the end value when odd, on the start when even
        /// (the period is not modelled).</summary>
        private static float Flash(float t, float flashes, float period)
        {
            int n = Math.Max(1, (int)Math.Round(flashes));
            float s = t * n;
            int k = (int)Math.Floor(s);
            float f = s - k;
            if (k >= n) { k = n - 1; f = 1f; }
            float v = (k & 1) == 0 ? f : 1f - f;
            return v;
        }
    }
}
