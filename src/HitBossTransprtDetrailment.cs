/*
 * Plays one of four randomly picked clips of attack 4 and waits for its loop to end before
 * stopping it and setting p_mainRoutineCode to 0. The cooldown charges in isReady toward 9 seconds
 * and gets a random head start both at construction and on success. GetDamage and GetDelay only
 * hand out the fixed tick values 50 and 0.05 to callers.
 */
using System.Collections.Generic;
using UnityEngine;

internal class HitBossTransprtDetrailment : MobAttackCollect, IMobAttackCollect
{
    public const float MAX_COOLTIME = 9;
    public const float TICK_DAMAGE = 50f;
    public const float TICK_DELAY = 0.05f;
    float curCooltime;
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    int attacClipNumber = 4;
    int typeClipNumber;
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int, int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public HitBossTransprtDetrailment(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => {
            return funcIsLoopAnim(typeClipNumber);
        });

        // A whole number 0 to 8 as an initial head start, so the first attack comes after 1 to 9
        // seconds of charge.
        curCooltime = UnityEngine.Random.Range(0, 9);
        
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public System.Collections.IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();
        
            funcAttackAnim(attacClipNumber, typeClipNumber);             //this code is setting and getting next animtion data. so plz run it before wait until.
            
            yield return waitLoopOverAttack;
            funcStopAttackAnim();

            //마스터 라우틴 강제로 초기화

            refInforms.p_mainRoutineCode = 0;

            //end while and wait nextFrame
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // A value in 0 to 5.5 leaves 3.5 to 9 seconds before CheckCondition turns true again.
        curCooltime = UnityEngine.Random.Range(0f, 5.5f);
        return true;
    }

    public bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME)
            return true;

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
    public float GetDamage()
    {
        return TICK_DAMAGE;
    }
    public float GetDelay()
    {
        return TICK_DELAY;
    }
    private void SelectAttackType()
    {
        // Type clips 25 to 28; the upper bound is excluded.
        typeClipNumber = UnityEngine.Random.Range(25, 29);
    }
    void RunDuringDestroy()
    {
        //null is records status freed.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
