/*
 * Holds fixed base stats for one boss: 8500 HP, 0.2 resistance, foot type Stuck and species Boss,
 * with knockback influence off. The constructor loads every value, including natural HP and
 * minimum permitted HP. MobHPInitialzation restores only HP, armor, resistance, knockback values
 * and multi-piecing size on the stat object passed in.
 */
using UnityEngine;

public class StatBossAnemone : MobLevelStatCollect, IMobLevelStat
{
    public const float natureHP = 8500f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.2f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = 0.1f;
    private const MobFootGroup mobFootType = MobFootGroup.Stuck;
    private const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatBossAnemone(MobAllRefObjectsCollect _ref) : base(_ref)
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
        minHpPermitted = natureMinHpPermitted;
    }

    /// <summary>
    /// Writes to the argument, not to this instance; natural HP, minimum HP, foot type and species
    /// are left as the argument already has them.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp =  StatBossAnemone.natureHP;
        _mobStat.curArmor = StatBossAnemone.natureArmor;
        _mobStat.curResistance = StatBossAnemone.natureResistance;
        _mobStat.curKnockBackResistance = StatBossAnemone.natureKnockBackResistance;
        _mobStat.curKnockBackCount = StatBossAnemone.natureKnockBackCount;
        _mobStat.curMultiPiecingSize = StatBossAnemone.natureMultiPiecingSize;
    }
}
