/*
 * Runs one mob attack whose animation is picked anew on every cycle, with a single special pick
 * once HP falls low. The constructor stores the AttackRun iterator in attackRoutine and binds the
 * two waits to the delegate fields. Those delegates are read only when the waits are checked, so
 * they must be assigned before the routine first runs. isReady charges curCooltime, CheckCondition
 * reports when it is full and the target is tracked, and isSuccess restarts it with a random head
 * start. Each AttackRun cycle plays the chosen clip, waits for it to finish and for idle, then
 * writes 0 to p_mainRoutineCode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 디버프
internal class HitEliteTrfcWrdrDebuff : MobAttackCollect, IMobAttackCollect
{
    /// <summary>
    /// Set by SelectType before each play; the wait lambda reads this field at check time, so the
    /// wait follows the clip of the current cycle.
    /// </summary>
    private string curClipName;

    public int attackAnimNumber;

    private float curCooltime;

    // 일정량의 쿨타임 확보해야함.
    private float MAX_COOLTIME = 6f;

    /// <summary>
    /// Nothing shown resets this, so animation 4 is chosen at most once per instance.
    /// </summary>
    private bool onceEnableAllDebuff;

    // 필요한 함수들
    public UnionFactorRead.UnionDelegateVoid<int> funcPlayAttackAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverClip;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    // 코루틴
    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    private CustomWaitUntil waitLoopingIdle = new CustomWaitUntil();

    public HitEliteTrfcWrdrDebuff(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopOverClip(curClipName));
        CustomWaitUntil.AssighCondition(waitLoopingIdle, () => funcIsLoopingIdleAnim("ClipEliteTrafficWrderIdle"));

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectType();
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
        // A head start in [0, 3] leaves 3 to 6 seconds of charging before CheckCondition can pass.
        curCooltime = UnityEngine.Random.Range(0f, 3f);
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

        return false;
    }

    private string GetCurClipName()
    {
        return curClipName;
    }

    private void SelectType()
    {
        var value = UnityEngine.Random.Range(5, 8); // 5, 6, 7

        // Checked first, so it outranks the random and airborne picks; with a natural HP of 3300
        // it fires at 990 HP or below.
        if (!onceEnableAllDebuff  && refInforms.getMobStat.getNatureHP * 0.3f >= refInforms.getCurHP)
        {
            value = 4;
            attackAnimNumber = value;
            curClipName = "ClipEliteTrafficWrderAtckTp4rby";
            this.onceEnableAllDebuff = true;
        }
        else if(value == 7 || !UnionFactorsEdit.IsPlayerStandOnGround())
        {
            // 7 또한 플레이어가 공중에 있을 때 출력된다.
            attackAnimNumber = 7;
            curClipName = "ClipEliteTrafficWrderAtckTp4y";
        }
        else if (value == 5)
        {
            attackAnimNumber = value;
            curClipName = "ClipEliteTrafficWrderAtckTp4r";
        }
        else if (value == 6)
        {
            attackAnimNumber = value;
            curClipName = "ClipEliteTrafficWrderAtckTp4b";
        }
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
