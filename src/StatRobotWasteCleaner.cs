/// <summary>
/// Fixes the base stats of mob type 27, an onFoot mob with 210 HP, knockback count 1 and piercing
/// size 5. The constructor loads them into the inherited current-stat fields. MobHPInitialzation
/// writes the numeric ones back onto any stat object given to it.
/// </summary>
public class StatRobotWasteCleaner:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 27;
    public const float natureHP = 210;
    public const float natureArmor = 0;
    public const float natureResistance = 0.3f;
    public const float natureKnockBackResistance = 1.03f;
    public const float natureKnockBackCount = 1;
    public const float natureMultiPiecingSize = 5;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatRobotWasteCleaner(MobAllRefObjectsCollect _ref):base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = true;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
    }
    /// <summary>
    /// Restores every numeric stat on _mobStat, including knockback resistance, knockback count and
    /// piercing size. It does not touch getNatureHP, foot type or the knockback flag.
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
