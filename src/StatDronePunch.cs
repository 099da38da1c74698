/// <summary>
/// Defines the base stats for mob type 34, an onWing mob with 95 HP and 0.5 resistance. The
/// constructor loads them into the inherited current-stat fields. MobHPInitialzation reapplies HP,
/// armor and resistance to a given stat object.
/// </summary>
public class StatDronePunch:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 34;
    public const float natureHP = 95;
    public const float natureArmor = 0;
    public const float natureResistance = 0.5f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 3;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatDronePunch(MobAllRefObjectsCollect _ref):base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        // The literal 0.5f equals natureResistance. Editing the constant alone leaves this line
        // and the matching one in MobHPInitialzation unchanged.
        curResistance = 0.5f;
        isInfluencedByKnockBack = true;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
    }
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = 0.5f;
    }
}
