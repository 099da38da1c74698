/*
 * Holds fixed base stats for a boss with 900 HP, no armor or resistance, foot type onFoot and a
 * minimum permitted HP of 0.1. The constructor loads them with knockback influence off.
 * MobHPInitialzation restores the current combat values on whichever stat object it receives.
 */
using UnityEngine;

public class StatBossScrapTumor : MobLevelStatCollect, IMobLevelStat
{
    public const float natureHP = 900f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = 0.1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;
    private const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatBossScrapTumor(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = StatBossScrapTumor.natureHP;
        getNatureHP = StatBossScrapTumor.natureHP;
        curArmor = StatBossScrapTumor.natureArmor;
        curResistance = StatBossScrapTumor.natureResistance;
        isInfluencedByKnockBack = false;
        footType = MobFootGroup.onFoot;
        species = MobSpecies.Boss;
        // Knockback fields take literal zeros equal to the constants, so editing those constants
        // leaves construction unchanged.
        curKnockBackResistance = 0;
        curKnockBackCount = 0;
        curMultiPiecingSize = natureMultiPiecingSize;
        minHpPermitted = StatBossScrapTumor.natureMinHpPermitted;
    }

    /// <summary>
    /// Only current values are rewritten; minHpPermitted, natural HP, foot type and species keep
    /// whatever the argument already holds.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp =  StatBossScrapTumor.natureHP;
        _mobStat.curArmor = StatBossScrapTumor.natureArmor;
        _mobStat.curResistance = StatBossScrapTumor.natureResistance;
        _mobStat.curKnockBackResistance = StatBossScrapTumor.natureKnockBackResistance;
        _mobStat.curKnockBackCount = StatBossScrapTumor.natureKnockBackCount;
        _mobStat.curMultiPiecingSize = StatBossScrapTumor.natureMultiPiecingSize;
    }
}
