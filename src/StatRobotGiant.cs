/// <summary>
/// Fixes the base stats of mob type 22, an onFoot mob with 180 HP, 0.3 resistance and piercing size
/// 2. The constructor loads them into the inherited current-stat fields. MobHPInitialzation writes
/// the same set back onto any stat object given to it.
/// </summary>
public class StatRobotGiant:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode=22;
    public const float natureHP=180;
    public const float natureArmor=0;
    public const float natureResistance=0.3f;
    public const float natureKnockBackResistance=1.07f;
    public const float natureKnockBackCount=4;
    public const float natureMultiPiecingSize = 2;
    const MobFootGroup mobFootType=MobFootGroup.onFoot;

    public StatRobotGiant(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        
        curKnockBackCount = natureKnockBackCount;
        isInfluencedByKnockBack = true;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
    }
    /// <summary>
    /// Rewrites every stat the constructor sets except getNatureHP and mobStatCode. A reset object
    /// therefore also gets this type's foot type and knockback flag back.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
        _mobStat.isInfluencedByKnockBack = true;
        _mobStat.footType = mobFootType;
        _mobStat.curKnockBackResistance = natureKnockBackResistance;
        _mobStat.curKnockBackCount = natureKnockBackCount;
        _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
    }
}
