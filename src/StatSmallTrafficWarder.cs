/*
 * Sets the level stats of mob 1011, with natural HP 6000 and Stiff footing, by copying constants
 * into the inherited fields; MobHPInitialzation later restores the current values on a given stat
 * object.
 */
using UnityEngine;

public class StatSmallTrafficWarder : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 1011;
    public const float natureHP = 6000f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1.05f;
    public const float natureKnockBackCount = 1f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = -1f;
    const MobFootGroup mobFootType = MobFootGroup.Stiff;
    const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatSmallTrafficWarder(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        // Knockback is switched off here even though a resistance of 1.05 and a count of 1 are
        // still stored.
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        species = natureSpecies;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
        minHpPermitted = natureMinHpPermitted;
    }

    /// <summary>
    /// Restores only the current values, so natural HP, footing, species, the knockback switch and
    /// minimum HP stay as the constructor set them.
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
