/// <summary>
/// Sets the base stats for the shield with stat code -2: 50 HP, piercing size 10, and unaffected by
/// knockback. On construction it also hooks a handler into the hurt-start callbacks on the shared
/// reference object. As with the other shield, curKnockBackCount is never assigned here.
/// </summary>
public class StatShieldForGuardRobot:MobLevelStatCollect,IMobLevelStat
{
    public const int natureMobCode = -2;
    public const float natureHP = 50;
    public const float natureArmor = 0;
    public const float natureResistance = 0;
    public const float natureKnockBackResistance = 0;
    public const float natureMultiPiecingSize = 10;
    const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatShieldForGuardRobot(MobAllRefObjectsCollect _ref) : base(_ref)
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
        // Each constructed instance adds its own handler to _ref. Every hurt start therefore
        // raises countTp1 by one on each instance built with that _ref.
        _ref.funcsRunWhenHurtStart += RunWhenHurt;
    }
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
    /// <summary>
    /// MobHPInitialzation does not clear countTp1, so the count carries across resets.
    /// </summary>
    private void RunWhenHurt()
    {
        countTp1++;
    }
}
