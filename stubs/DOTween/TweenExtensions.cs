// Stand-in for DG.Tweening.TweenExtensions (tweening package): killing and restarting a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t != null)
            {
                t.DoRestart(includeDelay, changeDelayTo);
            }
        }
    }
}
