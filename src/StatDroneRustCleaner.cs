/// <summary>
/// Defines the base stats for mob type 33, an onWing mob with 160 HP and piercing size 5. The
/// constructor loads them into the inherited current-stat fields. MobHPInitialzation reapplies a
/// subset to a given stat object.
/// </summary>
public class StatDroneRustCleaner:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 33;
    public const float natureHP = 160;
    public const float natureArmor = 0;
    public const float natureResistance = 0.3f;
    public const float natureKnockBackResistance = 1.05f;
    public const float natureKnockBackCount = 3;
    public const float natureMultiPiecingSize = 5;
    const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatDroneRustCleaner(MobAllRefObjectsCollect _ref):base(_ref)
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
    /// Only HP, armor and resistance are rewritten. Knockback values and the piercing size of 5 on
    /// _mobStat keep their present state.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
