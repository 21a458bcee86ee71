// Stand-in for DOTween (DG.Tweening): real tweens advanced every frame by the player loop, on scaled or unscaled time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only three eases exist here, and their numeric values differ from DOTween's Ease, which
    /// starts with Unset and has many more members. Eased treats anything but OutQuad and OutCubic
    /// as linear.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum ScrambleMode { None }

    public abstract class Tween
    {
        internal float duration;            // one loop
        internal int loops = 1;             // -1 = infinite
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, started, completed, killed;
        internal Sequence parent;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;
        float elapsed;
        int loop;

        internal Tween() { TweenManager.tweens.Add(this); }

        internal float Total => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);

        // 渲染一圈内的时刻 t (0..duration)
        internal abstract void Render(float t);

        internal virtual bool TargetGone() => (object)target != null && target == null;

        internal float Eased(float t)
        {
            if (duration <= 0f) return 1f;
            float f = Math.Clamp(t / duration, 0f, 1f);
            switch (ease)
            {
                case Ease.OutQuad: return 1f - (1f - f) * (1f - f);
                case Ease.OutCubic: return 1f - (1f - f) * (1f - f) * (1f - f);
                default: return f;
            }
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            Goto(elapsed);
        }

        // 跳到整段(含循环)的时刻 pos; 到达末尾时只触发一次 OnComplete
        internal void Goto(float pos)
        {
            if (completed) return;
            if (duration <= 0f || pos >= Total)
            {
                Complete();
                return;
            }
            int l = (int)(pos / duration);
            if (l != loop)
            {
                Render(duration);
                loop = l;
                Rewind();
            }
            Render(pos - l * duration);
        }

        internal void Complete()
        {
            if (completed) return;
            Render(duration);
            completed = true;
            if (onComplete != null) onComplete();
        }

        internal virtual void Rewind()
        {
            completed = false;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                t.parent = this;
                duration = Math.Max(duration, at + t.Total);
            }
            items.Add(new Item { at = at, tween = t, callback = callback });
        }

        internal override void Render(float t)
        {
            t = Eased(t) * duration;
            foreach (Item it in items.ToArray())
            {
                if (t < it.at) continue;
                if (it.tween != null)
                {
                    if (!it.tween.killed) it.tween.Goto(t - it.at);
                }
                else if (!it.fired)
                {
                    it.fired = true;
                    if (it.callback != null) it.callback();
                }
            }
        }

        internal override bool TargetGone()
        {
            foreach (Item it in items)
                if (it.tween != null && it.tween.TargetGone()) return true;
            return false;
        }

        internal override void Rewind()
        {
            base.Rewind();
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null) items[i].tween.Rewind();
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new DG.Tweening.Sequence();

        public static TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>(null, getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f);
    }

    static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager() { UnityEngine.StandIn.Player.TweenStep += Step; }

        static void Step(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.parent != null || t.killed) continue;
                try
                {
                    if (t.TargetGone()) t.killed = true;
                    else
                    {
                        t.Advance(t.isIndependentUpdate ? unscaledDt : dt);
                        if (t.completed) t.killed = true;
                    }
                }
                catch (Exception e)
                {
                    t.killed = true;
                    UnityEngine.Debug.LogError(e);
                }
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly Func<T1, T2, float, T1> lerp;
        readonly T2 endValue;
        T1 startValue;

        internal TweenerCore(UnityEngine.Object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        // 首次渲染时才取起始值 (DOTween 的 startup)
        internal override void Render(float t)
        {
            if (!started)
            {
                started = true;
                startValue = getter();
            }
            setter(lerp(startValue, endValue, Eased(t)));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) Render(0f);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
    public struct StringOptions { }
}
