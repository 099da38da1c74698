/// <summary>
/// Fixes the base stats of mob type 5, an onFoot mob with 250 HP, knockback count 3 and piercing
/// size 4. The constructor loads them into the inherited current-stat fields. MobHPInitialzation
/// writes the same set back onto any stat object given to it.
/// </summary>
public class StatScrapTransmog:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = 5;
    public const float natureHP = 250;
    public const float natureArmor = 0;
    public const float natureResistance = 0;
    public const float natureKnockBackResistance = 0.8f;
    public const float natureKnockBackCount = 3;
    public const float natureMultiPiecingSize = 4;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatScrapTransmog(MobAllRefObjectsCollect _ref):base(_ref)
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
