// Stand-in for the enums of DG.Tweening (tweening package): Ease, LoopType, RotateMode, PathType,
// PathMode, ScrambleMode and UpdateType, with the values the game uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        OutQuad,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InExpo,
        OutExpo,
        InCirc,
        InBack,
        OutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public enum ScrambleMode
    {
        None
    }

    public enum UpdateType
    {
        Normal,
        Late,
        Fixed
    }
}
