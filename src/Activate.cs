/*
 * Bit flags for trigger conditions (input actions, air or ground state, gauge, hit and kill
 * events, bullet state) that combine into one value with bitwise OR.
 */
using System;

[Flags]
public enum Activate
{
    /// <summary>
    /// Zero value, so a bitwise AND test against Nothing always yields zero.
    /// </summary>
    Nothing = 0,
    Passive = 1 << 0,
    Active_Weapon = 1 << 1,
    Active_Dash = 1 << 2,
    Active_Move = 1 << 3,
    Active_Upward = 1 << 4,
    Active_Shield = 1 << 5,
    Deactive_Dash = 1 << 6,
    InTheAir = 1 << 7,
    OnTheGround = 1 << 8,
    InGauge = 1 << 9,
    EnemyHit = 1 << 10,
    EnemyDamaged = 1 << 11,
    EnemyKilled = 1 << 12,
    ShieldDamaged = 1 << 13,
    ChargingHolding = 1 << 14,
    BulletZero = 1 << 15,
    BulletOn = 1 << 16,
    BulletHit = 1 << 17,
    WeaponEnemyHit = 1 << 18,
    WeaponEnemyDamaged = 1 << 19,
    WeaponEnemyKilled = 1 << 20,
    Deactive_Upward = 1 << 22,
    MoveUp_HalfMaxSpeed = 1 << 23,
    /// <summary>
    /// -1 sets every bit, so a bitwise AND with any flag here is nonzero.
    /// </summary>
    Everything = -1
}
