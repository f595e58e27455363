// Stand-in for DOTween (DG.Tweening): tweens, sequences and shortcuts advancing on game time, driven by a hidden MonoBehaviour.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Func = System.Func<UnityEngine.Vector3>;
using Setter = System.Action<UnityEngine.Vector3>;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum Ease { Linear, InQuad, OutQuad, InExpo, OutExpo, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, killed, started, complete, nested, relative;
        internal double position;
        internal TweenCallback onComplete;

        internal Tween() { DOTween.Add(this); }
        internal double FullDuration => loops < 0 ? double.PositiveInfinity : (double)duration * loops;
        internal virtual void Startup() { }
        internal abstract void Apply(float time, bool backwards);   // state at a time within one loop
        internal virtual void NewLoop() { }
        internal virtual void ApplyStart() { Apply(0, false); }

        // Moves to a position on the whole timeline (all loops), firing OnComplete at the end.
        internal void Goto(double to)
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            position = System.Math.Min(to, FullDuration);
            bool end = position >= FullDuration;
            int l = end ? System.Math.Max(loops, 1) - 1 : duration > 0 ? (int)(position / duration) : 0;
            if (l != loop) { Apply(duration, loopType == LoopType.Yoyo && loop % 2 == 1); NewLoop(); loop = l; }
            Apply(end ? duration : (float)(position - (double)l * duration), loopType == LoopType.Yoyo && l % 2 == 1);
            if (!end || complete || killed) return;
            complete = true;
            onComplete?.Invoke();
            if (autoKill && !nested) killed = true;
        }

        internal void Rewind()
        {
            position = 0; loop = 0; complete = false;
            if (started) ApplyStart();
        }

        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.InQuad: return k * k;
                case Ease.OutQuad: return -k * (k - 2);
                case Ease.InExpo: return k <= 0 ? 0 : System.MathF.Pow(2, 10 * (k - 1));
                case Ease.OutExpo: return k >= 1 ? 1 : 1 - System.MathF.Pow(2, -10 * k);
                case Ease.OutBack: k -= 1; return k * k * (2.70158f * k + 1.70158f) + 1;
                default: return k;
            }
        }
    }

    public abstract class Tweener : Tween { }

    // One tweened Vector3 value (floats travel in x); also paths and shakes.
    internal sealed class ValueTweener : Tweener
    {
        readonly Object target;
        readonly Func get;
        readonly Setter set;
        Vector3 from, to;
        internal Vector3[] path;
        float[] lengths;
        internal float shake;
        static readonly System.Random rnd = new System.Random();

        internal ValueTweener(Object target, Func get, Setter set, Vector3 to, float duration)
        { this.target = target; this.get = get; this.set = set; this.to = to; this.duration = duration; }

        internal override void Startup()
        {
            from = get();
            if (relative) to = to + from;
            if (path == null) return;
            var pts = new List<Vector3> { from };
            pts.AddRange(path);
            path = pts.ToArray();
            lengths = new float[path.Length];
            for (int i = 1; i < path.Length; i++) lengths[i] = lengths[i - 1] + (path[i] - path[i - 1]).magnitude;
        }

        internal override void Apply(float time, bool backwards)
        {
            if (target is not null && target == null) { if (!nested) killed = true; return; }
            float k = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            if (backwards) k = 1 - k;
            float e = Evaluate(ease, k);
            if (shake != 0)
                set(k >= 1 ? from : from + new Vector3((float)rnd.NextDouble() * 2 - 1, (float)rnd.NextDouble() * 2 - 1, 0) * (shake * (1 - k)));
            else if (path != null) set(PathPoint(e));
            else set(from + (to - from) * e);
        }

        // Piecewise linear, at constant speed along the waypoints.
        Vector3 PathPoint(float e)
        {
            float d = e * lengths[lengths.Length - 1];
            for (int i = 1; i < path.Length; i++)
                if (d <= lengths[i] || i == path.Length - 1)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    return path[i - 1] + (path[i] - path[i - 1]) * (seg > 0 ? (d - lengths[i - 1]) / seg : 1);
                }
            return path[0];
        }
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool done; }
        internal readonly List<Item> items = new List<Item>();

        internal Sequence() { ease = Ease.Linear; }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null) { tween.nested = true; duration = Mathf.Max(duration, at + (float)tween.FullDuration); }
            int i = items.FindIndex(x => x.at > at);
            items.Insert(i < 0 ? items.Count : i, new Item { at = at, tween = tween, callback = callback });
        }

        internal override void Apply(float time, bool backwards)
        {
            bool end = time >= duration;
            foreach (var it in items)
            {
                if (it.at > time) break;
                if (it.done) continue;
                if (it.tween == null) { it.done = true; it.callback?.Invoke(); }
                else { it.tween.Goto(end ? it.tween.FullDuration : time - it.at); it.done = it.tween.complete; }
                if (killed) return;
            }
        }

        internal override void NewLoop() { ApplyStart(); }

        internal override void ApplyStart()
        {
            for (int i = items.Count - 1; i >= 0; i--) { items[i].done = false; items[i].tween?.Rewind(); }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenDriver driver;

        internal static DOTweenDriver Driver
        {
            get
            {
                if (driver == null)
                {
                    tweens.Clear();
                    var go = new GameObject("[DOTween]");
                    Object.DontDestroyOnLoad(go);
                    driver = go.AddComponent<DOTweenDriver>();
                }
                return driver;
            }
        }

        internal static void Add(Tween t) { _ = Driver; tweens.Add(t); }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (!t.killed && !t.nested && t.playing && !t.complete) t.Goto(t.position + dt);
            tweens.RemoveAll(t => t.killed || t.nested);
        }

        // Forgets every live tween (the driver's OnDestroy, e.g. on EngineHost.Reset()).
        internal static void ResetAll() { tweens.Clear(); }

        public static Sequence Sequence() => new Sequence();
    }

    internal sealed class DOTweenDriver : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
        void OnDestroy() { DOTween.ResetAll(); }
        internal static IEnumerator WaitFor(Tween t) { while (!t.killed && !t.complete) yield return null; }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new ValueTweener(null, () => new Vector3(from, 0, 0), v => onVirtualUpdate?.Invoke(v.x), new Vector3(to, 0, 0), duration);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Here and in the two shortcuts below, snapping is ignored, so positions stay fractional;
        /// DOTween rounds them to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new ValueTweener(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new ValueTweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            new ValueTweener(target, () => target.localPosition,
                v => { var p = target.localPosition; p.y = v.y; target.localPosition = p; }, new Vector3(0, endValue, 0), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new ValueTweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        /// <summary>
        /// vibrato, randomness, snapping and fadeOut are ignored in this stub: each frame picks a
        /// fresh random x/y offset that shrinks linearly to zero, whereas DOTween shapes the shake
        /// with those arguments.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            new ValueTweener(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration)
            { shake = strength, ease = Ease.Linear };

        /// <summary>
        /// pathType, pathMode and resolution are ignored, so a CatmullRom path runs as straight
        /// segments here, whereas DOTween draws a curve through the waypoints.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10) =>
            new ValueTweener(target, () => target.position, v => target.position = v, Vector3.zero, duration) { path = path };
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed || t.nested) return;
            if (complete && !double.IsInfinity(t.FullDuration)) t.Goto(t.FullDuration);
            t.killed = true;
        }

        /// <summary>
        /// includeDelay and changeDelayTo are ignored, because this stub has no delays; DOTween
        /// applies them.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || t.killed) return;
            t.Rewind();
            t.playing = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.killed) return;
            t.Rewind();
            t.playing = false;
        }

        // Like DOTween, a call on a missing (null) tween does nothing.
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }

        public static YieldInstruction WaitForCompletion(this Tween t) => DOTween.Driver.StartCoroutine(DOTweenDriver.WaitFor(t));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
    }
}
