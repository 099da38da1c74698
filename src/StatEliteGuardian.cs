/// <summary>
/// Sets the level stats of mob 1101. The constructor copies the constants into the inherited
/// current and natural fields, sets species Boss, turns knockback off and zeroes knockback
/// resistance and count. MobHPInitialzation restores current HP, armor, resistance 0.25, knockback
/// values and piercing size on the given stat object, and leaves natural HP, foot type, species and
/// minimum HP untouched.
/// </summary>
public class StatEliteGuardian : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 1101;
    public const float natureHP = 5000f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.25f;
    public const float natureKnockBackResistance = 0f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    public const float natureMinHpPermitted = -1f;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;
    const MobSpecies natureSpecies = MobSpecies.Boss;

    public StatEliteGuardian(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        species = MobSpecies.Boss;
        curKnockBackResistance = 0f;
        curKnockBackCount = 0f;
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
