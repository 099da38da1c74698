/// <summary>
/// Gives mob type 51 its fixed starting stats. The constants hold the base values. The constructor
/// copies them into the current-stat fields inherited from MobLevelStatCollect. MobHPInitialzation
/// writes them again into whatever stat object it is handed. Only the constructor sets getNatureHP,
/// the knockback flag, foot type and mobStatCode.
/// </summary>
public class StatBurntRobotGeneral:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 51;
    public const float natureHP = 80;
    public const float natureArmor = 0;
    public const float natureResistance = 0.25f;
    public const float natureKnockBackResistance = 0.93f;
    public const float natureKnockBackCount = 5;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatBurntRobotGeneral(MobAllRefObjectsCollect _ref):base(_ref)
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
    /// Restores HP, armor, resistance, both knockback values and piercing size on _mobStat. Its
    /// foot type, knockback flag and getNatureHP stay untouched.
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
