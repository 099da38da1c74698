/*
 * Holds fixed base stats for a boss with 100 HP, no armor or resistance, foot type Stuck and a
 * minimum permitted HP of -1. The constructor loads them with knockback influence off.
 * MobHPInitialzation restores the current combat values on whichever stat object it receives.
 */
using UnityEngine;

public class StatBossScrapPartial : MobLevelStatCollect, IMobLevelStat
{
    public const float natureHP = 100f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = -1f;
    private const MobFootGroup mobFootType = MobFootGroup.Stuck;
    private const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatBossScrapPartial(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = StatBossScrapPartial.natureHP;
        getNatureHP = StatBossScrapPartial.natureHP;
        curArmor = StatBossScrapPartial.natureArmor;
        curResistance = StatBossScrapPartial.natureResistance;
        isInfluencedByKnockBack = false;
        footType = MobFootGroup.Stuck;
        species = MobSpecies.Boss;
        // Knockback fields take literal zeros equal to the constants, so editing those constants
        // leaves construction unchanged.
        curKnockBackResistance = 0;
        curKnockBackCount = 0;
        curMultiPiecingSize = natureMultiPiecingSize;
        minHpPermitted = StatBossScrapPartial.natureMinHpPermitted;
    }

    /// <summary>
    /// Only current values are rewritten; minHpPermitted, natural HP, foot type and species keep
    /// whatever the argument already holds.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp =  StatBossScrapPartial.natureHP;
        _mobStat.curArmor = StatBossScrapPartial.natureArmor;
        _mobStat.curResistance = StatBossScrapPartial.natureResistance;
        _mobStat.curKnockBackResistance = StatBossScrapPartial.natureKnockBackResistance;
        _mobStat.curKnockBackCount = StatBossScrapPartial.natureKnockBackCount;
        _mobStat.curMultiPiecingSize = StatBossScrapPartial.natureMultiPiecingSize;
    }
}
