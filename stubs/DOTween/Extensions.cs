// Stand-in for DOTween's extension methods (settings, control, shortcuts); the real plugin is not available here.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Chainable settings; each returns the tween so the chain keeps its type.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween => SetRelative(t, true);

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (t == null || t.isRelative == isRelative) return t;
            t.isRelative = isRelative;
            t.OnRelativeChanged();
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null) t.loopType = loopType;
            return SetLoops(t, loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => SetEase(t, ease, 1.70158f, 0f);

        /// <summary>For Flash eases the amplitude is the number of flashes.</summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.startedUp) t.delay = t.delayLeft = Math.Max(0f, delay);
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        /// <summary>Animates from the given value to the current one; the target jumps to the given value now.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null) t.ApplyFrom();
            return t;
        }
    }

    /// <summary>Control methods; all tolerate a null tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// Play does nothing here except return the tween, whereas DOTween's Play starts or resumes
        /// a paused tween.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>Kills the tween; with complete, a finite tween first jumps to its end and fires OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed || t.nested) return;
            if (complete && !(DOTween.safeMode && t.TargetDead()))
            {
                try { t.Complete(); }
                catch (Exception) when (DOTween.safeMode) { }
            }
            t.killed = true;
            DOTween.Detach(t);
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? t.FullDuration : t.LoopDuration;
        }
    }

    /// <summary>Shortcuts on engine components; each tween has the component as target.</summary>
    public static class ShortcutExtensions
    {
        private static TweenerCore<float, float, NoOptions> F(object target, DOGetter<float> g, DOSetter<float> s,
            float end, float duration)
        {
            var t = new TweenerCore<float, float, NoOptions>(g, s, end, duration, DOTween.FAdd, DOTween.FLerp);
            t.target = target;
            return DOTween.Add(t);
        }

        private static TweenerCore<Vector3, Vector3, NoOptions> V(object target, DOGetter<Vector3> g,
            DOSetter<Vector3> s, Vector3 end, float duration)
        {
            var t = new TweenerCore<Vector3, Vector3, NoOptions>(g, s, end, duration, DOTween.V3Add, DOTween.V3Lerp);
            t.target = target;
            return DOTween.Add(t);
        }

        /// <summary>Snaps Euler components within 1e-3 of a whole degree, so relative turns stay on exact steps.</summary>
        private static Vector3 Snap(Vector3 e) => new Vector3(SnapF(e.x), SnapF(e.y), SnapF(e.z));

        private static float SnapF(float v)
        {
            float r = (float)Math.Round(v);
            return Math.Abs(v - r) < 1e-3f ? r : v;
        }

        private static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        /// <summary>Euler tween; Fast (absolute) takes the shortest way on each axis.</summary>
        private static TweenerCore<Vector3, Vector3, NoOptions> Euler(object target, DOGetter<Vector3> g,
            DOSetter<Vector3> s, Vector3 end, float duration)
        {
            var t = V(target, () => Snap(g()), s, end, duration);
            t.onSetup = tw =>
            {
                if (tw.isRelative) return;
                if (tw.isFrom)
                {
                    Vector3 a = tw.end, b = tw.start;
                    tw.start = new Vector3(a.x + Wrap(b.x - a.x), a.y + Wrap(b.y - a.y), a.z + Wrap(b.z - a.z));
                }
                else
                {
                    Vector3 a = tw.start, b = tw.end;
                    tw.end = new Vector3(a.x + Wrap(b.x - a.x), a.y + Wrap(b.y - a.y), a.z + Wrap(b.z - a.z));
                }
            };
            return t;
        }

        /// <summary>Oscillates around the start value and ends on it (relative/From do not apply).</summary>
        private static TweenerCore<Vector3, Vector3, NoOptions> Punch(object target, DOGetter<Vector3> g,
            DOSetter<Vector3> s, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            var t = V(target, g, s, punch, duration);
            t.ease = Ease.Linear;
            t.onSetup = tw => tw.start = tw.end = tw.origin;
            t.lerp = (a, b, u) =>
            {
                float o = (1f - u) * (float)Math.Sin(Math.PI * Math.Max(1, vibrato) * u);
                if (o < 0f) o *= elasticity;
                return new Vector3(a.x + punch.x * o, a.y + punch.y * o, a.z + punch.z * o);
            };
            return t;
        }

        private static Vector3 WithX(Vector3 v, float x) { v.x = x; return v; }
        private static Vector3 WithY(Vector3 v, float y) { v.y = y; return v; }
        private static Vector3 WithZ(Vector3 v, float z) { v.z = z; return v; }

        // Transform
        public static TweenerCore<Vector3, Vector3, NoOptions> DOMove(this Transform target, Vector3 endValue,
            float duration, bool snapping = false) =>
            V(target, () => target.position, v => target.position = v, endValue, duration);

        /// <summary>
        /// The snapping flag is ignored by this stub's move and jump shortcuts, whereas DOTween
        /// rounds the animated values to whole numbers when snapping is true.
        /// </summary>
        public static TweenerCore<float, float, NoOptions> DOMoveX(this Transform target, float endValue,
            float duration, bool snapping = false) =>
            F(target, () => target.position.x, x => target.position = WithX(target.position, x), endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOMoveY(this Transform target, float endValue,
            float duration, bool snapping = false) =>
            F(target, () => target.position.y, y => target.position = WithY(target.position, y), endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOMoveZ(this Transform target, float endValue,
            float duration, bool snapping = false) =>
            F(target, () => target.position.z, z => target.position = WithZ(target.position, z), endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOLocalMoveY(this Transform target, float endValue,
            float duration, bool snapping = false) =>
            F(target, () => target.localPosition.y, y => target.localPosition = WithY(target.localPosition, y),
                endValue, duration);

        /// <summary>
        /// Only LocalAxisAdd gets its own path here. FastBeyond360 and WorldAxisAdd fall through to
        /// the shortest-way Euler tween, whereas DOTween lets FastBeyond360 turn past 360 degrees
        /// and makes WorldAxisAdd add the rotation about world axes.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, NoOptions> DORotate(this Transform target, Vector3 endValue,
            float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd) return AxisAdd(target, endValue, duration, false);
            return Euler(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOLocalRotate(this Transform target, Vector3 endValue,
            float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd) return AxisAdd(target, endValue, duration, true);
            return Euler(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        /// <summary>Adds the Euler value about the transform's own axes (always an offset).</summary>
        private static TweenerCore<Vector3, Vector3, NoOptions> AxisAdd(Transform target, Vector3 by, float duration,
            bool local)
        {
            Quaternion baseRot = Quaternion.identity;
            var t = V(target, () => Vector3.zero, v =>
            {
                if (local) target.localRotation = baseRot * Quaternion.Euler(v);
                else target.rotation = baseRot * Quaternion.Euler(v);
            }, by, duration);
            t.onSetup = tw =>
            {
                baseRot = local ? target.localRotation : target.rotation;
                if (tw.isFrom) { tw.start = tw.value; tw.end = Vector3.zero; }
                else { tw.start = Vector3.zero; tw.end = tw.value; }
            };
            return t;
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, Vector3 endValue,
            float duration) =>
            V(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, float endValue,
            float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<float, float, NoOptions> DOScaleY(this Transform target, float endValue,
            float duration) =>
            F(target, () => target.localScale.y, y => target.localScale = WithY(target.localScale, y), endValue,
                duration);

        public static TweenerCore<Vector3, Vector3, NoOptions> DOPunchScale(this Transform target, Vector3 punch,
            float duration, int vibrato = 10, float elasticity = 1f) =>
            Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);

        public static TweenerCore<Vector3, Vector3, NoOptions> DOPunchRotation(this Transform target, Vector3 punch,
            float duration, int vibrato = 10, float elasticity = 1f) =>
            Punch(target, () => Snap(target.localEulerAngles), v => target.localEulerAngles = v, punch, duration,
                vibrato, elasticity);

        /// <summary>Adds to the scale by deltas, so it can run alongside other scale tweens.</summary>
        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 last = Vector3.zero;
            var t = V(target, () => last, v =>
            {
                Vector3 s = target.localScale;
                target.localScale = new Vector3(s.x + v.x - last.x, s.y + v.y - last.y, s.z + v.z - last.z);
                last = v;
            }, byValue, duration);
            t.onSetup = tw => { tw.start = Vector3.zero; tw.end = tw.value; };
            return t;
        }

        /// <summary>Moves to the local end value while hopping numJumps times jumpPower high; returns a Sequence.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps,
            float duration, bool snapping = false)
        {
            Sequence seq = DOTween.Sequence();
            seq.target = target;
            int n = Math.Max(1, numJumps);
            var t = V(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
            t.ease = Ease.Linear;
            t.lerp = (a, b, u) =>
            {
                Vector3 p = DOTween.V3Lerp(a, b, u);
                float k = u * n, f = k - (float)Math.Floor(k);
                p.y += jumpPower * 4f * f * (1f - f);
                return p;
            };
            seq.Append(t);
            return seq;
        }

        // Kill by target
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        // Camera, audio, UI
        public static TweenerCore<float, float, NoOptions> DOOrthoSize(this Camera target, float endValue,
            float duration) =>
            F(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOFade(this AudioSource target, float endValue,
            float duration) =>
            F(target, () => target.volume, v => target.volume = v, endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOFade(this CanvasGroup target, float endValue,
            float duration) =>
            F(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        public static TweenerCore<float, float, NoOptions> DOFade(this Graphic target, float endValue,
            float duration) =>
            F(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
    }
}
