/*
 * Drives a burst attack for the second-phase researcher on a 24-second cooldown, which is its only
 * start condition. isReady charges curCooltime and always returns false, CheckCondition passes
 * once the charge reaches 24, and isSuccess resets it. AttackRun plays the fire animation, waits
 * until it loops, ends it, waits for the idle loop and sets the main routine code back to 0.
 */
using System.Collections;
using UnityEngine;

internal class HitBossSPResearcherBurst : MobAttackCollect, IMobAttackCollect
{
    private const float MAX_COOLTIME = 24f;

    private float curCooltime = 0.0f;

    private CustomWaitUntil waitLoopStartForFireAnim = new CustomWaitUntil();
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool isLoopingFireAnim;
    public UnionFactorRead.UnionDelegateVoid runFireAnim;
    public UnionFactorRead.UnionDelegateVoid runAnimOver;

    public HitBossSPResearcherBurst(MobAllRefObjectsCollect _ref) : base(_ref)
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
            // Without this yield, the loop would call runFireAnim again within the same step that
            // reset the main routine code.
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

        // At a steady 60 frames per second, the charge reaches 24 after about 1440 frames.
        if (curCooltime > MAX_COOLTIME || curCooltime == MAX_COOLTIME)
        { 
            return true;
        }

        return false;
    }

    public bool isReady()
    {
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
