/// <summary>
/// Fixes the base stats of mob type 26, an onFoot mob with 80 HP, 0.15 resistance and piercing size
/// 2. The constructor loads them into the inherited current-stat fields. MobHPInitialzation writes
/// the numeric ones back onto any stat object given to it.
/// </summary>
public class StatRobotArson:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 26;
    public const float natureHP = 80;
    public const float natureArmor = 0;
    public const float natureResistance = 0.15f;
    public const float natureKnockBackResistance = 1.05f;
    public const float natureKnockBackCount = 5;
    public const float natureMultiPiecingSize = 2;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatRobotArson(MobAllRefObjectsCollect _ref):base(_ref)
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
