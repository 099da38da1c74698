/*
 * Holds the base stats for each mob type, plus the shared static routines that turn a hit into HP
 * loss and that reset a mob's stats for the current scene level. Each Stat* subclass keeps its
 * type's constants as consts. It copies them into the inherited fields in its constructor and
 * copies them again through IMobLevelStat.MobHPInitialzation, which MobLevelStatInitialzation
 * calls before it adds growth looked up by mobStatCode. MobHurtFunc and RemoveMob work through a
 * GameObject's MonsterController and do nothing until its isOverValueInitialzaion flag is set.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Contract for copying a mob type's base constants into a given stat collection.
/// MobLevelStatInitialzation reaches it by casting the collection to this interface.
/// </summary>
public interface IMobLevelStat
{
    public void MobHPInitialzation(MobLevelStatCollect _mobStat);
}

public partial class MobLevelStatCollect
{
    /// <summary>
    /// Subscribes RunDuringDestroy to the reference collector's destroy callbacks. Every Stat*
    /// subclass chains to this constructor before it sets its own values.
    /// </summary>
    public MobLevelStatCollect(MobAllRefObjectsCollect _ref)
    {
        _ref.funcsRunOnDestroy+=RunDuringDestroy;
    }
    /// <summary>
    /// Applies one hit to the mob's MonsterController.mobLevelStat and returns the damage dealt
    /// after resistance, armor and the notice bonus, or 0 before initialisation. Example: _damage
    /// 100, curResistance 0.2 and _penetrate 0.5 give an effective resistance of 0.1 and 90 damage.
    /// Armor 0 leaves 90, and a curNoticeCount of 10 adds 9, so 99 is returned and 120 HP becomes
    /// 21.
    /// </summary>
    public static float MobHurtFunc(GameObject _mob, float _damage, float _penetrate)
    {
        // Returns before touching HP or firing hurt callbacks, so a hit that lands before
        // initialisation changes nothing and reports 0.
        if(!_mob.GetComponent<MonsterController>().isOverValueInitialzaion)
        {
            return 0;
        }
        // HP, armor and resistance are read once, before any write, so the formula uses the values
        // as they were when the hit arrived.
        float nextHp = _mob.GetComponent<MonsterController>().mobLevelStat.curHp;
        float nextArmor = _mob.GetComponent<MonsterController>().mobLevelStat.curArmor;
        float nextResistance = _mob.GetComponent<MonsterController>().mobLevelStat.curResistance;
        // Penetration scales resistance down, and the product is clamped at 0 from below, so
        // negative resistance never raises damage. A _penetrate of 1 cancels resistance. A product
        // above 1 makes the damage negative until the clamp two steps later.
        _damage*=1f-(nextResistance*(1f-_penetrate)>=0f?nextResistance*(1f-_penetrate):0f);
        // Armor is a flat subtraction, also scaled by penetration, and it comes after resistance.
        // With resistance 0.2, armor 5 and no penetration, a 50 hit becomes 40 and then 35.
        _damage-=nextArmor*(1-_penetrate);
        // Keeps the returned value and the notice bonus from going negative when armor exceeds the
        // damage.
        _damage = _damage >= 0f ? _damage : 0f;
        // The notice count is read through refCollector.getMobStat rather than mobLevelStat and
        // adds 1% of the post-armor damage per count. Because it is added after the clamp, damage
        // already at 0 stays 0.
        _damage+=_damage*(_mob.GetComponent<MonsterController>().refCollector.getMobStat.curNoticeCount*0.01f);
        float subtractResult = nextHp - _damage;
        // The floor comes from minHpPermitted, which defaults to -1.
        float hpFloor = _mob.GetComponent<MonsterController>().mobLevelStat.minHpPermitted;
        // HP drops through this branch only when there is real damage and the result stays above
        // the floor. A result at or below the floor pins curHp to the floor. Zero damage with HP
        // above the floor leaves curHp untouched.
        if(_damage>0f&&subtractResult>hpFloor)
        {
            _mob.GetComponent<MonsterController>().mobLevelStat.curHp = subtractResult;
        }
        else if((subtractResult<hpFloor)||subtractResult==hpFloor)
        {
            _mob.GetComponent<MonsterController>().mobLevelStat.curHp =hpFloor;
        }
        // Hurt callbacks fire after every initialised hit, including hits reduced to 0. They run
        // after curHp has already been updated.
        _mob.GetComponent<MonsterController>().refCollector.funcsRunWhenHurtStart();
        return _damage;
    }

    /// <summary>
    /// Sets an initialised mob's curHp to -1, the same value as the default minHpPermitted. An
    /// uninitialised mob is left as it is.
    /// </summary>
    public static void RemoveMob(GameObject _mob)
    {
        if(!_mob.GetComponent<MonsterController>().isOverValueInitialzaion)
        {
            return;
        }
        _mob.GetComponent<MonsterController>().mobLevelStat.curHp = -1;
    }

    /// <summary>
    /// Resets a stat collection to its type's base values, then adds scene-level growth. _mobstat
    /// must implement IMobLevelStat, because the as-cast yields null otherwise and the call through
    /// it throws. The reset runs first so growth is added to base values, not to values left from
    /// earlier use.
    /// </summary>
    public static void MobLevelStatInitialzation(MobLevelStatCollect _mobstat)
    {
        (_mobstat as IMobLevelStat).MobHPInitialzation(_mobstat);
        // MobHPInitialzation does not touch basicPower, so it is reset here to 1 before damage
        // growth is added.
        _mobstat.basicPower = 1f;
        // Growth is looked up by the code each subclass constructor stored. A code without a case
        // in GetGrowStats gets an all-zero record.
        DataStatForGrowth temp = MobGrowStatCollect.GetGrowStats(_mobstat.mobStatCode);
        // Growth applies only when the scene level is strictly above the start level, so a type
        // starting at 1 gains nothing on level 1.
        if (GameManager.Instance.SceneLevel>temp.minLevelForStartingGrow)
        {
            // Counts levels past the start, for example 2 for SceneLevel 3 with a start level of
            // 1.
            var stagesPastStart = GameManager.Instance.SceneLevel-temp.minLevelForStartingGrow;
            _mobstat.curHp+=temp.bonusHpPerStage*stagesPastStart;
            _mobstat.curArmor+=temp.bonusArmorPerStage*stagesPastStart;
            _mobstat.curResistance+=temp.bonusRstPerStage*stagesPastStart;
            _mobstat.basicPower+=temp.bonusDmgPerStage*stagesPastStart;
        }

            // These counters start at 0 again on every initialisation. curNoticeCount is the field
            // MobHurtFunc turns into its percentage bonus.
            _mobstat.curKnockBackBonus = 0f;
            _mobstat.curCurseCount = 0f;
            _mobstat.curNoticeCount= 0f;
    }

    //몹 소멸 시 취소해야하는 함수군
    void RunDuringDestroy()
    {
        
    }
}



/// <summary>
/// Code 1 base stats: 21 HP, no armor or resistance, on foot. GetGrowStats pairs this code with
/// scrapLight growth.
/// </summary>
public class StatScrapLight:MobLevelStatCollect, IMobLevelStat
{     
    /// <summary>
    /// Copied into mobStatCode and must match a case in MobGrowStatCollect.GetGrowStats, or the
    /// type gets no growth.
    /// </summary>
    public const int natureMobCode = 1;

        public const float natureHP = 21f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 0.9f;
        public const float natureKnockBackCount = 6f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onFoot;

        /// <summary>
        /// Sets every field that MobHPInitialzation sets, plus getNatureHP and mobStatCode, which
        /// the reset method leaves alone.
        /// </summary>
        public StatScrapLight(MobAllRefObjectsCollect _ref) : base(_ref)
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
        /// Writes to the passed collection, not to this instance, so it can reset any
        /// MobLevelStatCollect to this type's values. basicPower and the counters are left to
        /// MobLevelStatInitialzation.
        /// </summary>
        public void MobHPInitialzation(MobLevelStatCollect _mobStat)
        {
            _mobStat.curHp = natureHP;
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
}

/// <summary>
/// Code 2 base stats: 50 HP and knockback resistance 1, on foot. Grown by the scrapPlain record.
/// </summary>
public class StatScrapPlain:MobLevelStatCollect, IMobLevelStat
{     
    public const int natureMobCode = 2;

        public const float natureHP = 50f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 1f;
        public const float natureKnockBackCount = 6f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onFoot;

        public StatScrapPlain(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
}

/// <summary>
/// Code 3 base stats: 180 HP and multi-piecing size 2, the highest of both among the types in this
/// file, with knockback count 7. Grown by scrapHeavy.
/// </summary>
public class StatScrapHeavy:MobLevelStatCollect, IMobLevelStat
{     
    public const int natureMobCode = 3;

        public const float natureHP = 180f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 1.08f;
        public const float natureKnockBackCount = 7f;
        public const float natureMultiPiecingSize = 2f;
        const MobFootGroup mobFootType = MobFootGroup.onFoot;

        public StatScrapHeavy(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
}


/// <summary>
/// Code 11, onWing, with 10 HP. It is the only type here with a multi-piecing size of 0. Grown by
/// dustCell.
/// </summary>
public class StatDustCell : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 11;

        public const float natureHP = 10f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 0.9f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 0f;
        const MobFootGroup mobFootType = MobFootGroup.onWing;

        public StatDustCell(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
}  

    /// <summary>
    /// Code 12, onWing, with 60 HP and knockback resistance 0.99. Grown by dustNormal.
    /// </summary>
    public class StatDustNormal : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 12;

        public const float natureHP = 60f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 0.99f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onWing;

        public StatDustNormal(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    }  

    /// <summary>
    /// Code 13, onWing, with 120 HP and knockback resistance 1.08. Grown by dustGreat.
    /// </summary>
    public class StatDustGreat : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 13;

        public const float natureHP = 120f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0f;
        public const float natureKnockBackResistance = 1.08f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onWing;

        public StatDustGreat(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    }  

/// <summary>
/// Code 31, onWing, with resistance 0.2, so an unpenetrated 50 hit lands as 40 in MobHurtFunc.
/// Grown by droneGeneral.
/// </summary>
public class StatDroneGeneral : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 31;

        public const float natureHP = 30f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0.2f;
        public const float natureKnockBackResistance = 0.95f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onWing;

        public StatDroneGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    } 
    
    /// <summary>
    /// Code 21, on foot, with 40 HP and resistance 0.2. Grown by robotGeneral.
    /// </summary>
    public class StatRobotGeneral : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 21;

        public const float natureHP = 40f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0.2f;
        public const float natureKnockBackResistance = 0.99f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onFoot;

        public StatRobotGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    } 

    /// <summary>
    /// Code 23, on foot, with 25 HP, resistance 0.1 and knockback resistance 1.04. Grown by
    /// robotSuicide.
    /// </summary>
    public class StatRobotSuicide : MobLevelStatCollect, IMobLevelStat
    {     
        public const int natureMobCode = 23;

        public const float natureHP = 25f;
        public const float natureArmor = 0f;
        public const float natureResistance = 0.1f;
        public const float natureKnockBackResistance = 1.04f;
        public const float natureKnockBackCount = 8f;
        public const float natureMultiPiecingSize = 1f;
        const MobFootGroup mobFootType = MobFootGroup.onFoot;

        public StatRobotSuicide(MobAllRefObjectsCollect _ref) : base(_ref)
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
            _mobStat.curArmor=natureArmor;
            _mobStat.curResistance = natureResistance;
            _mobStat.isInfluencedByKnockBack = true;
            _mobStat.footType = mobFootType;

            _mobStat.curKnockBackResistance = natureKnockBackResistance;
            _mobStat.curKnockBackCount = natureKnockBackCount;
            _mobStat.curMultiPiecingSize = natureMultiPiecingSize;
        }
    } 
