// Stand-in for DOTween (DG.Tweening): the settings, control and shortcut extension methods the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            // A nested tween is run by its sequence only.
            t.nested = true;
            TweenEngine.Remove(t);
            s.Add(t, null, t.Duration);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(null, null, interval); return s; }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(null, callback, 0); return s; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

        public static T SetAutoKill<T>(this T t) where T : Tween { return t.SetAutoKill(true); }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        /// <summary>Stops the tween where it is, or first sends it to its end when complete is true.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete) t.Goto(t.Duration);
            t.killed = true;
            TweenEngine.Remove(t);
        }

        /// <summary>Sends the tween to its end at once, a sequence's callbacks included (the game asks for them), and kills
        /// it when it auto-kills.</summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t.killed) return;
            // withCallbacks is never read; in DOTween, passing false makes a sequence skip its
            // internal callbacks.
            t.Goto(t.Duration);
            t.elapsed = t.Duration;
            if (t.autoKill) t.Kill();
        }
    }

    internal static class Lerp
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(Float(a.x, b.x, t), Float(a.y, b.y, t)); }
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t)); }
        internal static Color Col(Color a, Color b, float t) { return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t)); }
        /// <summary>Each Euler angle turns the short way round (DOTween's RotateMode.Fast).</summary>
        internal static Vector3 Euler(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + Turn(a.x, b.x) * t, a.y + Turn(a.y, b.y) * t, a.z + Turn(a.z, b.z) * t);
        }
        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove takes an optional snapping flag, as do DOAnchorPos and DOAnchorPos3D;
        /// these shortcuts have none.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Lerp.V3);
        }

        /// <summary>
        /// DOTween's DORotate also takes a RotateMode argument, Fast by default; this one has no
        /// mode parameter.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerp.Euler);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.localScale.x,
                v => { var s = target.localScale; s.x = v; target.localScale = s; }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration, Lerp.Float);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp.V2);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, Lerp.V3);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Col);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return new TweenerCore<float>(target, () => target.color.a,
                v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp.Float);
        }
    }
}
