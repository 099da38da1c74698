/// <summary>
/// Supplies the base stats of mob type 4, which starts with 100 HP and no resistance. The
/// constructor fills the inherited current-stat fields from these constants. MobHPInitialzation
/// refreshes some of them on a given stat object.
/// </summary>
public class StatScrapPrick:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 4;
    public const float natureHP = 100;
    public const float natureArmor = 0;
    public const float natureResistance = 0;
    public const float natureKnockBackResistance = 1.03f;
    public const float natureKnockBackCount = 5;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatScrapPrick(MobAllRefObjectsCollect _ref):base(_ref)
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
    /// Resets only HP, armor and resistance. The knockback and piercing fields on _mobStat are left
    /// as they are.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
