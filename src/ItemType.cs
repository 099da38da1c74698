/// <summary>
/// 아이템 활성화 조건.
/// </summary>
public enum ItemType
{
    /// <summary>
    /// 사용 불가.
    /// </summary>
    none,
    /// <summary>
    /// 무기 효과.
    /// </summary>
    weapon,
    /// <summary>
    /// 어퍼 효과.
    /// </summary>
    jump,
    /// <summary>
    /// 실드 효과.
    /// </summary>
    shield,
    /// <summary>
    /// 대쉬 효과.
    /// </summary>
    dash,
    /// <summary>
    /// 파밍, 체력회복 등 장비칸을 사용하지 않는 패시브 효과.
    /// </summary>
    item
}
