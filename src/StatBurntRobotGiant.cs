/// <summary>
/// Sets up mob type 52 with its constant base stats: 300 HP and 0.35 resistance. The constructor
/// copies them into the inherited current-stat fields. MobHPInitialzation can later push part of
/// them back onto any stat object.
/// </summary>
public class StatBurntRobotGiant:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 52;
    public const float natureHP = 300;
    public const float natureArmor = 0;
    public const float natureResistance = 0.35f;
    public const float natureKnockBackResistance = 1.08f;
    public const float natureKnockBackCount = 1;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatBurntRobotGiant(MobAllRefObjectsCollect _ref):base(_ref)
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
    /// Only HP, armor and resistance are rewritten. Knockback resistance, knockback count and
    /// piercing size on _mobStat keep their present values.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
