// Stand-in for DOTween (DG.Tweening): linear tweens, loops and sequences advanced by Time.deltaTime on
// each engine frame, with only the members the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal float duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true, relative, playing = true, started, complete, killed, nested;
        internal TweenCallback onComplete;

        protected Tween()
        {
            DOTween.tweens.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = Math.Min(to, FullDuration);
            Render();
            if (position >= FullDuration && !complete)
            {
                complete = true;
                onComplete?.Invoke();
                killed = autoKill && !nested;
            }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Render();

        public void Pause()
        {
            playing = false;
        }

        public virtual void Restart()
        {
            position = 0;
            complete = killed = false;
            playing = true;
            if (!DOTween.tweens.Contains(this) && !nested)
            {
                DOTween.tweens.Add(this);
            }
        }
    }

    /// <summary>Tweens a value seen as a Vector3 (a float is its x) from where it is when it starts playing.</summary>
    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        internal Func<Vector3, float, Vector3> evaluate;
        internal Component target;
        Vector3 start;

        internal Tweener(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            if (duration <= 0)
            {
                Goto(0);
            }
        }

        internal override void Startup()
        {
            start = getter();
        }

        internal override void Render()
        {
            float p = 1;
            if (duration > 0 && position < FullDuration)
            {
                int loop = (int)(position / duration);
                p = (position - loop * duration) / duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    p = 1 - p;
                }
            }
            else if (loopType == LoopType.Yoyo && loops % 2 == 0)
            {
                p = 0;
            }
            var end = relative ? start + endValue : endValue;
            // Progress here is linear. DOTween's default ease, when none is set, is OutQuad, so
            // values move at a different rate from the real library.
            setter(evaluate != null ? evaluate(start, p) : Vector3.Lerp(start, end, p));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> fired = new HashSet<int>();
        float lastAppendAt;

        internal override void Render()
        {
            for (int i = 0; i < items.Count; i++)
            {
                var (at, tween, callback) = items[i];
                if (at > position || tween != null && tween.complete)
                {
                    continue;
                }
                if (tween != null)
                {
                    tween.Goto(position - at);
                }
                else if (fired.Add(i))
                {
                    callback();
                }
            }
        }

        public override void Restart()
        {
            base.Restart();
            fired.Clear();
            foreach (var item in items.Where(item => item.tween != null))
            {
                item.tween.Restart();
            }
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            DOTween.tweens.Remove(t);
            items.Add((atPosition, t, null));
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence Append(Tween t)
        {
            lastAppendAt = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastAppendAt, t);
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// The body is empty, so every argument is ignored, unlike DOTween, which applies these
        /// settings. Tick below kills tweens with destroyed targets whether or not safe mode was
        /// asked for.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(null, () => getter(), v => setter(v), endValue, duration);
        }

        /// <summary>Advances every playing tween; safe mode kills those whose target was destroyed.</summary>
        internal static void Tick(float deltaTime)
        {
            foreach (var t in tweens.ToList())
            {
                if (t is Tweener tw && tw.target != null && tw.target.gameObject.gone)
                {
                    t.killed = true;
                }
                else if (t.playing && !t.complete && !t.killed)
                {
                    t.Goto(t.position + deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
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
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        /// <summary>Shakes vibrato times along punch, fading out, and ends where it started.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            var t = new Tweener(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration);
            // The elasticity argument is never read, unlike DOTween, where it sets how far the
            // punch swings back past the start. The punch simply oscillates vibrato times along
            // punch and fades linearly to the start.
            t.evaluate = (start, p) =>
            {
                var v = start + punch * ((float)Math.Sin(p * Math.PI * 2 * vibrato) * (1 - p));
                return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            };
            return t;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        /// <summary>A float tweened as the x of a Vector3.</summary>
        static Tweener Float(Component target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(getter(), 0), v => setter(v.x), new Vector3(endValue, 0), duration);
        }
    }
}
