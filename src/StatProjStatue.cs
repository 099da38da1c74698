/*
 * Defines the base statistics of a set of mobs as constants, one class each, and every class
 * derives from MobLevelStatCollect and implements IMobLevelStat. Each constructor copies its
 * constants into the inherited current-value fields once and sets getNatureHP equal to the
 * starting hit points. MobHPInitialzation later writes hit points, armor and resistance onto
 * whichever stat object it is passed, which need not be the instance it is called on. The shield
 * class also rewrites its knockback and size fields there. natureArmor is 0 in every class, so
 * each reset puts armor back to 0.
 */
using UnityEngine;

/// <summary>
/// Uses the onWing foot type, as StatStatueArm and StatStatueGrazer do. Like every class with a
/// non-zero knockback count, it sets isInfluencedByKnockBack to true.
/// </summary>
public class StatStatueStrgor : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 83;
    public const float natureHP = 220f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.4f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatStatueStrgor(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // curHp and getNatureHP start out equal. Later changes to curHp are only reverted by a
        // MobHPInitialzation call.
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
    /// Resets only hit points, armor and resistance on the passed object, so a damaged object at 50
    /// HP returns to 220. Knockback values, foot type and size keep whatever they held.
    /// </summary>
    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {

        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;

    }
}

/// <summary>
/// Has the lowest statue hit points, 120, and resistance 0, so its reset also clears any resistance
/// gained since construction.
/// </summary>
public class StatStatueFace : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 84;
    public const float natureHP = 120f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueFace(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Has the highest knockback resistance in this file, 1.5, and a curMultiPiecingSize of 5.
/// </summary>
public class StatStatueShelf : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 85;
    public const float natureHP = 320f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.5f;
    public const float natureKnockBackResistance = 1.5f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 5f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueShelf(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Has knockback count 6, shared only with StatStatueReaper. The other knocked-back classes use 8.
/// </summary>
public class StatStatueCrack : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 86;
    public const float natureHP = 308f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.25f;
    public const float natureKnockBackResistance = 1.2f;
    public const float natureKnockBackCount = 6f;
    public const float natureMultiPiecingSize = 3f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueCrack(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Has knockback count 0 and isInfluencedByKnockBack false, like StatStatueSpace, StatStatueTime,
/// StatStatueWing and StatStatueSon.
/// </summary>
public class StatStatueDevot : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 87;
    public const float natureHP = 180f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueDevot(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;

        curArmor = natureArmor;
        curResistance = natureResistance;

        // The flag is false exactly where the knockback count is 0, so the two values stay
        // consistent.
        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;

        curMultiPiecingSize = natureMultiPiecingSize;

        mobStatCode = natureMobCode;
    }

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Its values match StatStatueTime in every field except the mob code.
/// </summary>
public class StatStatueSpace : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 88;
    public const float natureHP = 200f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.2f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueSpace(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;

        curArmor = natureArmor;
        curResistance = natureResistance;

        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;

        curMultiPiecingSize = natureMultiPiecingSize;

        mobStatCode = natureMobCode;
    }

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Has the same stats as StatStatueSpace apart from mob code 89.
/// </summary>
public class StatStatueTime : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 89;
    public const float natureHP = 200f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.2f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueTime(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;

        curArmor = natureArmor;
        curResistance = natureResistance;

        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;

        curMultiPiecingSize = natureMultiPiecingSize;

        mobStatCode = natureMobCode;
    }

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

/// <summary>
/// Uses the onFoot foot type, not onWing, and does not take knockback.
/// </summary>
public class StatStatueWing : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 90;
    public const float natureHP = 250f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueWing(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;

        curArmor = natureArmor;
        curResistance = natureResistance;

        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;

        curMultiPiecingSize = natureMultiPiecingSize;

        mobStatCode = natureMobCode;
    }

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

//______________________________________________________________________________________________________________________
public class StatGhostPhantom : MobLevelStatCollect, IMobLevelStat
{
    /// <summary>
    /// Uses the onSpirit foot type, shared only with StatStatueReaper, and has 110 hit points.
    /// </summary>
    public const int natureMobCode = 91;
    public const float natureHP = 110f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onSpirit;

    public StatGhostPhantom(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

//______________________________________________________________________________________________________________________
public class StatStatueArm : MobLevelStatCollect, IMobLevelStat
{
    /// <summary>
    /// Uses the onWing foot type, with knockback resistance 1.2 and the standard count of 8.
    /// </summary>
    public const int natureMobCode = 92;
    public const float natureHP = 150f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1.2f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatStatueArm(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

//______________________________________________________________________________________________________________________
public class StatStatueGrazer : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 93;
    /// <summary>
    /// Has the lowest hit points in this file, 100.
    /// </summary>
    public const float natureHP = 100f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0.25f;
    /// <summary>
    /// Has knockback resistance 0.99, just under the 1 used by most classes here.
    /// </summary>
    public const float natureKnockBackResistance = 0.99f;
    public const float natureKnockBackCount = 8f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onWing;

    public StatStatueGrazer(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}

//_____________________________________________________________________________________________________________________
public class StatStatueReaper : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 94;
    /// <summary>
    /// Has 444 hit points and knockback count 6, like StatStatueCrack.
    /// </summary>
    public const float natureHP = 444f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1.2f;
    public const float natureKnockBackCount = 6f;
    public const float natureMultiPiecingSize = 1f;
    private const MobFootGroup mobFootType = MobFootGroup.onSpirit;

    public StatStatueReaper(MobAllRefObjectsCollect _ref) : base(_ref)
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

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
//_______________________________________________________________________________________________________________________
public class StatStatueSon : MobLevelStatCollect, IMobLevelStat
{
    public const int natureMobCode = 95;
    /// <summary>
    /// Has the highest hit points in this file, 1000. Its curMultiPiecingSize of 10 matches the
    /// shield, and it takes no knockback.
    /// </summary>
    public const float natureHP = 1000f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 1f;
    public const float natureKnockBackCount = 0f;
    public const float natureMultiPiecingSize = 10f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatStatueSon(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        curHp = natureHP;
        getNatureHP = natureHP;

        curArmor = natureArmor;
        curResistance = natureResistance;

        isInfluencedByKnockBack = false;
        footType = mobFootType;
        curKnockBackResistance = natureKnockBackResistance;
        curKnockBackCount = natureKnockBackCount;

        curMultiPiecingSize = natureMultiPiecingSize;

        mobStatCode = natureMobCode;
    }

    public void MobHPInitialzation(MobLevelStatCollect _mobStat)
    {
        _mobStat.curHp = natureHP;
        _mobStat.curArmor = natureArmor;
        _mobStat.curResistance = natureResistance;
    }
}
//_______________________________________________________________________________________________________________________
public class StatShieldForStatueStrgor : MobLevelStatCollect, IMobLevelStat
{
    /// <summary>
    /// Uniquely uses a negative code. The class defines no knockback count and sets knockback
    /// resistance to 0.
    /// </summary>
    public const int natureMobCode = -3;
    public const float natureHP = 500f;
    public const float natureArmor = 0f;
    public const float natureResistance = 0f;
    public const float natureKnockBackResistance = 0f;
    public const float natureMultiPiecingSize = 10f;
    private const MobFootGroup mobFootType = MobFootGroup.onFoot;

    public StatShieldForStatueStrgor(MobAllRefObjectsCollect _ref) : base(_ref)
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
    /// Unlike the other resets, this one also rewrites the knockback flag, foot type, knockback
    /// resistance and curMultiPiecingSize on the passed object. A reused object therefore gets all
    /// of this class's constant values back.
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
