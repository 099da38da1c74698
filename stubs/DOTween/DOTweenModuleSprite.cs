// Stand-in for DG.Tweening.DOTweenModuleSprite (tweening package): fading a sprite renderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = Lerp.Of(from, endValue, t);
                target.color = c;
            });
        }
    }
}
