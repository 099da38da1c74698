/*
 * Runs a one-time rage sequence once the mob's current HP is 2000 or below. AttackRun plays the
 * rage clip, calls funcRunEnd once it is looping, waits for the loop to end, lowers curResistance
 * by 0.5, stops the clip and sets p_mainRoutineCode to 0.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossTransprtRage : MobAttackCollect, IMobAttackCollect
{
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    CustomWaitUntil waitLoopingAttack = new CustomWaitUntil();
    bool onceEnableAtck = false;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid funcPlayRageAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcRunEnd;


    public HitBossTransprtRage(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopOverAnim("ClipTransprtrRage");
        });

        CustomWaitUntil.AssighCondition(waitLoopingAttack, () => {
            return funcIsLoopAnim("ClipTransprtrRage");
        });
        
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            funcPlayRageAnim();

            yield return waitLoopingAttack;
            funcRunEnd();
            yield return waitLoopOverAttack;

            // Resistance falls only after the rage clip's loop has finished.
            refInforms.getMobStat.curResistance -= 0.5f;

            funcStopAttackAnim();

            refInforms.p_mainRoutineCode = 0;

            yield return null;
        }
    }

    public bool isSuccess()
    {
        // Latches the flag, so CheckCondition can never be true again for this instance.
        onceEnableAtck = true;
        return true;
    }

    public bool CheckCondition()
    {
        if (!(onceEnableAtck) && refInforms.getMobStat.curHp <= 2000f)
            return true;

        return false;
    }

    public bool isReady()
    {
        // Always false; this pattern has no cooldown and depends only on CheckCondition.
        return false;
    }

    void RunDuringDestroy()
    {
        //null is records status freed.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopOverAnim = null;
        funcStopAttackAnim = null;
        funcPlayRageAnim = null;

        waitLoopOverAttack = null;
        waitLoopingAttack = null;
    }
}
