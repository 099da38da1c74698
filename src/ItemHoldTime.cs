/// <summary>
/// 아이템 효과 적용 대상.
/// </summary>
public enum ItemHoldTime
{
    /// <summary>
    /// None is 0, followed by Private as 1 and Public as 2.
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
