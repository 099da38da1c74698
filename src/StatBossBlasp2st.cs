/*
 * Holds fixed base stats for a boss with 5500 HP, 0.1 resistance, foot type onWing and species
 * Boss, loaded by the constructor with knockback influence off. MobHPInitialzation restores the
 * current combat values on the stat object it receives.
 */
using UnityEngine;

public class StatBossBlasp2st : MobLevelStatCollect, IMobLevelStat
{
    public const float natureHP = 5500f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.1f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = 0.1f;
    private const MobFootGroup mobFootType = MobFootGroup.onWing;
    private const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatBossBlasp2st(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = MobFootGroup.onWing;
        species = MobSpecies.Boss;
        // These three fields take literals equal to the constants, so editing
        // natureKnockBackResistance, natureKnockBackCount or natureMinHpPermitted will not change
        // construction.
        curKnockBackResistance = 0;
        curKnockBackCount = 0;
        curMultiPiecingSize = natureMultiPiecingSize;
        minHpPermitted = 0.1f;
    }

    /// <summary>
    /// Leaves natural HP, minimum permitted HP, foot type and species on the argument untouched.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
        _mobStat.curKnockBackResistance = natureKnockBackResistance;
        _mobStat.curKnockBackCount = natureKnockBackCount;
        _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
    }
}
