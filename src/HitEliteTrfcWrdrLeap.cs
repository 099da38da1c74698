/*
 * Runs a standing attack, animation 1 with clip Tp1, gated by a short cooldown, distance and the
 * player being on the ground. Each AttackRun cycle first switches the mob to Stop, then plays the
 * clip, waits for its loop to end, stops it, waits for idle and writes 0 to p_mainRoutineCode.
 * isSuccess is where movement goes back to General and the cooldown restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 손을 깔끔하게 1회 휘둘러 때림
internal class HitEliteTrfcWrdrLeap : MobAttackCollect, IMobAttackCollect
{
    public int attackAnimNumber = 1;
    private float curCooltime;

    // 일정량의 쿨타임 확보해야함.
    private float MAX_COOLTIME = 3f;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

    public HitEliteTrfcWrdrLeap(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverClip("ClipEliteTrafficWrderAtckTp1"));
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => funcIsLoopingIdleAnim("ClipEliteTrafficWrderIdle"));

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // Set at the start of every cycle, before the clip plays, so the mob stays stopped
            // until isSuccess sets General again.
            refInforms.p_moveState = MobMoveStateGroup.Stop;

            // Atck 공격
            funcPlayAttackAnim(attackAnimNumber);

            yield return waitLoopOverAttack;

            funcStopAttackAnim();

            yield return waitLoopingIdle;

            // 마무리
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 이동 가능하도록 설정
        refInforms.p_moveState = MobMoveStateGroup.General;
        // A head start in [0, 1] means 2 to 3 seconds of charging before the next try.
        curCooltime = UnityEngine.Random.Range(0f, 1f);
        return true;
    }

    /// <summary>
    /// All four tests must pass: a full cooldown, tracking, less than 6 units to the target and the
    /// player grounded. A target 5 units off but airborne yields false.
    /// </summary>
    public bool CheckCondition()
    {
        // 쿨타임 확보
        // 타겟이 유효한 상태일 것
        // 타겟과의 거리가 어느 정도 가까울 것 
        // 타겟이 땅 위에 서 있을 것
        if (curCooltime >= MAX_COOLTIME && refInforms.p_enableTrack && refInforms.getNormXToTarget < 6f &&UnionFactorsEdit.IsPlayerStandOnGround())
            return true;
        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;
        return false;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcStopAttackAnim = null;
        funcPlayAttackAnim = null;
        funcIsLoopOverClip = null;
        funcIsLoopingIdleAnim = null;

        waitLoopOverAttack = null;
        waitLoopingIdle = null;
    }
}
