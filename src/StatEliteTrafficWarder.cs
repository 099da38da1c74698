/// <summary>
/// Sets the level stats of mob 1102, with natural HP 3300, knockback enabled, knockback resistance
/// 1.05, count 1 and Stiff footing, all copied from constants into the inherited fields by the
/// constructor. MobHPInitialzation writes the current HP, armor, resistance, knockback values and
/// piercing size back to those constants on the given stat object. It leaves natural HP, species,
/// footing and the minimum HP of -1 as they are.
/// </summary>
public class StatEliteTrafficWarder : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 1102;
    public const float natureHP = 3300f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1.05f;
    public const float natureKnockBackCount = 1f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = -1f;
    const MobFootGroup mobFootType = MobFootGroup.Stiff;
    const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatEliteTrafficWarder(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = true;
        footType = mobFootType;
        species = MobSpecies.Boss;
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
