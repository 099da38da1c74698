/*
 * Moves a large robot with one frame-by-frame coroutine that turns, walks toward the target or
 * stops, and reports an animation index through GetNumberForAnim. A turn is handled first in each
 * pass: x velocity is zeroed, curAnimNumber is set to 0, playTurnAnim is called, and then the
 * isOverTurnAnim wait and a 0.1-second delay are yielded. Otherwise frame time feeds a random-move
 * timer. Past 2 seconds without tracking, that timer switches the state to Random, which nudges
 * v_locatedPoint inside the path area and returns to General.
 */
using System;
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsRobotGiant : MobMoveCollect, IMobMoveCollect
{
    public int curAnimNumber;
    private float curRandomMoveDelay;
    /// <summary>
    /// Each read draws a fresh factor between 0.5 and 1 while the first state flag is false.
    /// </summary>
    private float blockVelocity
    {
        get
        {
            if (refInforms.getStateCodeArray[0] == false)
            {
                return UnityEngine.Random.Range(0.5f, 1f);
            }
            return 1f;
        }
    }
    private Vector2 resultVec
        => new Vector2((getIntegMulitiple) * speedAccerlate() * blockVelocity,
        refInforms.getMobRigid.velocity.y);

    readonly float readMaxRandomMoveDelay = 2f;

    /// <summary>
    /// Adds the given time only while under 2 seconds and not tracking. It resets to 0 whenever
    /// tracking is on, and at 2 or more it stops adding.
    /// </summary>
    private float setRandomMoveDelay
    {
        set
        {
            if (readMaxRandomMoveDelay > curRandomMoveDelay && refInforms.p_enableTrack == false)
            {
                curRandomMoveDelay += value;
            }
            else if (refInforms.p_enableTrack == true)
            {
                curRandomMoveDelay = 0f;
            }
        }
    }

    public UnionDelegateFloat speedAccerlate = () => { return 1f; };
    CustomWaitForSeconds waitTurnDelay = new CustomWaitForSeconds();
    public UnionDelegateVoid playTurnAnim = () => { };
    CustomWaitUntil waitForTurnOver = new CustomWaitUntil();
    public UnionDelegateBool isOverTurnAnim = () =>
    {
        return false;
    };

    public MotionsRobotGiant(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(waitTurnDelay, 0.1f);
        CustomWaitUntil.AssighCondition
            (waitForTurnOver,
            () =>
        {
            return isOverTurnAnim();
        });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        while (true)
        {
            if (refInforms.p_dirView != (int)refInforms.v_curViewX &&
                (int)refInforms.v_curViewX != 0)
            {
                refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                curAnimNumber = 0;
                playTurnAnim();
                yield return waitForTurnOver;
                yield return waitTurnDelay;
                continue;
            }
            setRandomMoveDelay = Time.deltaTime;
            // Example: at 60 frames per second the timer passes 2 after about 120 untracked
            // frames, and then Random is forced and the timer is cleared.
            if (readMaxRandomMoveDelay < curRandomMoveDelay)
            {
                refInforms.p_moveState = MobMoveStateGroup.Random;
                curRandomMoveDelay = 0f;
            }

            Vector2 dir;
            float valueMin;
            switch (refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:
                    dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                    valueMin = 1f;
                    // The walk speed is scaled by the normalized direction's x, so a target far
                    // above or below gives a slower walk.
                    if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > valueMin)
                    {
                        curAnimNumber = 1;
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dir.x, resultVec.y);
                    }
                    else
                    {
                        curAnimNumber = 0;
                        refInforms.getMobRigid.velocity = new Vector2(0f, resultVec.y);
                    }
                    break;
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = new Vector2(0f, resultVec.y);
                    curAnimNumber = 0;
                    break;
                case MobMoveStateGroup.Random:
                    if (refInforms.connectedPathFindScript != null)
                    {
                        Vector2 setRandomPointDown = refInforms.v_locatedPoint;
                        // The int Range gives -2 to 1. The shifted x is kept only if the point
                        // lies inside the path object's box, taken as half its scale around its
                        // position.
                        setRandomPointDown.x += UnityEngine.Random.Range(-2, 2);
                        Vector2 setRandomPointDown2 = setRandomPointDown - (Vector2)refInforms.connectedPathFindScript.transform.position;
                        if (Mathf.Abs(setRandomPointDown2.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5f
                            && Mathf.Abs(setRandomPointDown2.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5f)
                        {
                            refInforms.v_locatedPoint.x = setRandomPointDown.x;
                        }


                        // General is restored even when the shift is rejected.
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    break;
            }

            yield return null;
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield break;
    }

    /// <summary>
    /// Gives 1 while walking and 0 when idle, stopped or turning.
    /// </summary>
    public int GetNumberForAnim() => curAnimNumber;

    void RunDuringDestroy()
    {
        speedAccerlate = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        waitTurnDelay = null;
        speedAccerlate = null;
        playTurnAnim = null;
        isOverTurnAnim = null;
    }
}
