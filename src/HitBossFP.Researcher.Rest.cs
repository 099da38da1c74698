/*
 * Runs the researcher's healing rest and activates its second phase after death. CheckCondition
 * fires when the current HP equals minHpPermitted and the idle animation loops; it then starts the
 * rest animation and replaces that floor with -1. AttackRun heals while funcTokenConnected holds,
 * adds a final bonus and ends the animation. isSuccess sets a new floor that shrinks with each
 * rest.
 */
using System.Collections;
using UnityEngine;

internal class HitBossFPResearcherRest : MobAttackCollect, IMobAttackCollect
{
    private const float CURE_PER_ACTION = 30.0f;

    private CustomWaitForSeconds healDelay = new CustomWaitForSeconds();

    private GameObject secondPaseBoss;

    public UnionFactorRead.UnionDelegateBool funcTokenConnected;
    public UnionFactorRead.UnionDelegateBool funcIsLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool funcIsLoopingRestAnim;
    public UnionFactorRead.UnionDelegateVoid funcRunAnim;
    public UnionFactorRead.UnionDelegateVoid funcUpdateBossHpUI;
    public UnionFactorRead.UnionDelegateVoid funcRunOverAnim;

    private float attackCount = 0.0f;

    public HitBossFPResearcherRest(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(healDelay, 0.5f);
        // Takes the parent's child at index 1, so the parent needs at least two children.
        secondPaseBoss = refInforms.getMobObject.transform.parent.GetChild(1).gameObject;

        refInforms.funcsRunAfterDeath += RunChangeSecondPase;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // 공격 회차 증가
            attackCount++;

            while (funcTokenConnected())
            {
                funcUpdateBossHpUI();

                if (!refInforms.isMobHpZero)
                {
                    // Each pass of this loop adds 1 HP and then waits the 0.5 set in the
                    // constructor, so ten passes add 10 HP.
                    refInforms.getMobStat.curHp += 1f * 1;
                }

                yield return healDelay;
            }

            if (!refInforms.isMobHpZero)
            {
                refInforms.getMobStat.curHp += (350f);
            }

            funcUpdateBossHpUI();
            funcRunOverAnim();

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // With attackCount 2 the floor becomes 100, and with 4 it is 50. At 0, float division
        // yields infinity instead of throwing.
        refInforms.getMobStat.minHpPermitted = 200f * (1f/attackCount);
        return true;
    }

    public bool CheckCondition()
    {
        if (refInforms.getCurHP == refInforms.getMobStat.minHpPermitted && funcIsLoopingIdleAnim()) 
        { 
            // Replacing the floor with -1 stops this test from matching the old value again until
            // isSuccess sets a new one.
            refInforms.getMobStat.minHpPermitted = -1f;
            funcRunAnim();
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        return false;
    }

    public float GetFigureCure()
    {
        // With attackCount 3, this gives 30 / 3 = 10.
        return CURE_PER_ACTION / attackCount;
    }

    private void RunChangeSecondPase()
    {
        secondPaseBoss.SetActive(true);
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopingIdleAnim = null;
        funcIsLoopingRestAnim = null;
        funcRunAnim = null;
        funcUpdateBossHpUI = null;
        funcTokenConnected = null;
        funcRunOverAnim = null;
        healDelay = null;
    }
}
