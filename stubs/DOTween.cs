// Replacement for DOTween (namespace DG.Tweening), written from what the game's scripts call:
// tweens that move a value over scaled time each frame and end exactly on their end value, eases,
// loops, callbacks, shakes, and the shortcuts on Transform, Rigidbody, Camera and Image. A tween
// whose target is destroyed stops quietly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>OutQuad is the default. Flash's overshoot is its number of flashes.</summary>
    public enum Ease { Linear, OutQuad, OutBack, Flash }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal Object target;
        internal bool hasTarget;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal TweenCallback onPlay;
        internal Action begin;
        internal Action<float> apply;
        internal bool killed;
        float elapsed;
        int loopsDone;
        bool begun;
        bool playing = true;

        public void Kill(bool complete = false)
        {
            if (killed)
                return;
            killed = true;
            if (complete)
            {
                apply(Eval(FinalFraction()));
                if (onComplete != null)
                    onComplete();
            }
        }

        public void Pause() { playing = false; }

        public void Play() { playing = true; }

        float FinalFraction()
        {
            return loopType == LoopType.Yoyo && loops > 0 && (loops - 1) % 2 == 1 ? 0 : 1;
        }

        internal void Update(float dt)
        {
            if (killed || !playing)
                return;
            if (hasTarget && target == null)
            {
                killed = true;
                return;
            }
            if (!begun)
            {
                begun = true;
                if (begin != null)
                    begin();
                if (onPlay != null)
                    onPlay();
            }
            elapsed += dt;
            while (duration > 0 && elapsed >= duration && (loops < 0 || loopsDone < loops - 1))
            {
                elapsed -= duration;
                loopsDone++;
            }
            if (duration <= 0 || (loops >= 0 && elapsed >= duration))
            {
                Kill(true);
                return;
            }
            float t = elapsed / duration;
            apply(Eval(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - t : t));
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((overshoot + 1) * t + overshoot) + 1;
                case Ease.Flash:
                    int flashes = Math.Max(1, (int)Math.Round(overshoot));
                    float seg = t * flashes;
                    int k = Math.Min((int)seg, flashes - 1);
                    return k % 2 == 0 ? seg - k : 1 - (seg - k);
                default:
                    return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static void KillAll()
        {
            foreach (Tween t in tweens)
                t.killed = true;
            tweens.Clear();
        }

        internal static Tweener Add(Object target, float duration, Action begin, Action<float> apply)
        {
            Tweener t = new Tweener
            {
                target = target,
                hasTarget = !ReferenceEquals(target, null),
                duration = duration,
                begin = begin,
                apply = apply
            };
            tweens.Add(t);
            return t;
        }

        /// <summary>Advances every tween; the host calls it once a frame.</summary>
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                t.Update(dt);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        static Tweener Move(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = get(), e => set(Vector3.LerpUnclamped(from, end, e)));
        }

        static Tweener Turn(Object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration)
        {
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(end);
            return DOTween.Add(target, duration, () => from = get(), e => set(Quaternion.SlerpUnclamped(from, to, e)));
        }

        /// <summary>Random offsets that die down over the tween, back on the start value at its end.</summary>
        static Tweener Shake(Object target, Func<Vector3> get, Action<Vector3, Vector3> set, Vector3 strength, float duration)
        {
            Vector3 from = Vector3.zero;
            // Every shaking shortcut ignores its vibrato and randomness arguments: a new random
            // offset per axis is drawn on each update and shrinks linearly. DOTween instead spaces
            // its shakes by vibrato and spreads their direction by randomness.
            Func<float> r = () => (float)(random.NextDouble() * 2 - 1);
            return DOTween.Add(target, duration, () => from = get(),
                e => set(from, Vector3.Scale(strength, new Vector3(r(), r(), r())) * (1 - e))).SetEase(Ease.Linear);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Move(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z),
                new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return Turn(t, () => t.rotation, q => t.rotation = q, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            return Turn(t, () => t.localRotation, q => t.localRotation = q, endValue, duration);
        }

        public static Tweener DOMove(this Rigidbody rb, Vector3 endValue, float duration)
        {
            return Move(rb, () => rb.position, v => rb.position = v, endValue, duration);
        }

        public static Tweener DORotate(this Rigidbody rb, Vector3 endValue, float duration)
        {
            return Turn(rb, () => rb.rotation, q => rb.rotation = q, endValue, duration);
        }

        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness)
        {
            return t.DOShakeScale(duration, Vector3.one * strength, vibrato, randomness);
        }

        public static Tweener DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Shake(t, () => t.localScale, (from, off) => t.localScale = from + off, strength, duration);
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato, float randomness)
        {
            Quaternion from = Quaternion.identity;
            return Shake(t, () => { from = t.localRotation; return Vector3.zero; },
                (zero, off) => t.localRotation = from * Quaternion.Euler(off), Vector3.one * strength, duration);
        }

        public static Tweener DOShakePosition(this Camera cam, float duration, Vector3 strength, int vibrato, float randomness)
        {
            Transform t = cam.transform;
            return Shake(cam, () => t.localPosition, (from, off) => t.localPosition = from + off, strength, duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(image, duration, () => from = image.color.a,
                e => image.color = new Color(image.color.r, image.color.g, image.color.b, from + (endValue - from) * e));
        }
    }
}
