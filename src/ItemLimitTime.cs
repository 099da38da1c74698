/// <summary>
/// 아이템 효과 적용 대상.
/// </summary>
public enum ItemLimitTime
{
    /// <summary>
    /// Same members and values as ItemHoldTime, but a distinct type with no implicit conversion.
    /// </summary>
    None,
    /// <summary>
    /// 해당 아이템 인벤만 해당.
    /// </summary>
    Private,
    /// <summary>
    /// 전체 아이템 등급 인벤을 공유함.
    /// </summary>
    Public
}
