// Stand-in for DG.Tweening.DOTweenModuleUI (tweening package): tweens of UI graphics, images and
// rect transforms.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, endValue, duration, () => target.color, c => target.color = c);
        }

        // Fades the alpha of a colour read and written through get and set (a graphic's or a sprite's).
        internal static Tweener Fade(object target, float endValue, float duration, Func<Color> get, Action<Color> set)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get().a, t =>
            {
                Color c = get();
                c.a = Lerp.Of(from, endValue, t);
                set(c);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, t => target.color = Lerp.Of(from, endValue, t));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // DOTween clamps endValue to 0..1 for a fill amount; this stub passes it on unclamped.
            float from = 0f;
            return new Tweener(target, duration, () => from = target.fillAmount,
                t => target.fillAmount = Lerp.Of(from, endValue, t));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.anchoredPosition,
                t => target.anchoredPosition = Lerp.Snap(Lerp.Of(from, endValue, t), snapping));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.anchoredPosition.y, t =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = Lerp.Snap(Lerp.Of(from, endValue, t), snapping);
                target.anchoredPosition = p;
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.sizeDelta,
                t => target.sizeDelta = Lerp.Snap(Lerp.Of(from, endValue, t), snapping));
        }
    }
}
