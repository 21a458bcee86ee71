// Stand-in for DOTween (DG.Tweening): the shortcut, UI-module and settings extension methods the game calls.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;

        static Func<Vector3, Vector3, float, Vector3> VLerp(bool snapping)
        {
            if (!snapping) return Lerp;
            return (a, b, f) => { Vector3 v = Lerp(a, b, f); return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); };
        }

        static float Wrap180(float d) { d %= 360f; return d > 180f ? d - 360f : (d < -180f ? d + 360f : d); }

        static Quaternion Rotate(Quaternion start, Vector3 end, float f, RotateMode mode)
        {
            Vector3 s = start.eulerAngles, d = end - s;
            if (mode == RotateMode.Fast) d = new Vector3(Wrap180(d.x), Wrap180(d.y), Wrap180(d.z));
            return Quaternion.Euler(s + d * f);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                v => { Vector3 p = target.localPosition; p.x = v.x; target.localPosition = p; }, new Vector3(endValue, 0f, 0f), duration, VLerp(snapping));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition,
                v => { Vector3 p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0f, endValue, 0f), duration, VLerp(snapping));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration, VLerp(snapping));

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration, Lerp);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.localRotation, q => target.localRotation = q,
                endValue, duration, (a, b, f) => Rotate(a, b, f, mode));

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, () => target.rotation, q => target.rotation = q,
                endValue, duration, (a, b, f) => Rotate(a, b, f, mode));
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3DY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.anchoredPosition3D,
                v => { Vector3 p = target.anchoredPosition3D; p.y = snapping ? Mathf.Round(v.y) : v.y; target.anchoredPosition3D = p; },
                new Vector3(0f, endValue, 0f), duration, (a, b, f) => new Vector3(a.x, a.y + (b.y - a.y) * f, a.z));

        // 只改透明度
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => new TweenerCore<Color, Color, ColorOptions>(target, () => target.color,
                c => { Color now = target.color; now.a = c.a; target.color = now; },
                new Color(0f, 0f, 0f, endValue), duration, (a, b, f) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * f));

        // 逐字显示 endValue, 其后接上原文剩下的部分
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => new TweenerCore<string, string, StringOptions>(target, () => target.text ?? "", s => target.text = s, endValue ?? "", duration,
                (a, b, f) =>
                {
                    // richTextEnabled, scrambleMode and scrambleChars are ignored here. The text
                    // is cut at a plain character count, so a rich-text tag can appear half-typed.
                    // DOTween, when richTextEnabled is true, reveals such tags whole.
                    int n = (int)Math.Round(b.Length * f);
                    return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
                });
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }

        // 补间创建后即自动播放, Play 只需保证它在播放
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// In DOTween, SetLoops has no effect once the tween has started, and infinite loops are
        /// not applied inside a Sequence. Here the count always changes Total, and -1 on an
        /// appended tween makes the Sequence's duration infinite.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
    }
}
