/// <summary>
/// Holds the base stats of mob type 63, a mob that ignores knockback. Its constructor and
/// MobHPInitialzation both give it 55 HP, 0.4 resistance, knockback resistance 1, knockback count 0
/// and piercing size 1.
/// </summary>
public class StatPotOverBoil:MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 63;
    public const float natureHP = 55;
    public const float natureArmor = 0;
    public const float natureResistance = 0.4f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0;
    public const float natureMultiPiecingSize = 1;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatPotOverBoil(MobAllRefObjectsCollect _ref):base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;
        curArmor = natureArmor;
        curResistance = natureResistance;
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        // These three literals equal natureKnockBackResistance, natureKnockBackCount and
        // natureMultiPiecingSize. Changing the constants will not change them here or in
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
        _mobStat.curKnockBackResistance = 1f;
        _mobStat.curKnockBackCount = 0;
        _mobStat.curMultiPiecingSize = 1;
    }
}
