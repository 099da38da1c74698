/*
 * Attack patterns for robot-type mobs, sharing the AttackRun / isReady / CheckCondition /
 * isSuccess shape used by the dust patterns. Several classes expose public methods that spawn
 * projectiles, damage boxes or a shield. These are FireBullet (registered as
 * damageBoxAvailableFunc), RunExplosion, PlaceGrabBox, PlaceDmgBox and PlaceShield. They run at
 * moments chosen by their callers rather than inside the coroutines. The giant patterns latch
 * readiness in a delayWaitOver flag set by isReady and cleared by isSuccess. GiantTp3's coroutine
 * blocks until PlaceShield has stored a spawned shield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Video;
using TMPro;
using UnityEngine.UI;

internal class HitPatternRobotSuicid : MobAttackCollect,IMobAttackCollect
{

    /// <summary>
    /// Base damage and knockback. GetDamage and GetKnockback return them unscaled, while
    /// RunExplosion multiplies damage by basicPower.
    /// </summary>
    float DAMAGE => 50f;
    float KNOCKBACK_POWER => 15f;
    public HitPatternRobotSuicid(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Unlike the other patterns, this coroutine does not loop. It stops the mob, hurts it through
    /// MobHurtFunc, clears the routine code and ends. Any later resume of the same enumerator does
    /// nothing.
    /// </summary>
    public IEnumerator AttackRun()
    {
        refInforms.p_moveState = MobMoveStateGroup.Stop;
        MobLevelStatCollect.MobHurtFunc(refInforms.getMobObject,100f,0f);
        refInforms.p_mainRoutineCode = 0;
        yield break;
    }

    public bool isSuccess()
    {
        return true;
    }

    public bool CheckCondition()
    {


        // Fires only while tracking and within 1.5 of the player.
        if(refInforms.p_enableTrack && refInforms.getNormToPlayer < 1.5f)
        {
            return true;
        }
        
        return false;
    }

    public bool isReady()
    {
        return false;
    }

    public float GetDamage()
    => DAMAGE;

    public float GetKnockback()
    => KNOCKBACK_POWER;

    /// <summary>
    /// Places a 0.5 s explosion at the mob's current position. For example, basicPower 2 gives 50 ×
    /// 2 = 100 damage with knockback 15.
    /// </summary>
    public void RunExplosion()
    {
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();
        strMobExtrnPrjc.code = 1102301;

        strMobExtrnPrjc.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strMobExtrnPrjc.punchPower = KNOCKBACK_POWER;
        strMobExtrnPrjc.startPoint = refInforms.getCurPosition;
        strMobExtrnPrjc.duration = 0.5f;

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }
    
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }

}

internal class HitPatternRobotGeneral : MobAttackCollect, IMobAttackCollect
{
    #region Shotgun_Bullet_Constant

    float PROJECTILE_DAMAGE => 9f;
    float PROJECTILE_SPEED => 5.95f;
    #endregion

    public UnionFactorRead.UnionDelegateBool funcIsAttackAnimOver;
    public UnionFactorRead.UnionDelegateBool funcIsIdleAnimLooping;
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayShotClip;
    public UnionFactorRead.UnionDelegateVoid funcStopShotClip;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    CustomWaitUntil waitUntilIdleAnimLoop = new CustomWaitUntil();
    CustomWaitUntil waitUntilAttackAnimOver = new CustomWaitUntil();

    float MAX_COOLTIME => 0.5f;
    float curDelayTime;
    int AtckType;
    Vector2 dirForShot;
    /// <summary>
    /// Registering FireBullet as damageBoxAvailableFunc lets bullets be fired through that base
    /// delegate rather than from AttackRun.
    /// </summary>
    public HitPatternRobotGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        damageBoxAvailableFunc = FireBullet;
        necessaryBlockOthers = true;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    

    public IEnumerator AttackRun()
    {
        
        // The wait conditions are bound when the coroutine first runs. They read the delegates at
        // poll time.
        CustomWaitUntil.AssighCondition(waitUntilIdleAnimLoop,()=>funcIsIdleAnimLooping());
        CustomWaitUntil.AssighCondition(waitUntilAttackAnimOver,()=> funcIsAttackAnimOver());
        while(true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;

            // The shot type is chosen from the target direction at the start of each pass.
            RunAttackQuarter();
            // Types 0 and 1 play the matching clip and wait for it to finish and for idle to loop.
            // Type 2 skips both waits, so the pass ends the same frame.
            if(AtckType < 2)    //좁은 사거리 비행체
            {
                funcPlayShotClip(AtckType);
                yield return waitUntilAttackAnimOver;
                funcStopShotClip();
                yield return waitUntilIdleAnimLoop;
            }


            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }

    }

    /// <summary>
    /// Restores normal movement and restarts the 0.5 s cooldown.
    /// </summary>
    public bool isSuccess()
    {
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if(!refInforms.p_enableTrack)
            return false;

        // Requires the cooldown, a target under 8 away, and facing toward it. Mathf.Sign returns 1
        // for 0, so a target straight above or below counts as being on the positive side.
        if(MAX_COOLTIME < curDelayTime && refInforms.getNormToTaget < 8f && refInforms.getSignForRotationY == Mathf.Sign(refInforms.getDirTarget.x))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the giant patterns, this counter keeps growing until isSuccess resets it.
    /// </summary>
    public bool isReady()
    {
        curDelayTime += Time.deltaTime;
        
        if(MAX_COOLTIME < curDelayTime)
        {
            return true;
        }
        return false;
    }

    public void FireBullet()
    {
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();

        strMobExtrnPrjc.code = 1102101;

        strMobExtrnPrjc.damage = PROJECTILE_DAMAGE * refInforms.getMobStat.basicPower;
        strMobExtrnPrjc.Speed = PROJECTILE_SPEED;
        strMobExtrnPrjc.startPoint = funcGetMuzzlePoint();
        // The aim keeps the vertical part of dirForShot but forces the horizontal part to the
        // facing side. For example, dirForShot (−0.8, 0.6) with facing 1 aims at muzzle + (0.8,
        // 0.6).
        strMobExtrnPrjc.targetPoint = funcGetMuzzlePoint() + new Vector2(Mathf.Abs(dirForShot.x) * refInforms.getSignForRotationY, dirForShot.y);

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }
    /// <summary>
    /// 미리 타겟을 분석하여, 공격 방식을 4등분 나눔.
    /// </summary>
    private void RunAttackQuarter()
    {
        // If the target sits on the mob, normalized yields a zero vector, and y = 0 falls into
        // type 0.
        dirForShot = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized; //현재 위치와 목표의 각도 설정
        // y between −0.1 and 0.3 (exclusive) gives type 0, and 0.3 to 0.8 inclusive gives type 1.
        // Anything else gives type 2, such as y = −0.2 or y = 0.9; y = 0.5 gives type 1.
        if(Mathf.Abs(dirForShot.y) < 0.3f && dirForShot.y > -0.1f)
        {
            AtckType = 0;
            return;
        }

        if(dirForShot.y >= 0.3f && dirForShot.y <= 0.8f)
        {
            AtckType = 1;
            return;
        }
        AtckType = 2;
    }

    
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsAttackAnimOver = null;
        waitUntilAttackAnimOver = null;
        funcPlayShotClip = null;

    }
    
}

/// <summary>
/// 자이언트 기계 몬스터
/// 클로 공격
/// </summary>
internal class HitPatternRobotGiantTp1 : MobAttackCollect,IMobAttackCollect
{
    float DAMAGE => 45;
    float MAX_COOLTIME => 7;
    float KNOCKBACK_POWER => 8f;
    float curDelayTime;
    /// <summary>
    /// Set by isReady once the 7 s cooldown passes and cleared by isSuccess. CheckCondition
    /// requires it.
    /// </summary>
    bool delayWaitOver;
    public bool readyChopAttackAnim;    //내려찍기 동작
    CustomWaitUntil waitForLoopOverChop = new CustomWaitUntil();
    CustomWaitUntil waitForLoopIdle = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateBool funcIsLoopingIdle;
    public UnionFactorRead.UnionDelegateVoid funcPlayChopAtck;
    public UnionFactorRead.UnionDelegateVoid funcStopChopAtck;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtck;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzleForGrab;

    

    public HitPatternRobotGiantTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        
        
        // Pass ends once the chop clip has looped over and the idle clip is looping again.
        CustomWaitUntil.AssighCondition(waitForLoopOverChop,()=> funcIsLoopOverAtck("GiantRobotChopClip"));
        CustomWaitUntil.AssighCondition(waitForLoopIdle,()=>funcIsLoopingIdle());
        refInforms.funcsRunOnDestroy += RunDuringDestroy;

        

    }

    public IEnumerator AttackRun()
    {

        while(true)
        {   //공격전 준비
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            funcPlayChopAtck();

            yield return waitForLoopOverChop;

            funcStopChopAtck();

            yield return waitForLoopIdle;

            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }

    }

    public bool isSuccess()
    {
        curDelayTime = 0;
        delayWaitOver = false;
        return true;
    }

    public bool CheckCondition()
    {

        if(!refInforms.p_enableTrack)
            return false;

        // The player must be under 8 away and on the side given by v_curViewX. For example, player
        // x = 3 and mob x = 5 gives sign −1, which must equal v_curViewX.
        if(refInforms.p_enableTrack && refInforms.getNormToTaget < 8f && delayWaitOver 
            && Mathf.Sign(refInforms.getPlayerObject.transform.position.x - refInforms.getCurPosition.x) == refInforms.v_curViewX)
        {
            return true;
        }
            
        return false;
    }

    public bool isReady()
    {
        if(MAX_COOLTIME < curDelayTime)
        {
            delayWaitOver = true;
            return true;
        }
        else
        {//대기하기
            curDelayTime += Time.deltaTime;
            return false;
        }
    }

    /// <summary>
    /// Places a 0.6 s grab box with no damage set. PlaceDmgBox uses the same muzzle point for a 0.2
    /// s box that carries damage and knockback.
    /// </summary>
    public void PlaceGrabBox()
    {
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();

        strMobExtrnPrjc.code = 1102203;
        strMobExtrnPrjc.startPoint = funcGetMuzzleForGrab();
        strMobExtrnPrjc.duration = 0.6f;

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }
    public void PlaceDmgBox()
    {
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();

        strMobExtrnPrjc.code = 1102202;
        strMobExtrnPrjc.startPoint = funcGetMuzzleForGrab();
        strMobExtrnPrjc.duration = 0.2f;
        // For example, basicPower 2 gives 45 × 2 = 90 damage.
        strMobExtrnPrjc.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strMobExtrnPrjc.punchPower = KNOCKBACK_POWER;

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopingIdle = null;
        funcPlayChopAtck = null;
        funcStopChopAtck = null;
        funcIsLoopOverAtck = null;
        funcGetMuzzleForGrab = null;
        waitForLoopOverChop = null;
        waitForLoopIdle = null;
    }
}

/// <summary>
/// 하강 후 충격파 공격
/// </summary>
internal class HitPatternRobotGiantTp2 : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE => 25;
    float MAX_COOLTIME => 1;
    float KNOCKBACK_POWER => 5;
    float curDelayTime;
    bool delayWaitOver;
    CustomWaitUntil waitForOverAnim = new CustomWaitUntil();
    CustomWaitUntil waitForLoopingIdle = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateVoid funcPlayAtckClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAtckClip;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtck;
    public UnionFactorRead.UnionDelegateBool funcIsLoopingIdle;
    public UnionFactorRead.UnionDelegateVector2 funcGetDmgBoxPoint;

    /// <summary>
    /// Same sequence as GiantTp1, but with the trample clip and a 1 s cooldown. Its shockwave box
    /// is placed through PlaceDmgBox.
    /// </summary>
    public HitPatternRobotGiantTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitForOverAnim,()=> funcIsLoopOverAtck("GiantRobotTrampleClip"));
        CustomWaitUntil.AssighCondition(waitForLoopingIdle,()=> funcIsLoopingIdle());
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {

        while(true)
        {   
                       
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            
            funcPlayAtckClip();

            yield return waitForOverAnim;

            funcStopAtckClip();
            
            yield return waitForLoopingIdle;
            
            refInforms.p_moveState = MobMoveStateGroup.General;

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
       

    }

    public bool isSuccess()
    {
        delayWaitOver = false;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        // The range grows with the collider width. For example, width 2 requires the target under
        // 3 away.
        if(refInforms.p_enableTrack && refInforms.getNormToTaget < refInforms.getColliderWirth + 1f && delayWaitOver)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        if(MAX_COOLTIME < curDelayTime)
        {           
            delayWaitOver = true;
            return true;
        }
        else
        {
            curDelayTime += Time.deltaTime;
            return false;
        }
    }

    public void PlaceDmgBox()
    {//충격파 발사
        
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();

        strMobExtrnPrjc.code = 1102201;
        strMobExtrnPrjc.startPoint = funcGetDmgBoxPoint();
        // A short 0.2 s box carrying 25 × basicPower damage and knockback 5.
        strMobExtrnPrjc.duration = 0.2f;
        strMobExtrnPrjc.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strMobExtrnPrjc.punchPower = KNOCKBACK_POWER;

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcPlayAtckClip = null;
        funcStopAtckClip = null;
        funcIsLoopOverAtck = null;
        funcIsLoopingIdle = null;
        funcGetDmgBoxPoint = null;
        waitForOverAnim = null;
        waitForLoopingIdle = null;
    }
}

internal class HitPatternRobotGiantTp3 : MobAttackCollect,IMobAttackCollect
{
    GameObject shieldObject;
    /// <summary>
    /// Reads the shield's MonsterController, so it must only be polled while shieldObject is set.
    /// AttackRun waits on waitForShieldEnable first to ensure this.
    /// </summary>
    bool isplayerInArea
    {
        get
        {
            if(3f > refInforms.getNormToPlayer || shieldObject.GetComponent<MonsterController>().refCollector.isMobHpZero)
                return true;

            return false;
        }
    }
    CustomWaitUntil waitForShieldDisable = new CustomWaitUntil();
    CustomWaitUntil waitForShieldEnable = new CustomWaitUntil();
    CustomWaitUntil waitForLoopIdle = new CustomWaitUntil();
    float MAX_COOLTIME =>10;
    /// <summary>
    /// Starting at 7 against a cooldown of 10 makes the first readiness arrive after about 3 s
    /// instead of 10.
    /// </summary>
    float curDelayTime = 7;
    bool delayWaitOver;

    public UnionFactorRead.UnionDelegateVoid funcPlayClip;
    public UnionFactorRead.UnionDelegateVoid funcStopClip;
    public UnionFactorRead.UnionDelegateVector2 funcGetPlacePoint;
    public UnionFactorRead.UnionDelegateBool funcIsLoopingIdle;

    public HitPatternRobotGiantTp3(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // The three waits run in order: until a shield exists, until the player is within 3 or the
        // shield's HP is zero, and until idle loops.
        CustomWaitUntil.AssighCondition(waitForShieldDisable,()=>isplayerInArea);
        CustomWaitUntil.AssighCondition(waitForShieldEnable,()=> shieldObject != null);
        CustomWaitUntil.AssighCondition(waitForLoopIdle,()=> funcIsLoopingIdle());
        refInforms.funcsRunAfterDeath += RunWhenMobDie;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    

    public IEnumerator AttackRun()
    {
        while(true)
        {   //공격전 준비
            
            funcPlayClip();
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            
            //방패 생성 대기
            yield return waitForShieldEnable;
            
            //지연
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            
            //방패 파괴 대기
            yield return waitForShieldDisable;
            //방패 파괴
            MobLevelStatCollect.MobHurtFunc(shieldObject,10000,1);
            shieldObject = null;

            funcStopClip();

            yield return waitForLoopIdle;
            
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
       

    }

    public bool isSuccess()
    {
        delayWaitOver = false;
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        // Requires HP below 40% of getNatureHP (for example below 400 of 1000) and the player
        // farther than 3. The shield therefore is not released at once by the within-3 check.
        if(refInforms.p_enableTrack && delayWaitOver 
        && refInforms.getCurHP < refInforms.getMobStat.getNatureHP * 0.4f && refInforms.getNormToPlayer > 3f)
        {
            return true;
        }
            
        return false;
    }

    public bool isReady()
    {
        if(MAX_COOLTIME < curDelayTime)
        {           
            delayWaitOver = true;
            return true;
        }

        curDelayTime += Time.deltaTime;
        return false;
    }
    public void PlaceShield()
    {
        // Stores the spawned object, which unblocks waitForShieldEnable in AttackRun.
        shieldObject = MonsterCreatureManager.Spawn(-1,funcGetPlacePoint());
    }

    /// <summary>
    /// Runs from funcsRunAfterDeath and drops the shield reference when this mob dies.
    /// </summary>
    private void RunWhenMobDie()
    {
        shieldObject = null;
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        waitForShieldDisable = null;
        waitForShieldEnable = null;
        waitForLoopIdle = null;
        funcPlayClip = null;
        funcStopClip = null;
        funcGetPlacePoint = null;
        funcIsLoopingIdle = null;
        shieldObject = null;
    }
}
