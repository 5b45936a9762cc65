// Stand-in for DOTween (DG.Tweening): real tweens, advanced by the stand-in engine's frames, with only the members
// the scripts call. A tween reads its start value when it first runs; OutQuad is the default ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative;
        bool begun;

        internal Tween() => DOTween.tweens.Add(this);
        internal float Total => loops < 0 ? float.PositiveInfinity : loops * duration;
        internal virtual void Begin() { }
        internal virtual void Apply(float time) { }

        // Moves the tween to a time since its start; says whether it is complete.
        internal bool Goto(float time)
        {
            if (!begun) Begin();
            begun = true;
            elapsed = Math.Min(time, Total);
            int loop = duration > 0 ? (int)Math.Min(elapsed / duration, loops < 0 ? int.MaxValue : loops - 1) : 0;
            float local = elapsed - loop * duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            return time >= Total;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        Vector3 start, change;
        internal int vibrato = -1;
        internal float elasticity;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            (this.target, this.get, this.set, change, this.duration) = (target, get, set, end, duration);
        }

        internal override void Begin()
        {
            start = get();
            if (!relative && vibrato < 0) change = change - start;
        }

        internal override void Apply(float time)
        {
            float f = duration > 0 ? time / duration : 1;
            if (vibrato < 0)
            {
                set(start + change * (1 - (1 - f) * (1 - f)));
                return;
            }
            // A punch swings out and back, vibrato times, dying away to where it started.
            float swing = (float)Math.Sin(f * vibrato * Math.PI) * (1 - f);
            set(start + change * (swing < 0 ? swing * elasticity : swing));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastAppended;

        public Sequence Append(Tween t) => Insert(lastAppended = Duration(), t);
        public Sequence Join(Tween t) => Insert(lastAppended, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((atPosition, t));
            duration = Duration();
            return this;
        }

        public float Duration() => items.Count == 0 ? 0 : items.Max(i => i.at + i.tween.Total);

        internal override void Apply(float time)
        {
            foreach (var (at, t) in items) t.Goto(Math.Clamp(time - at, 0, t.Total));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly) { }
        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener(null, getter, setter, endValue, duration);
        public static Sequence Sequence() => new Sequence();

        // A tween whose target was destroyed is dropped, as in safe mode.
        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
                if (t.target is UnityEngine.Object o && o == null || t.Goto(t.elapsed + deltaTime)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => new Vector3(t.position.y, 0, 0), v => t.position = new Vector3(t.position.x, v.x, t.position.z), new Vector3(endValue, 0, 0), duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => new Vector3(t.localScale.y, 0, 0), v => t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z), new Vector3(endValue, 0, 0), duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode) =>
            new Tweener(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration);
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            new Tweener(t, () => t.position, v => t.position = v, punch, duration) { vibrato = vibrato, elasticity = elasticity };

        // Completes the target's tweens when asked, then removes them.
        public static void DOKill(this Transform t, bool complete)
        {
            foreach (var tween in DOTween.tweens.Where(w => w.target == (object)t).ToList())
            {
                if (complete && tween.loops >= 0) tween.Goto(tween.Total);
                DOTween.tweens.Remove(tween);
            }
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            (t.loops, t.loopType) = (loops, loopType);
            return t;
        }
    }
}
