/// <summary>
/// Supplies the base stats of mob type 81, which starts with 150 HP and no resistance. The
/// constructor fills the inherited current-stat fields from these constants. MobHPInitialzation
/// refreshes some of them on a given stat object.
/// </summary>
public class StatStatueFrivo:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 81;
    public const float natureHP = 150;
    public const float natureArmor = 0;
    public const float natureResistance = 0;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 8;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueFrivo(MobAllRefObjectsCollect _ref):base(_ref)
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
