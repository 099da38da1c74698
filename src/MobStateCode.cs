/// <summary>
/// Slot of a monster's two-slot current state read by the elite guardian. It is slot 0 (see
/// MonsterStateGather): set, the guardian moves at full speed; cleared, it is slowed, as every
/// other motion reads slot 0.
/// </summary>
public enum MobStateCode
{
    INVINCIBLE = 0
}
