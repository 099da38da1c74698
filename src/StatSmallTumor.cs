/// <summary>
/// Sets the level stats of mob 1010: natural HP 5000, knockback off, knockback resistance 0.98 and
/// count 0, onFoot footing and Boss species, all copied from constants by the constructor. Unlike
/// the other stat sets, its minimum permitted HP is 0.1 rather than -1. MobHPInitialzation restores
/// the current HP, armor, resistance, knockback values and piercing size on a given stat object.
/// </summary>
public class StatSmallTumor : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 1010;
    public const float natureHP = 5000f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 0.98f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = 0.1f;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;
    const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatSmallTumor(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        species = natureSpecies;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;
        curMultiPiecingSize = natureMultiPiecingSize;
        mobStatCode = natureMobCode;
        minHpPermitted = natureMinHpPermitted;
    }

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
