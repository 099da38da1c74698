/*
 * Holds fixed base stats for a boss with 4500 HP, 1 armor, 0.2 resistance, foot type onWing and a
 * minimum permitted HP of 0.1. The constructor loads every value from the constants, with
 * knockback influence off. MobHPInitialzation restores the current combat values on whichever stat
 * object it receives.
 */
using UnityEngine;

public class StatBossTransprt : MobLevelStatCollect, IMobLevelStat
{
    public const float natureHP = 4500f;
    public const float natureArmor = 1f;
    public const float natureResistance = 0.2f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = 0.1f;
    private const MobFootGroup mobFootType = MobFootGroup.onWing;
    private const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatBossTransprt(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = StatBossTransprt.natureHP;
        getNatureHP = StatBossTransprt.natureHP;
        curArmor = StatBossTransprt.natureArmor;
        curResistance = StatBossTransprt.natureResistance;
        // Knockback influence and foot type are set directly rather than from the private
        // constants, so those constants do not affect construction.
        isInfluencedByKnockBack = false;
        footType = MobFootGroup.onWing;
        species = MobSpecies.Boss;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        minHpPermitted = StatBossTransprt.natureMinHpPermitted;
    }

    /// <summary>
    /// Only current values are rewritten; minHpPermitted, natural HP, foot type and species keep
    /// whatever the argument already holds.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp =  StatBossTransprt.natureHP;
        _mobStat.curArmor = StatBossTransprt.natureArmor;
        _mobStat.curResistance = StatBossTransprt.natureResistance;
        _mobStat.curKnockBackResistance = StatBossTransprt.natureKnockBackResistance;
        _mobStat.curKnockBackCount = StatBossTransprt.natureKnockBackCount;
        _mobStat.curMultiPiecingSize = StatBossTransprt.natureMultiPiecingSize;
    }
}
