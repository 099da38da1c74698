/*
 * Runs a single fixed attack, animation 8 with clip Tp5, behind a cooldown that charges faster
 * near the target. The constructor wires the waits to the delegate fields and stores AttackRun.
 * Each cycle plays the clip, waits for its loop to end, stops it, waits for idle and writes 0 to
 * p_mainRoutineCode. isSuccess restores General movement and empties the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 끌어당기는, 차이 적당히 비선형적으로 커지는 이펙트와 함께 쎔.
internal class HitEliteTrfcWrdrFall : MobAttackCollect, IMobAttackCollect
{
    public int attackAnimNumber = 8;
    private float curCooltime;

    // 일정량의 쿨타임 확보해야함.
    private float MAX_COOLTIME = 8.5f;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

    public HitEliteTrfcWrdrFall(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverClip("ClipEliteTrafficWrderAtckTp5"));
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => funcIsLoopingIdleAnim("ClipEliteTrafficWrderIdle"));

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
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
        // Reset to zero, so a far target needs the full 8.5 seconds of isReady calls.
        curCooltime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        // 쿨타임 확보
        // 타겟이 유효한 상태일 것
        if (curCooltime >= MAX_COOLTIME && refInforms.p_enableTrack)
            return true;
        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;

        // 타겟이 가까이 있으면 쿨타임이 추가로 충전됨.
        if (refInforms.getNormXToTarget < 1.5f)
            curCooltime += Time.deltaTime * 2f;
        return false;
    }

    private void RunDuringDestroy()
    {
        // Runs with the mob's destroy callbacks and clears the base and local delegates and the
        // waits.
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
