// Stand-in for DOTween (DG.Tweening): tweens of the members the game animates, ticked each frame by Engine.
// Start values are taken when a tween starts (after its delay); a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, done;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = d; return this; }
        public Tweener SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        /// <summary>
        /// In this stub the link replaces the tween's target, so DOKill on the original component
        /// no longer finds the tween; in DOTween, SetLink only ties the tween's life to the
        /// GameObject.
        /// </summary>
        public Tweener SetLink(GameObject gameObject) { target = gameObject; return this; }

        internal bool Tick(float dt)
        {
            if (!(target is null) && target.destroyed)
                return false;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 1e-6f)
                    return true;
                dt = -delay;
            }
            apply ??= begin();
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
            bool back = loopType == LoopType.Yoyo && done % 2 == 1;
            float k = back ? 1 - t : t;
            apply(ease == Ease.Linear ? k : k * (2 - k));
            if (t < 1)
                return true;
            done++;
            elapsed = 0;
            if (loops < 0 || done < loops)
                return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (tweens.Contains(t) && !t.Tick(dt))
                    tweens.Remove(t);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(null, duration, () => { float a = getter(); return k => setter(a + (endValue - a) * k); });
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            DOTween.Add(t, duration, () => { var a = get(); return k => set(Vector3.LerpUnclamped(a, end, k)); });

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => Move(t, duration, () => t.localScale, v => t.localScale = v, end);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            DOTween.Add(t, duration, () => { float a = t.localScale.y; return k => t.localScale = new Vector3(t.localScale.x, a + (end - a) * k, t.localScale.z); });
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) => Move(t, duration, () => t.position, v => t.position = v, end);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => Move(t, duration, () => t.localPosition, v => t.localPosition = v, end);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) => Move(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, end);
        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration, bool snapping = false) => Move(t, duration, () => t.sizeDelta, v => t.sizeDelta = v, end);

        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            DOTween.Add(g, duration, () => { var a = g.color; return k => g.color = Color.Lerp(a, end, k); });
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            DOTween.Add(g, duration, () => { float a = g.color.a; return k => { var c = g.color; c.a = a + (end - a) * k; g.color = c; }; });

        /// <summary>
        /// complete is ignored here: tweens are dropped where they stand and OnComplete never runs,
        /// while DOTween, given true, first jumps them to their end.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
    }
}
