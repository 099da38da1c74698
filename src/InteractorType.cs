/// <summary>
/// 상호작용 객체 특성 정의
/// </summary>
public enum InteractorType
{
    /// <summary>
    /// Default is 0, so an unassigned InteractorType reads as Default.
    /// </summary>
    Default,
    Item,
    Weapon,
    Upward,
    Dash,
    Shield
}
