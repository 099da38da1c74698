/*
 * Slows the player instead of dealing damage. Each attack plays the attack animation and calls
 * StartSlowDown on the player's DebuffController with -SLOW_RATIO and SLOW_DURATION. It has a
 * five-second cooldown and needs tracking on and the target within 6 units.
 */
using System.Collections;
using UnityEngine;

// 파괴된 상, 시간

class HitPatternStatueTimeTp1 : MobAttackCollect, IMobAttackCollect
{
    private float curDelayTime;

    private float SLOW_RATIO = 0.3f;
    private float MAX_COOLTIME = 5f;
    private float SLOW_DURATION = 6f;

    public HitPatternStatueTimeTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            animFunc();

            // Passes -0.3 and 6, and applies them at once, without waiting for the animation.
            UnionFactorRead.player.GetComponent<DebuffController>().StartSlowDown(-SLOW_RATIO, SLOW_DURATION);

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // Besides zeroing the timer, this sets the move state back to General.
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0f;
        return true;
    }

    public bool CheckCondition()
    {
        if (!refInforms.p_enableTrack) return false;
        if (curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 6f)
        {
            return true;
        }

        return false;
    }

    public bool isReady()
    {
        curDelayTime += Time.deltaTime;

        if (curDelayTime > MAX_COOLTIME)
        {
            return true;
        }

        return false;
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}
