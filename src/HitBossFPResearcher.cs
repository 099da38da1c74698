/*
 * Two boss attacks, a drop and a laser, each a MobAttackCollect that also exposes CheckCondition,
 * isReady and isSuccess through IMobAttackCollect. Each constructor stores AttackRun as
 * attackRoutine and binds two CustomWaitUntil waits to animation-loop callbacks. It also registers
 * RunDuringDestroy with refInforms.funcsRunOnDestroy so the callbacks and waits are dropped.
 * AttackRun waits for the attack animation to loop, calls runAnimOver, waits for the idle loop,
 * then sets refInforms.p_mainRoutineCode to 0. The callback fields must be assigned before the
 * waits are polled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class HitBossFPResearcherDrop : MobAttackCollect, IMobAttackCollect
{
    /// <summary>
    /// Seconds that isReady must accumulate in curCooltime.
    /// </summary>
    float MAX_COOLTIME = 3.5f; // 스킬 쿨타임
    float curCooltime = 0f;
    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim = null;
    public UnionFactorRead.UnionDelegateBool isLoopingDropAnim = null;
    public UnionFactorRead.UnionDelegateVoid runDropType1 = null;
    public UnionFactorRead.UnionDelegateVoid runDropType2 = null;
    public UnionFactorRead.UnionDelegateVoid runDropType3 = null;
    public UnionFactorRead.UnionDelegateVoid runAnimOver = null;

    /// <summary>
    /// Created without a predicate; the constructor attaches one before AttackRun can yield them.
    /// </summary>
    private CustomWaitUntil waitLoopStartForDropAnim = new CustomWaitUntil(); // 참조 객체Loop 함수
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();
    public HitBossFPResearcherDrop(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // 간단한 실행을 위해 람다식을 활용합니다
        CustomWaitUntil.AssighCondition(waitLoopStartForDropAnim, () => isLoopingDropAnim());
        // The lambdas read the delegate fields on every poll, so the callbacks may be assigned
        // after construction but must be non-null by the time the wait is polled.
        CustomWaitUntil.AssighCondition(waitLoopStartForIdleAnim, () => isLoopingIdleAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            yield return waitLoopStartForDropAnim; // drop 애니메이션 루핑 시작
            // Called once the drop animation has started looping, before waiting for idle.
            runAnimOver();
            yield return waitLoopStartForIdleAnim; // drop 애니메이션 루핑 종료 시점
            // The code resets to 0 after the idle loop starts. The yield null then waits one frame
            // before the endless loop begins waiting on the drop again.
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        curCooltime = 0f; // 쿨타임 초기화 한번만
        return true;
    }
    /// <summary>
    /// This is not a pure test: past the HP check, it always starts one drop variant and returns
    /// true. With the boss at x 9, a player at x 10 gives distance 1, so type 3 runs. A player at x
    /// 15 gives distance 6 and a larger x, so type 2 runs. A player at x 3 runs type 1.
    /// </summary>
    public bool CheckCondition()
    {
        // 최소한의 피의 장벽
        float _minHpPermitted = refInforms.getMobStat.minHpPermitted;
        // 플레이어와의 거리 계산
        float _dist = Mathf.Abs(UnionFactorRead.player.transform.position.x - refInforms.getCurPosition.x);
        // 정확한 거리 계산
        // 2일 경우 매우 가까움 == 점프 후 아래로 떨어지기

        if (refInforms.getCurHP == _minHpPermitted)
        {
            // Exact float equality: only an HP equal to minHpPermitted blocks the drop.
            return false;
        }
        if(_dist < 2)
        {
            // 플레이어 중앙으로
            runDropType3();
            return true;
        }
        if (UnionFactorRead.player.transform.position.x > refInforms.getCurPosition.x)
        { 
            // 플레이어 < 보스
            runDropType2();
            return true;
        }
        else
        {
            // 플레이어 > 보스
            runDropType1();
            return true;
        }
        
    }
    /// <summary>
    /// Always returns false; its only effect is adding Time.deltaTime to curCooltime until it
    /// reaches MAX_COOLTIME, so it must be called each frame for the cooldown to advance.
    /// </summary>
    public bool isReady()
    {

        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Nulls every callback and wait, after which AttackRun and CheckCondition can no longer run.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        isLoopingIdleAnim = null;
        isLoopingDropAnim = null;
        runDropType1 = null;
        runDropType2 = null;
        runDropType3 = null;
        runAnimOver = null;
        waitLoopStartForDropAnim = null;
        waitLoopStartForIdleAnim = null;
    }

}

class HitBossFPResearcherLazer : MobAttackCollect, IMobAttackCollect
{
    float MAX_COOLTIME = 4; // 스킬 쿨타임
    float curCooltime = 0f;
    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim = null;
    public UnionFactorRead.UnionDelegateBool isLoopingFireAnim = null;
    public UnionFactorRead.UnionDelegateVoid runFireAnim = null;
    public UnionFactorRead.UnionDelegateVoid runAnimOver = null;

    private CustomWaitUntil waitLoopStartForFireAnim = new CustomWaitUntil(); // 참조 객체Loop 함수
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();
    public HitBossFPResearcherLazer(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // 간단한 실행을 위해 람다식을 활용합니다
        CustomWaitUntil.AssighCondition(waitLoopStartForFireAnim, () => isLoopingFireAnim());
        CustomWaitUntil.AssighCondition(waitLoopStartForIdleAnim, () => isLoopingIdleAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // The fire animation is started on each pass before waiting for it to loop.
            runFireAnim();
            yield return waitLoopStartForFireAnim; // fire 애니메이션 루핑 시작
            runAnimOver();
            yield return waitLoopStartForIdleAnim; // fire 애니메이션 루핑 종료 시점
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    /// <summary>
    /// Resetting to 0 means CheckCondition fails again until isReady has accumulated a full
    /// MAX_COOLTIME.
    /// </summary>
    public bool isSuccess()
    {
        curCooltime = 0f; // 쿨타임 초기화 한번만
        return true;
    }
    public bool CheckCondition()
    {
        float _dist = Mathf.Abs(UnionFactorRead.player.transform.position.x - refInforms.getCurPosition.x);
        float _minHpPermitted = refInforms.getMobStat.minHpPermitted;
        // Passes once curCooltime reaches 4, HP differs from minHpPermitted, and the player is
        // more than 2 units away on x. At 60 frames per second, that takes about 240 isReady calls
        // after isSuccess.
        if(curCooltime > MAX_COOLTIME || curCooltime == MAX_COOLTIME)
        {
            if(refInforms.getCurHP != _minHpPermitted && _dist > 2)
            {
                return true;
            }
        }
        return false;
    }
    public bool isReady()
    {

        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Same teardown as the drop attack, covering the laser's own callbacks and waits.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        runAnimOver = null;
        runFireAnim = null;
        isLoopingIdleAnim = null;
        isLoopingFireAnim = null;
        waitLoopStartForFireAnim = null;
        waitLoopStartForIdleAnim = null;
    }

}
