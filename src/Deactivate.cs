/*
 * Bit flags for conditions that switch abilities off; bit positions differ from Activate, so
 * values don't convert between the two.
 */
using System;

[Flags]
public enum Deactivate
{
    Nothing = 0,
    Deactive_Weapon = 1 << 0,
    Deactive_Dash = 1 << 1,
    Deactive_Move = 1 << 2,
    Deactive_Upward = 1 << 3,
    Deactive_Shield = 1 << 4,
    InTheAir = 1 << 5,
    OnTheGround = 1 << 6,
    GaugeZero = 1 << 7,
    Reload = 1 << 8,
    ReloadEnd = 1 << 9,
    BulletFull = 1 << 10,
    BulletZero = 1 << 11,
    MoveDown_HalfMaxSpeed = 1 << 12,
    Everything = -1
}
