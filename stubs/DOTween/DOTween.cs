// Stand-in for the DOTween tweening library (not DOTween's code): tweens that really run, frame by
// frame, on the engine stand-in's simulated time, driven by one hidden object's Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBounce }

    public enum RotateMode { WorldAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool killed;
        float elapsed;
        int loopsDone;

        // Sets what the tween shows at a time within one loop; the first call reads the start values.
        internal abstract void Goto(float time);
        // Back to the start values, for the next loop.
        internal abstract void Rewind();
        internal virtual bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            while (duration > 0 && elapsed >= duration && (loops < 0 || loopsDone < loops - 1))
            {
                Goto(duration);
                Rewind();
                elapsed -= duration;
                loopsDone++;
            }
            if (elapsed >= duration) Complete();
            else Goto(elapsed);
        }

        internal void Complete()
        {
            Goto(duration);
            killed = true;
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        Action start;
        Action<float> apply;
        bool started;

        internal Tweener(object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override void Goto(float time)
        {
            if (!started) start();
            started = true;
            apply(duration <= 0 ? 1 : Eased(Math.Min(time / duration, 1)));
        }

        internal override void Rewind()
        {
            if (started) apply(0);
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                default:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
            }
        }
    }

    // Plays its tweens one after the other; they do not play on their own.
    public sealed class Sequence : Tween
    {
        List<Tween> tweens = new List<Tween>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            tweens.Add(t);
            duration += t.duration;
            return this;
        }

        internal override bool TargetGone => tweens.Any(t => t.TargetGone);

        /// <summary>
        /// A sequence's own ease is never used here: its time passes straight through to its
        /// tweens. So the Linear set above, and any SetEase on a sequence, change nothing, whereas
        /// DOTween eases the sequence's whole timeline.
        /// </summary>
        internal override void Goto(float time)
        {
            float offset = 0;
            foreach (Tween t in tweens)
            {
                if (time < offset) break;
                t.Goto(Math.Min(time - offset, t.duration));
                offset += t.duration;
            }
        }

        internal override void Rewind()
        {
            for (int i = tweens.Count - 1; i >= 0; i--) tweens[i].Rewind();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Only tweens whose target is this exact object are found, whereas DOTween's Kill also
        /// matches an id set with SetId.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            List<Tween> found = tweens.FindAll(t => t.target == target);
            foreach (Tween t in found) t.Kill(complete);
            return found.Count;
        }

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(driver);
                driver.AddComponent<TweenDriver>();
            }
            tweens.Add(t);
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!t.killed && t.TargetGone) t.killed = true;
                if (!t.killed) t.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, Func<T, float, T> at, float duration)
        {
            T from = default(T);
            return new Tweener(target, duration, () => from = get(), p => set(at(from, p)));
        }

        internal static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration) =>
            To(target, get, set, (from, p) => from + (end - from) * p, duration);

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            To(target, get, set, (from, p) => from + (end - from) * p, duration);
    }

    sealed class TweenDriver : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }
}
