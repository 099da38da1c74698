/*
 * Drives a burst attack for the researcher boss on a 6.5-second cooldown. isReady charges
 * curCooltime. CheckCondition lets the attack start when the charge is full, the player stands
 * more than 2 units away horizontally and the current HP differs from minHpPermitted; isSuccess
 * then resets the charge. AttackRun plays the fire animation, waits for it to loop, ends it, waits
 * for the idle loop and resets the main routine code to 0.
 */
using System.Collections;
using UnityEngine;

internal class HitBossFPResearcherBurst : MobAttackCollect, IMobAttackCollect
{
    private const float MAX_COOLTIME = 6.5f;

    private float curCooltime = 0.0f;

    private CustomWaitUntil waitLoopStartForFireAnim = new CustomWaitUntil();
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();

    // 외부 참조자
    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool isLoopingFireAnim;
    public UnionFactorRead.UnionDelegateVoid runFireAnim;
    public UnionFactorRead.UnionDelegateVoid runAnimOver;

    public HitBossFPResearcherBurst(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        // Both conditions read their delegates only when evaluated, so those delegates may be
        // assigned after construction.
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
            // While the HP sits exactly at minHpPermitted the burst is withheld; for example, a
            // current HP of 200 with minHpPermitted at 200 blocks it.
            if (playerPosX > 2f && refInforms.getCurHP != minHp)
            {
                return true;
            }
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
