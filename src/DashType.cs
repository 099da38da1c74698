/*
 * Selects which dash behaviour TypeOfDash runs for a Dash device.
 */
using UnityEngine;

public enum DashType
{
    Physics,
    Position,
    Teleport,
    IncreaseSpeed,
    UpwardCountPlus,
    MassChange
}
