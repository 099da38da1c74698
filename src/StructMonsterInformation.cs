/*
 * Serializable monster identity that pairs int codes and an attack pattern array with tracking and
 * secondary movement enums.
 */
using UnityEngine;

[System.Serializable]
public struct MonsterIdentity
{
    public int selectForBreed;
    public int monsterStatNumberCode;
    public int monsterMoveNumberCode;

    public MonsterTrackGroup selectForTrackAbility;

    public MonsterSemiMovementEnum selectForSemiMove;

    public int[] selectForAttackPattern;
};

/// <summary>
/// nullAdd here and NULL in the enum below are the 0 defaults of their enums.
/// </summary>
public enum MonsterTrackGroup { nullAdd, autoJump, aStar, pathSearchOnFoot, pathSearchOnAir};

public enum MonsterSemiMovementEnum { NULL, UniformVelocity, AccelerationMovement};
