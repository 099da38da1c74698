/*
 * Holds fixed stats for a Boss-species mob with code 1012. The constructor copies them into the
 * inherited stat fields and turns off knockback influence. MobHPInitialzation writes a subset of
 * these values back onto a given stat object.
 */
using UnityEngine;
using DG.Tweening;
using static UnionFactorRead;

public class StatSmallBlasphemer : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 1012;
    public const float natureHP = 6000f;
    public const float natureArmor = 0f;
    public const float natureResistance = .2f;
    public const float natureKnockBackResistance = 2f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = -1f;
    const MobFootGroup mobFootType = MobFootGroup.Stuck;
    const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatSmallBlasphemer(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = MobFootGroup.Stuck;
        species = MobSpecies.Boss;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
        minHpPermitted = natureMinHpPermitted;
    }
    /// <summary>
    /// Resets only current HP, armor, resistance, knockback resistance, knockback count and
    /// piercing size. getNatureHP, foot type, species, code, minimum HP and the knockback flag keep
    /// whatever values the target already holds.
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
