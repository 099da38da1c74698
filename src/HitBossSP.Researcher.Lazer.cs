/*
 * Drives a laser attack for the second-phase researcher on a 17-second cooldown. isReady charges
 * curCooltime, and CheckCondition requires the full charge, an HP not exactly at minHpPermitted
 * and the player more than 2 units away horizontally; isSuccess resets the charge. AttackRun plays
 * the fire animation, waits for its loop, ends it, waits for the idle loop and sets the main
 * routine code to 0.
 */
using System.Collections;
using UnityEngine;

internal class HitBossSPResearcherLazer : MobAttackCollect, IMobAttackCollect
{
    private const float MAX_COOLTIME = 17f;

    private float curCooltime = 0.0f;

    private CustomWaitUntil waitLoopStartForFireAnim = new CustomWaitUntil();
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool isLoopingFireAnim;
    public UnionFactorRead.UnionDelegateVoid runFireAnim;
    public UnionFactorRead.UnionDelegateVoid runAnimOver;

    public HitBossSPResearcherLazer(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitLoopStartForFireAnim, () => isLoopingFireAnim());
        CustomWaitUntil.AssighCondition(waitLoopStartForIdleAnim, () => isLoopingIdleAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            runFireAnim();
            yield return waitLoopStartForFireAnim;
            runAnimOver();
            yield return waitLoopStartForIdleAnim;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curCooltime = 0.0f;
        return true;
    }

    public bool CheckCondition()
    {
        float playerPosX = Mathf.Abs(
            UnionFactorRead.player.transform.position.x - refInforms.getCurPosition.x);

        float minHp = refInforms.getMobStat.minHpPermitted;

        if (curCooltime > MAX_COOLTIME || curCooltime == MAX_COOLTIME)
        {
            // A gap of 3 passes while exactly 2 fails. The HP test is evaluated first and
            // short-circuits the gap test.
            if (refInforms.getCurHP != minHp && playerPosX > 2f)
            {
                return true;
            }
        }

        return false;
    }

    public bool isReady()
    {
        // Charging halts once the value reaches 17 or more, so a reading of 17.01 stays put until
        // isSuccess clears it.
        if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

        return false;
    }

    private void RunDuringDestroy()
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
