/// <summary>
/// Holds the base stats of mob type 41: 30 HP and 0.3 resistance, plus knockback resistance 1,
/// knockback count 0 and piercing size 1. The constructor and MobHPInitialzation write those last
/// three as literals. The constructor also marks the mob as not influenced by knockback.
/// </summary>
public class StatTurretGeneral:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = 41;
    public const float natureHP = 30;
    public const float natureArmor = 0;
    public const float natureResistance = 0.3f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatTurretGeneral(MobAllRefObjectsCollect _ref):base(_ref)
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
