// Stand-in for DG.Tweening.DOTweenModuleUI (tweening package): tweens of UI graphics, images and
// rect transforms.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = Lerp.Of(from, endValue, t);
                target.color = c;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, t => target.color = Lerp.Of(from, endValue, t));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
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
