// Stand-in for DG.Tweening.ShortcutExtensions (tweening package): tweens of a Transform and a
// Material, and DOKill. A shortcut's target is the object it is called on; its start value is read
// when the tween starts (after its delay).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition,
                t => target.localPosition = Lerp.Snap(Lerp.Of(from, endValue, t), snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, t =>
            {
                Vector3 p = target.localPosition;
                p.x = Lerp.Snap(Lerp.Of(from, endValue, t), snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp.Snap(Lerp.Of(from, endValue, t), snapping);
                target.localPosition = p;
            });
        }

        // Fast turns each axis the short way round; FastBeyond360 turns the whole difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default;
            Vector3 to = endValue;
            return new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                to = RotationEnd(from, endValue, mode);
            }, t => target.eulerAngles = Lerp.Of(from, to, t));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default;
            Vector3 to = endValue;
            return new Tweener(target, duration, () =>
            {
                from = target.localEulerAngles;
                to = RotationEnd(from, endValue, mode);
            }, t => target.localEulerAngles = Lerp.Of(from, to, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale,
                t => target.localScale = Lerp.Of(from, endValue, t));
        }

        /// <summary>
        /// Unlike DOTween, which logs a warning and returns null when the material has no such
        /// property, this stub makes the tween without checking for the property.
        /// </summary>
        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.GetFloat(property),
                t => target.SetFloat(property, Lerp.Of(from, endValue, t)));
        }

        static Vector3 RotationEnd(Vector3 from, Vector3 endValue, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return endValue;
            }
            return new Vector3(from.x + ShortAngle(from.x, endValue.x), from.y + ShortAngle(from.y, endValue.y),
                from.z + ShortAngle(from.z, endValue.z));
        }

        static float ShortAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
