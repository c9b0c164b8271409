// Small working replacement of the tween library: real tweens on transforms, UI colours and getter/setter
// pairs, run by a hidden component that advances every live tween by Time.deltaTime each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// These enums have fewer members than the library's: only ErrorsOnly logging, no Incremental
    /// loop type, five eases and two rotate modes.
    /// </summary>
    public enum LogBehaviour { ErrorsOnly }
    public enum LoopType { Restart, Yoyo }
    public enum Ease { Linear, OutQuad, InBack, OutBack, OutCubic }
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    namespace Core
    {
        public delegate T DOGetter<out T>();
        public delegate void DOSetter<in T>(T pNewValue);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();
        static DOTweenRunner runner;
        static bool runnerMade;

        /// <summary>
        /// This Init only makes the runner and ignores all three arguments, while the library's
        /// Init applies the recycling, safe-mode and logging settings they give.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            EnsureRunner();
        }

        public static Tweener To(Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Add(new TweenerCore<Vector3>(null, () => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));

        public static Sequence Sequence() => Add(new Sequence());

        // Kills the free-standing tweens on a target; returns how many.
        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in live.ToArray())
                if (ReferenceEquals(t.target, target) && t.active) { t.active = false; n++; }
            live.RemoveAll(t => !t.active);
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureRunner();
            live.Add(t);
            return t;
        }

        // The runner object is made on first use and again if something (a scene reset) destroyed it.
        static void EnsureRunner()
        {
            if (runnerMade && runner != null) return;
            live.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenRunner>();
            runnerMade = true;
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in live.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone()) { t.active = false; continue; }
                t.Advance(dt);
                if (t.finished) { t.active = false; t.onComplete?.Invoke(); }
            }
            live.RemoveAll(t => !t.active);
        }
    }

    public class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative, started, finished, active = true;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onComplete;

        // Length of one loop, without delay.
        internal abstract float CycleLength();
        // Captures start values (once, when the tween starts).
        internal abstract void Begin();
        // Applies the state at time t (0..CycleLength) inside one loop; forward tells the direction of play.
        internal abstract void Apply(float t, bool forward);

        public float Duration(bool includeLoops = true) =>
            !includeLoops ? CycleLength() : loops < 0 ? float.PositiveInfinity : CycleLength() * loops;

        internal bool TargetGone() => target is UnityEngine.Object o && o == null;

        internal void Advance(float dt) { elapsed += dt; GoTo(elapsed, dt >= 0); }

        // Puts the tween at time t since it was made (delay included).
        internal void GoTo(float t, bool forward)
        {
            float local = t - delay;
            if (local < 0f && !started) return;
            if (!started) { started = true; Begin(); onStart?.Invoke(); }
            float cycle = CycleLength();
            float total = Duration();
            if (local < 0f) local = 0f;
            if (local >= total) { local = total; finished = true; }
            int loop = cycle > 0f ? (int)Math.Floor(local / cycle) : 0;
            float inCycle = cycle > 0f ? local - loop * cycle : 0f;
            if (finished && loop > 0 && inCycle <= 0f) { loop--; inCycle = cycle; }
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            Apply(back ? cycle - inCycle : inCycle, forward != back);
        }

        internal static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                default: return -t * (t - 2f); // OutQuad, the default
            }
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        readonly T endGiven;
        readonly float duration;
        T from, to;

        internal TweenerCore(object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target; this.get = get; this.set = set; endGiven = end;
            this.duration = Math.Max(0f, duration); this.lerp = lerp; this.add = add;
        }

        internal override float CycleLength() => duration;
        internal override void Begin() { from = get(); to = isRelative ? add(from, endGiven) : endGiven; }
        internal override void Apply(float t, bool forward) =>
            set(lerp(from, to, duration > 0f ? Evaluate(ease, t / duration) : 1f));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAppendAt;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { lastAppendAt = CycleLength(); return Insert(lastAppendAt, t); }
        public Sequence Join(Tween t) => Insert(lastAppendAt, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.live.Remove(t);
            if (t.loops < 0) t.loops = 1; // an endless tween cannot sit inside a sequence
            int i = items.FindIndex(x => x.at > atPosition); // kept in time order, ties in insertion order
            items.Insert(i < 0 ? items.Count : i, (atPosition, t));
            return this;
        }

        internal override float CycleLength()
        {
            float len = 0f;
            foreach (var (at, t) in items) len = Math.Max(len, at + t.delay + t.Duration());
            return len;
        }

        internal override void Begin() { }

        internal override void Apply(float t, bool forward)
        {
            if (forward)
                for (int i = 0; i < items.Count; i++) Place(items[i], t, true);
            else
                for (int i = items.Count - 1; i >= 0; i--) Place(items[i], t, false);
        }

        static void Place((float at, Tween tween) item, float t, bool forward)
        {
            Tween tw = item.tween;
            if (!tw.active) return;
            float local = t - item.at;
            bool wasFinished = tw.finished;
            tw.finished = false;
            tw.GoTo(local, forward);
            if (tw.finished && !wasFinished && forward) tw.onComplete?.Invoke();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Add(new TweenerCore<Vector3>(target, get, set, end, duration, Vector3.LerpUnclamped, (a, b) => a + b));

        static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Add(new TweenerCore<float>(target, get, set, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);

        // Fast: the shortest way to the end rotation. FastBeyond360: the Euler angles themselves are tweened.
        static Tweener Rotate(Transform t, Func<Quaternion> get, Action<Quaternion> set, Vector3 endEuler, float duration, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return V3(t, () => get().eulerAngles, e => set(Quaternion.Euler(e)), endEuler, duration);
            return DOTween.Add(new TweenerCore<Quaternion>(t, get, set, Quaternion.Euler(endEuler), duration,
                Quaternion.SlerpUnclamped, (a, b) => a * b));
        }

        // Alpha of a UI graphic's colour.
        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            F(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);

        // Kills the tweens started on this transform (those not placed in a sequence); returns how many.
        public static int DOKill(this Component target) => DOTween.Kill(target);
    }
}
