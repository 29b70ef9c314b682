// Stand-in for the DOTween add-on (DG.Tweening): tweens and sequences that move values over the
// host's frames. A tween reads its start value when it begins (after its delay), moves linearly
// (eases are kept out: nothing draws the values in between), ends on exactly its end value and
// then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutBounce }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal float delay, elapsed;
        internal int loops = 1, loopsDone;
        internal TweenCallback onComplete;

        /// <summary>Advances by dt; true once the tween has ended.</summary>
        internal abstract bool Advance(float dt);

        internal void Rewind()
        {
            elapsed = 0;
            loopsDone = 0;
        }

        /// <summary>Ends one pass: replays from the start values while loops are left, else completes.</summary>
        protected bool EndPass()
        {
            // A loops value of -1, which DOTween plays forever, ends here after one pass, because
            // 1 < -1 is false.
            if (++loopsDone < loops)
            {
                OnReplay();
                return false;
            }
            onComplete?.Invoke();
            return true;
        }

        protected abstract void OnReplay();
    }

    public class Tweener : Tween
    {
        internal readonly Component target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        bool begun;

        internal Tweener(Component target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.active.Add(this);
        }

        internal override bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!begun) begin();
            begun = true;
            float k = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(k);
            return k >= 1 && EndPass();
        }

        protected override void OnReplay() => elapsed = delay;
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        internal Sequence() => DOTween.active.Add(this);

        /// <summary>Plays the tween after the ones appended before it.</summary>
        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add(t);
            return this;
        }

        internal override bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            for (; index < items.Count; index++, dt = 0)
                if (!items[index].Advance(dt)) return false;
            return EndPass();
        }

        protected override void OnReplay()
        {
            index = 0;
            foreach (Tween t in items) t.Rewind();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        /// <summary>
        /// Does nothing in this stub; DOTween's Init sets up its tween engine and settings.
        /// </summary>
        public static void Init() { }

        public static Sequence Sequence() => new Sequence();

        /// <summary>One frame of every running tween; those on inactive objects wait, those on destroyed ones end.</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                Component target = (t as Tweener)?.target;
                if (target != null && target.destroyed) active.Remove(t);
                else if (target == null || target.gameObject.activeInHierarchy)
                    if (t.Advance(dt)) active.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween moves linearly, unlike DOTween, which shapes a
        /// tween's progress by its ease curve, OutBounce included.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 start = default;
            return new Tweener(t, duration, () => start = t.position, k => t.position = Vector3.Lerp(start, end, k));
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            float start = 0;
            return new Tweener(t, duration, () => start = t.localPosition.x,
                k => t.localPosition = new Vector3(Mathf.Lerp(start, end, k), t.localPosition.y, t.localPosition.z));
        }

        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration)
        {
            float start = 0;
            return new Tweener(t, duration, () => start = t.localPosition.z,
                k => t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, Mathf.Lerp(start, end, k)));
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            // Each Euler angle is lerped on its own, so a turn from 350 to 10 degrees sweeps back
            // through 180, whereas DOTween's default rotate mode takes the short 20-degree way.
            Vector3 start = default;
            return new Tweener(t, duration, () => start = t.eulerAngles, k => t.eulerAngles = Vector3.Lerp(start, end, k));
        }

        /// <summary>With LocalAxisAdd the turn is added to the local rotation.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 turn, float duration, RotateMode mode)
        {
            Quaternion start = default;
            return new Tweener(t, duration, () => start = t.localRotation, k => t.localRotation = start * Quaternion.Euler(turn * k));
        }

        public static Tweener DOColor(this Material m, Color end, string property, float duration)
        {
            Color start = default;
            return new Tweener(null, duration, () => start = m.GetColor(property), k => m.SetColor(property, Color.Lerp(start, end, k)));
        }

        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            float start = 0;
            return new Tweener(g, duration, () => start = g.color.a,
                k => g.color = new Color(g.color.r, g.color.g, g.color.b, Mathf.Lerp(start, end, k)));
        }
    }
}
