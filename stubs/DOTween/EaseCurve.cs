// Stand-in for the easing curves of DG.Tweening (tweening package): the usual curves, written out.
using System;

namespace DG.Tweening
{
    internal static class EaseCurve
    {
        /// <summary>
        /// The overshoot of the Back eases is fixed at DOTween's default here, while DOTween lets
        /// SetEase give another overshoot.
        /// </summary>
        const double Back = 1.70158;

        // Maps t in [0, 1] to the eased progress (0 at 0, 1 at 1; Back curves overshoot).
        internal static float Evaluate(Ease ease, double t)
        {
            if (t <= 0)
            {
                return 0f;
            }
            if (t >= 1)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InSine:
                    return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.OutQuad:
                    return (float)(1 - (1 - t) * (1 - t));
                case Ease.OutCubic:
                    return (float)(1 - Math.Pow(1 - t, 3));
                case Ease.InOutCubic:
                    return (float)(t < 0.5 ? 4 * t * t * t : 1 - Math.Pow(-2 * t + 2, 3) / 2);
                case Ease.InQuart:
                    return (float)(t * t * t * t);
                case Ease.OutQuart:
                    return (float)(1 - Math.Pow(1 - t, 4));
                case Ease.InExpo:
                    return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo:
                    return (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InCirc:
                    return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.InBack:
                    return (float)((Back + 1) * t * t * t - Back * t * t);
                case Ease.OutBack:
                    return (float)(1 + (Back + 1) * Math.Pow(t - 1, 3) + Back * Math.Pow(t - 1, 2));
                case Ease.OutBounce:
                    return (float)Bounce(t);
                default:
                    return (float)t;
            }
        }

        static double Bounce(double t)
        {
            const double n = 7.5625;
            const double d = 2.75;
            if (t < 1 / d)
            {
                return n * t * t;
            }
            if (t < 2 / d)
            {
                t -= 1.5 / d;
                return n * t * t + 0.75;
            }
            if (t < 2.5 / d)
            {
                t -= 2.25 / d;
                return n * t * t + 0.9375;
            }
            t -= 2.625 / d;
            return n * t * t + 0.984375;
        }
    }
}
