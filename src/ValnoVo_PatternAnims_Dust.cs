/*
 * Four attack patterns for dust-type mobs, built on MobAttackCollect and IMobAttackCollect. Each
 * constructor stores its AttackRun coroutine in attackRoutine and adds a cleanup method to
 * refInforms.funcsRunOnDestroy. isReady counts cooldown time per call, CheckCondition gates on
 * range, direction and that cooldown, and isSuccess resets the cooldown. Each coroutine pass
 * steers movement through refInforms.p_moveState and scales damage by getMobStat.basicPower. Every
 * coroutine loops forever, and each pass ends by setting p_mainRoutineCode to 0 and yielding once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.SceneManagement;

internal class HitPatternDustCell : MobAttackCollect,IMobAttackCollect
{
    /// <summary>
    /// Accumulated cooldown in seconds. isReady grows it through updateDelayTime, and isSuccess
    /// writes it directly.
    /// </summary>
    float delayTime;
    float updateDelayTime
    {
        get => delayTime;
        set
        {
            // The guard tests the old value, so the count can pass the cap by one frame. For
            // example, 2.09 plus 0.02 is accepted as 2.11. After that every write is refused,
            // because 2.11 is not below 2.1.
            if(delayTime < nativeTime + 0.1f) //최대 쿨타임 넘어가도 카운팅 방지
                delayTime = value;
        }
    }
    /// <summary>
    /// Cooldown length that both isReady and CheckCondition compare delayTime against.
    /// </summary>
    private float nativeTime = 2f;

    private float damage = 2f;

    CustomWaitForSeconds _stopTime = new CustomWaitForSeconds();    //패링을 위한 판별시간
    CustomWaitForSeconds _reStart = new CustomWaitForSeconds();     //후딜레이
    public HitPatternDustCell(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        // Assigning the waits here makes each hit 0.15 s apart and the recovery 0.2 s.
        CustomWaitForSeconds.AssighDelayTime(_stopTime,0.15f);
        CustomWaitForSeconds.AssighDelayTime(_reStart,0.2f);
                
        while (true)
        {
            // The sprite is drawn at order 50 during the attack, and isSuccess puts it back to 10.
            refInforms.mobSprite.sortingOrder = 50;
            //운동 코드 실행.
            refInforms.p_moveState = MobMoveStateGroup.Track;   //계속하여 플레이어를 추적
            // The hit goes straight to the player collider's HitSensor, with no distance check
            // inside the loop. If there is no HitSensor, that iteration only waits.
            for (int i = 0; i < 3; i++) //최대 3번만 공격
            {
                if (UnionFactorRead.playerCol.TryGetComponent<HitSensor>(out HitSensor viewAngle))
                {
                    // With basicPower 3, each hit deals 2 × 3 = 6, or 18 over the three
                    // iterations.
                    viewAngle.Hit(damage * refInforms.getMobStat.basicPower, 0, true);
                }
                yield return _stopTime;
            }
            //중단
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            
            yield return _reStart;

            //운동 코드 다시 실행,
            refInforms.p_moveState = MobMoveStateGroup.General;
            // After the one-frame yield, the next resume starts a new pass from the top with the
            // same wait objects.
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }

       

    }

    /// <summary>
    /// delayTime is zeroed directly rather than through updateDelayTime, whose guard refuses every
    /// write once the count has reached 2.1.
    /// </summary>
    public bool isSuccess()
    {
        //자신의 col 회귀
        refInforms.mobSprite.sortingOrder = 10;

        //거리 재측정
        delayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        if(!refInforms.p_enableTrack)
            return false;

        // dir points from the player to this mob.
        Vector2 dir = refInforms.getCurPosition  - (Vector2)refInforms.getPlayerObject.transform.position;

        // Both limits come from the player collider's vertical half-extent. With extents.y = 1,
        // the mob must be within 0.5 horizontally and 0.8 vertically.
        if(UnionFactorRead.playerCol.bounds.extents.y*0.5f > Mathf.Abs(dir.x) && (UnionFactorRead.playerCol.bounds.extents.y*0.8f) > Mathf.Abs(dir.y))
        {
            
            if(delayTime > nativeTime)
            {//일정 시간 쿨타임 이후, 높이 범위내에 들어왔으면서 시선이 향하는 캐릭터라면
                // The facing vector is written only when the attack is accepted.
                refInforms.p_vecTub = dir;   //시선 설정
                return true;
            }
            
        }
        
        return false;
        
    }

    /// <summary>
    /// Each call adds the frame time. Because the setter caps growth, the value settles just above
    /// 2.1 and this keeps returning true until isSuccess clears it.
    /// </summary>
    public bool isReady()
    {
        updateDelayTime += Time.deltaTime;

        if(updateDelayTime > nativeTime)
            return true;
        else
            return false;
    }
    
    /// <summary>
    /// Clears the base-class delegates so they no longer reference this pattern after destroy.
    /// </summary>
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}

/// <summary>
/// Sprays projectiles every 0.1 s while tracking the target. After the burst it stops the attack
/// clip and waits for the idle clip before ending the pass.
/// </summary>
internal class HitPatternDustNormal : MobAttackCollect,IMobAttackCollect
{
    /// <summary>
    /// These delegates are assigned from outside and must be set before AttackRun first runs.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid funcPlayAtckAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetAtckPoint;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingClip; //NomalDustIdleAnim
    float DAMAGE => 5f;
    #region Weak_Bullet_Constant
    float MAX_DURATION => 3f;
    float curTime;

    #endregion

    CustomWaitForSeconds attackDelay = new CustomWaitForSeconds();

    CustomWaitUntil waitWhenLoopIdle = new CustomWaitUntil();

    public HitPatternDustNormal(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        // The lambda reads funcIsLoopingClip only when it is evaluated, so the field may be
        // assigned after construction.
        CustomWaitUntil.AssighCondition(waitWhenLoopIdle,()=>funcIsLoopingClip("NomalDustIdleAnim") );
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        CustomWaitForSeconds.AssighDelayTime(attackDelay,0.1f);
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Track;   //계속하여 플레이어를 추적
            // curTime advances by a fixed 0.1 per shot rather than by elapsed time. The burst is
            // therefore roughly 30 bullets, whatever the real waits last.
            curTime = 0;
            funcPlayAtckAnim();
            
            
            while(MAX_DURATION > curTime)
            {
                FireBullet();
                curTime += 0.1f;
                yield return attackDelay;
            }

            refInforms.p_moveState = MobMoveStateGroup.General;
            funcStopAtckAnim();
            // Control is handed back only once the idle clip is looping again.
            yield return waitWhenLoopIdle;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }

        
    }

    public bool isSuccess()
    {
        return true;
    }

    public bool CheckCondition()
    {
        if(!refInforms.p_enableTrack)
            return false;

        // The target must be under 4 away and at least 2 below the mob. For example, mob y = 5 and
        // target y = 2.5 passes, because 5 − 2 = 3 > 2.5.
        if(refInforms.getNormToTaget < 4f && refInforms.getCurPosition.y - 2f > refInforms.getCurTargetPosition.y)
        {
            return true;
        }
        return false;
    }

    public bool isReady()
    {
        return false;
    }

    /// <summary>
    /// Each call builds a fresh projectile record: 5 × basicPower damage, a 4 s duration, and a
    /// start point from funcGetAtckPoint.
    /// </summary>
    public void FireBullet()
    {
        StrMobExtrnPrjc strMobExtrnPrjc = new StrMobExtrnPrjc();
        strMobExtrnPrjc.code = 1101201;

        strMobExtrnPrjc.damage = DAMAGE * refInforms.getMobStat.basicPower;
        strMobExtrnPrjc.duration = 4f;
        strMobExtrnPrjc.startPoint = funcGetAtckPoint();

        MonsterPrjctManager.ShotPrjc(strMobExtrnPrjc.code,strMobExtrnPrjc);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        // The wait objects are dropped as well; AttackRun cannot continue after this.
        attackDelay = null;
        waitWhenLoopIdle = null;
        funcGetAtckPoint = null;
    }
}

/// <summary>
/// Jump-and-dash attack. A child damage box is shown only while the dash clip plays, and an
/// explosion box is placed after landing.
/// </summary>
internal class HitPatternDustGreatTp1 : MobAttackCollect,IMobAttackCollect
{
    GameObject impactDamageBox;
    float DAMAGE = 20f;
    float MAX_COOLTIME = 8f;
    float KNOCKBACK_POWER = 15f;
    float curDelayTime;

    public UnionFactorRead.UnionDelegateBool isOverDashEndAnim;
    public UnionFactorRead.UnionDelegateBool isOverDashStartAnim;
    public UnionFactorRead.UnionDelegateBool isOverDashAnim;
    public UnionFactorRead.UnionDelegateVector2 funcGetExplodeMuzzlePoint;

    DamageBoxHandlerGreatDust dustDashDZScript; //대쉬 공격 스크립트
    //Due refInforms could not call timely in constructure, pass refInformes in AttackRun

    CustomWaitUntil waitLoopOverDashStartClip = new CustomWaitUntil();
    CustomWaitUntil waitLoopOverDashSClip = new CustomWaitUntil();
    CustomWaitUntil waitLoopOverDashEndClip = new CustomWaitUntil();

    public HitPatternDustGreatTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // One damage box is created per pattern, as a child of the mob at its local origin, and
        // kept hidden until the dash. Indexing the dictionary throws if the asset GUID is not a
        // key.
        impactDamageBox = UnityEngine.Object.Instantiate(UnionFactorRead.dmgObjMobDictionary[UnionFactorRead.getMobDmgClone.dmgObDustGreatTp1.AssetGUID],refInforms.getMobObject.transform);
        impactDamageBox.transform.localPosition = Vector2.zero;
        impactDamageBox.SetActive(false);


        // Each lambda reads its delegate when polled, so the delegates may be assigned after
        // construction.
        CustomWaitUntil.AssighCondition(waitLoopOverDashStartClip,()=>isOverDashStartAnim());        //대쉬 직전 선딜레이
        CustomWaitUntil.AssighCondition(waitLoopOverDashSClip,()=>isOverDashAnim());        //대쉬 시
        CustomWaitUntil.AssighCondition(waitLoopOverDashEndClip,()=> isOverDashEndAnim());  //대쉬 후딜레이
        
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        //초기 세팅
        impactDamageBox.TryGetComponent<DamageBoxHandlerGreatDust>(out dustDashDZScript);
        // These settings are written once, on the first resume, before the loop begins.
        dustDashDZScript.damage = DAMAGE * refInforms.getMobStat.basicPower;
        dustDashDZScript.knockBack = KNOCKBACK_POWER;
        dustDashDZScript.refinforms = refInforms;


        while (true)
        {   //점프하기
            // The pass waits for three clips in order: dash start, dash, dash end.
            refInforms.p_moveState = MobMoveStateGroup.Jump;
            
            //대쉬 직전 선 딜레이
            yield return waitLoopOverDashStartClip;
            //대쉬 온디스플레이
            impactDamageBox.SetActive(true);
            // The dash hitbox is live only between the start of the dash clip and its end.
            yield return waitLoopOverDashSClip;
            impactDamageBox.SetActive(false);

            //옆에 착지 데미지 박스 박기
            PlaceExplodeDmgBox();
            
            //대쉬 후 딜레이
            yield return waitLoopOverDashEndClip;

            //운동 코드 다시 실행,
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }


    }

    public bool isSuccess()
    {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition()
    {
        // Requires the y of getDirTarget below −0.4 (for example −0.6 gives 0.6 > 0.4), the 8 s
        // cooldown, and tracking. On success the player's current position becomes the landing
        // point.
        if(-refInforms.getDirTarget.y > 0.4f && curDelayTime > MAX_COOLTIME && refInforms.p_enableTrack)
        {
            //추적 예비
            refInforms.getMobMove.landpoint = UnionFactorRead.player.transform.position;
            return true;
        }
        return false;
    }

    public bool isReady()
    {//쿨타임 감지기

        // Time is added only while below the cooldown, so the value stops just above 8 until
        // isSuccess resets it.
        if(curDelayTime > MAX_COOLTIME)
            return true;
        else
        {
            curDelayTime += Time.deltaTime;
            return false;
        }
        
    }

    /// <summary>
    /// Places a 1 s explosion with knockback at the muzzle point, scaled like the dash damage.
    /// </summary>
    private void PlaceExplodeDmgBox()
    {
        StrMobExtrnPrjc mobDamageBoxArgs = new StrMobExtrnPrjc();
        mobDamageBoxArgs.code = 1101301;

        mobDamageBoxArgs.damage = DAMAGE * refInforms.getMobStat.basicPower;
        mobDamageBoxArgs.punchPower = KNOCKBACK_POWER;
        mobDamageBoxArgs.duration = 1f;
        mobDamageBoxArgs.startPoint = funcGetExplodeMuzzlePoint();

        MonsterPrjctManager.ShotPrjc(mobDamageBoxArgs.code,mobDamageBoxArgs);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        isOverDashEndAnim = null;
        isOverDashStartAnim = null;
        isOverDashAnim = null;
        funcGetExplodeMuzzlePoint = null;
    }
}
/// <summary>
/// CheckCondition and isReady both return false, so the only effect here is the death hook, which
/// spawns two mobs.
/// </summary>
internal class HitPatternDustGreatTp2 : MobAttackCollect,IMobAttackCollect
{
    public HitPatternDustGreatTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunWhenDeathStart += RunAttackAfterDeath;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    

    public IEnumerator AttackRun()
    {


        // Each pass only clears the routine code and yields.
        while (true)
        {            
            
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
       

    }

    public bool isSuccess()
    {
        return true;
    }

    public bool CheckCondition()
    {
        return false;
    }

    public bool isReady()
    {
        return false;
    }
    private void RunAttackAfterDeath()
    {
        GameObject mob;
        GameObject mobOther;

        // Two mobs with id 101 appear 0.5 units to the right and left of this mob.
        mob = MonsterCreatureManager.Spawn(101,(Vector2)refInforms.getMobObject.transform.position + new Vector2(0.5f,0));
        mobOther = MonsterCreatureManager.Spawn(101,(Vector2)refInforms.getMobObject.transform.position + new Vector2(-0.5f,0));
        mob.GetComponent<MonsterController>().isPlayerInSight = true;    //소환된 몬스터 무조건 활성화 (소화술사)
        mobOther.GetComponent<MonsterController>().isPlayerInSight = true;    //소환된 몬스터 무조건 활성화 (소화술사)
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}
