/// <summary>
/// Holds the base stats of mob type 43, an onWing mob with 30 HP and 0.3 resistance. Its knockback
/// resistance 1, count 0 and piercing size 1 are written as literals in both methods. The
/// constructor marks it as not influenced by knockback.
/// </summary>
public class StatTurretSticky:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = 43;
    public const float natureHP = 30;
    public const float natureArmor = 0;
    public const float natureResistance = 0.3f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatTurretSticky(MobAllRefObjectsCollect _ref):base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        // These literals match natureKnockBackResistance, natureKnockBackCount and
        // natureMultiPiecingSize, so editing only the constants changes nothing here or in
        // MobHPInitialzation.
        curKnockBackResistance = 1f;
        curKnockBackCount = 0;
        curMultiPiecingSize = 1;
        mobStatCode = natureMobCode;
    }
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
        _mobStat.isInfluencedByKnockBack = true;
        _mobStat.footType = mobFootType;
        _mobStat.curKnockBackResistance = 1f;
        _mobStat.curKnockBackCount = 0;
        _mobStat.curMultiPiecingSize = 1;
    }
}
