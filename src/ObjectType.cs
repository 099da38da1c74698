/*
 * Bit flags that combine into masks, so Player | Shield is 3.
 */
using System;
using UnityEngine;

[Flags]
public enum ObjectType { Player = 1 << 0, Shield = 1 << 1, RobotMonster = 1 << 2, DisasterMonster = 1 << 3, Object = 1 << 4};
