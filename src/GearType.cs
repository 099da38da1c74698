/// <summary>
/// 장비 유형.
/// </summary>
public enum GearType
{
    /// <summary>항상 활성화</summary>
    Always,
    /// <summary>피해를 입지 않았을 때는 활성화</summary>
    UnDamaged,
    /// <summary>움직이지 않으면 활성화</summary>
    NotMovement,
    /// <summary>적으로부터 피해를 입었을 때 활성화</summary>
    AttackFromEnemy,
    /// <summary>적에게 피해를 입혔을 때만 활성화</summary>
    AttackToEnemy,
}
