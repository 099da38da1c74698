/// <summary>
/// Defines the base stats for mob type 32, an onWing mob with 80 HP. The constructor loads these
/// constants into the inherited current-stat fields. MobHPInitialzation later copies a subset of
/// them onto the stat object it receives.
/// </summary>
public class StatDroneFirefight:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = 32;
    public const float natureHP = 80;
    public const float natureArmor = 0;
    public const float natureResistance = 0.25f;
    public const float natureKnockBackResistance = 0.9f;
    public const float natureKnockBackCount = 6;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatDroneFirefight(MobAllRefObjectsCollect _ref):base(_ref)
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
    /// Touches only HP, armor and resistance, so any changed knockback or piercing values on
    /// _mobStat survive the reset.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
