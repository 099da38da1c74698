/*
 * Runs a quick close-range attack, animation 2 with clip Tp2, behind a 2 second cooldown. The
 * constructor wires the waits to the delegate fields and stores AttackRun. Each cycle plays the
 * clip, waits for its loop to end, stops it, waits for idle and writes 0 to p_mainRoutineCode.
 * isSuccess restores General movement and restarts the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 손을 깔끔하게 1회 휘둘러 때림
internal class HitEliteTrfcWrdrSwing : MobAttackCollect, IMobAttackCollect
{
    public int attackAnimNumber = 2;
    private float curCooltime;

    // 일정량의 쿨타임 확보해야함.
    private float MAX_COOLTIME = 2f;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

    public HitEliteTrfcWrdrSwing(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverClip("ClipEliteTrafficWrderAtckTp2"));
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
        // A head start in [0, 0.5] leaves 1.5 to 2 seconds before the next swing.
        curCooltime = UnityEngine.Random.Range(0f, 0.5f);
        return true;
    }

    /// <summary>
    /// Requires tracking and a distance under 5 units; unlike the leap, the player may be airborne.
    /// </summary>
    public bool CheckCondition()
    {
        // 쿨타임 확보
        // 타겟이 유효한 상태일 것
        // 타겟과의 거리가 어느 정도 가까울 것 
        if (curCooltime >= MAX_COOLTIME && refInforms.p_enableTrack && refInforms.getNormXToTarget < 5f)
            return true;
        return false;
    }

    public bool isReady()
    {
        // Charging stops once curCooltime reaches 2, though one frame's deltaTime can carry it
        // slightly past.
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;
        return false;
    }

    private void RunDuringDestroy()
    {
        // Runs with the mob's destroy callbacks and clears the delegates and the waits.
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
