// Small working replacement for DOTween (DG.Tweening): the shortcut tweens the game calls, which really run
// over time (ticked once a frame by the host loop), with SetEase, SetDelay, OnComplete and DOKill. A tween
// reads its start value when it starts, after its delay, and dies with its target. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal bool Tick(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float p = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(ease == Ease.Linear ? p : ease == Ease.InQuad ? p * p : -p * (p - 2));
            return p >= 1;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tweener Run(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            running.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in running.ToList())
            {
                if (!running.Contains(t)) continue;
                if (t.target == null) { running.Remove(t); continue; }
                if (!t.Tick(dt)) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static void Kill(UnityEngine.Object target) { running.RemoveAll(t => ReferenceEquals(t.target, target)); }
        internal static void KillAll() { running.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Run(target, duration, () =>
            {
                float start = target.position.y;
                return p => { Vector3 v = target.position; v.y = Mathf.Lerp(start, endValue, p); target.position = v; };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Run(target, duration, () =>
            {
                float start = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; v.y = Mathf.Lerp(start, endValue, p); target.localPosition = v; };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Run(target, duration, () =>
            {
                Vector2 start = target.anchoredPosition;
                return p => target.anchoredPosition = Vector2.Lerp(start, endValue, p);
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Run(target, duration, () =>
            {
                float start = target.anchoredPosition.y;
                return p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.Lerp(start, endValue, p));
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Run(target, duration, () =>
            {
                Color start = target.color;
                return p => target.color = Color.Lerp(start, endValue, p);
            });
        }

        /// <summary>
        /// In this stub, complete is ignored and 0 is always returned. DOTween completes the killed
        /// tweens first when complete is true, and returns the number of tweens killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target);
            return 0;
        }
    }
}
