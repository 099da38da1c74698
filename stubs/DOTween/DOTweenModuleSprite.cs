// Stand-in for DG.Tweening.DOTweenModuleSprite (tweening package): fading a sprite renderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTweenModuleUI.Fade(target, endValue, duration, () => target.color, c => target.color = c);
        }
    }
}
