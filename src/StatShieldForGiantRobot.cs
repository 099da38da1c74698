/// <summary>
/// Gives the shield with stat code -1 its base stats: 80 HP, no armor or resistance, piercing size
/// 10, and no reaction to knockback. The constructor and MobHPInitialzation both write these
/// values. Neither sets curKnockBackCount, so that field keeps whatever value MobLevelStatCollect
/// gives it.
/// </summary>
public class StatShieldForGiantRobot:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = -1;
    public const float natureHP = 80;
    public const float natureArmor = 0;
    public const float natureResistance = 0;
    public const float natureKnockBackResistance = 0;
    public const float natureMultiPiecingSize = 10;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatShieldForGiantRobot(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
       
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
    }
    /// <summary>
    /// getNatureHP and mobStatCode are not rewritten here, only the stats listed below.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
        _mobStat.isInfluencedByKnockBack = false;
        _mobStat.footType = mobFootType;
        _mobStat.curKnockBackResistance = natureKnockBackResistance;
        _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
    }
}
