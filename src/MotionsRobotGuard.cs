/*
 * Moves a walking guard mob through a per-frame state machine keyed on refInforms.p_moveState:
 * walking, arc jumps to landpoint, dropping from a platform, following curMobDirVec, stopping and
 * picking random path blocks. Its waits are bound only after the coroutine's first two frames.
 * They call the public delegates funcisLoopingInitialAnim, funcisLoopingLandAnim and
 * funcIsOffTurnAnim, which have no defaults and must be assigned from outside. The guard walks
 * only while it faces its target, ignores knockback during a jump, and gives up waiting on a
 * platform drop after about 3 s. RunDuringDestroy nulls the waits and delegates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MotionsRobotGuard : MobMoveCollect, IMobMoveCollect
{
    float delayCoolTime = 0;

    float minApproachDistance = 0.3f;
    /// <summary>
    /// 0.8 while state flag 0 is false, slowing the walk to 80%.
    /// </summary>
    float getForOverlapSpeedDebuff { get { if (!refInforms.getStateCodeArray[0]) { return 0.8f; } return 1; } }

    /// <summary>
    /// x is the unsigned walk speed and y copies the current vertical velocity; callers sign only
    /// x.
    /// </summary>
    Vector2 resultVec { get { return new Vector2(getIntegMulitiple * getForOverlapSpeedDebuff, refInforms.getMobRigid.velocity.y); } }

    float compareRightValue;
    float compareLeftValue;
    /// <summary>
    /// Seconds platformDescend has returned false in a row; it resets on success.
    /// </summary>
    float timeForIgnoreWait;

    CustomWaitUntil waitUntilSignalJump = new();
    CustomWaitUntil waitUntilSignalTurn = new();
    CustomWaitUntil waitUntilplatformDescend = new();
    CustomWaitUntil waitUntilCompareFuncComplete = new();

    CustomWaitForSeconds waitDelayWhenTurn = new();

    /// <summary>
    /// Only the destroy hook is registered here; the waits are bound when UniformVelocityMovement
    /// starts.
    /// </summary>
    public MotionsRobotGuard(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        // The lambdas read the delegate fields on each check, so those fields need values only
        // before each wait is first checked. funcisLoopingLandAnim, however, is called directly at
        // the top of the loop and must be set before then, or the call throws.
        CustomWaitUntil.AssighCondition(waitUntilSignalJump, () => funcisLoopingInitialAnim());
        CustomWaitUntil.AssighCondition(waitUntilSignalTurn, () => funcIsOffTurnAnim());
        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () => platformDescend());
        CustomWaitUntil.AssighCondition(waitUntilCompareFuncComplete, () => CompareValueLeftAndRight(compareLeftValue, compareRightValue));

        CustomWaitForSeconds.AssighDelayTime(waitDelayWhenTurn, 0.1f);

        delayCoolTime = 0;

        while (true)
        {
            // In the air, or while the landing animation loops, physics keeps the velocity and no
            // state runs.
            if (!refInforms.v_curStand || funcisLoopingLandAnim())
            {
                refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                yield return null;
                continue;
            }

            int v_curViewToInt = (int)refInforms.v_curViewX;

            // A change to a non-zero facing halts horizontal motion and waits for the turn
            // animation and 0.1 s. The loop then rechecks the facing.
            if (refInforms.p_dirView != v_curViewToInt && v_curViewToInt != 0)
            {
                refInforms.v_tokenTurn = false;
                refInforms.funcPlayTurnAnim();
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                yield return waitUntilSignalTurn;
                yield return waitDelayWhenTurn;
                continue;
            }

            switch (refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:

                    Vector2 forDirVec = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                    float approachDistance = refInforms.p_enableTrack ? minApproachDistance : 0.5f;
                    // Walks only when the facing sign matches the side of the target. Example:
                    // facing left with the target to the right, it does not push and keeps its
                    // current velocity.
                    if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > approachDistance && refInforms.getSignForRotationY == Mathf.Sign(forDirVec.x))
                    {
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(forDirVec.x), resultVec.y);
                    }
                    else
                    {
                        refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                    }


                    // More than 2 s in General without tracking switches to Random, which resets
                    // the timer.
                    if (!refInforms.p_enableTrack)
                    {
                        delayCoolTime += Time.deltaTime;
                        if (delayCoolTime > 2f)
                        {
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                    }

                    break;

                case MobMoveStateGroup.Jump:
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    // A landpoint farther than 3 units cancels the jump by clearing the token.
                    if (Vector2.Distance(landpoint, refInforms.getCurPosition) > 3)
                    {
                        refInforms.v_tokenJump = false;
                        yield return null;
                    }
                    else
                    {
                        jumpAnimRunFunc();


                        // Knockback stays off for the whole arc and is turned back on after the
                        // landing wait.
                        refInforms.setMobLayer = UnionFactorRead.getLayerNumberInforms.nonColAllForGrnd; refInforms.getMobStat.isInfluencedByKnockBack = false;

                        Vector2 startPoint = refInforms.getCurPosition;
                        Vector2 endPoint = landpoint + Vector2.up * 0.2f;
                        Vector2 halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);

                        float Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                        float Yscalar = Mathf.Abs(endPoint.y - refInforms.getCurPosition.y);

                        // The int overload returns 1 to 4; the arc ends at 90% of the horizontal
                        // gap for 1, down to 75% for 4.
                        float randomValue = UnityEngine.Random.Range(1, 5);

                        float xProportion = 0;

                        halfPoint.y += 1;

                        halfPoint.x -= 0.01f * randomValue;//멈추는 경우가 나타나서 계산식 조정

                        // With no horizontal gap the end point is nudged 0.2 right so the progress
                        // division works; the recomputed midpoint loses the raise and shift.
                        if (Xscalar == 0)//출발지에서 목적지가 x축으로 0이면 Xscalar는 0
                        {
                            endPoint.x += 0.2f;
                            halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                            Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                            Yscalar = Mathf.Abs(endPoint.y - refInforms.getCurPosition.y);
                        }

                        while (xProportion < 0.95 - randomValue * 0.05f && Xscalar != 0)
                        {

                            // Horizontal progress from take-off as a fraction of the gap, clamped
                            // by each Lerp below.
                            xProportion = Mathf.Abs(startPoint.x - refInforms.getCurPosition.x) / Xscalar;


                            Vector2 forpos = Vector2.Lerp(startPoint, endPoint, xProportion);
                            Vector2 forpos1 = Vector2.Lerp(startPoint, halfPoint, xProportion);
                            Vector2 forpos2 = Vector2.Lerp(endPoint, halfPoint, xProportion);

                            Vector2 resultMove = endPoint - refInforms.getCurPosition; resultMove = resultMove.normalized;
                            resultMove.x *= 2.5f;

                            // forpos2.y - forpos1.y equals (1 - p)(end.y - start.y), so the climb
                            // term shrinks to zero as the guard nears the end; vertical speed is
                            // capped at 5.
                            float finalY = Mathf.Min(5, resultMove.y + (2 * ((forpos2).y - (forpos1).y)) * 1.5f);
                            Debug.DrawRay(refInforms.getCurPosition, Vector2.up * 0.03f, Color.yellow, 10);

                            // Normalized x scaled by 3.75 in total.
                            float finalX = resultMove.x * 1.5f;

                            refInforms.getMobRigid.velocity = new Vector2(finalX, finalY);



                            compareLeftValue = Mathf.Abs(refInforms.getCurPosition.x - startPoint.x);
                            compareRightValue = Mathf.Abs((forpos).x - startPoint.x);


                            // Resumes when the horizontal distance covered is at least that of the
                            // lerped point, equal included.
                            yield return waitUntilCompareFuncComplete;
                        }


                        // Stops horizontal motion and restores the landable layer before waiting
                        // for the animation signal.
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                        refInforms.setMobLayer = UnionFactorRead.getLayerNumberInforms.landable;

                        yield return waitUntilSignalJump;
                        refInforms.getMobStat.isInfluencedByKnockBack = true;
                        refInforms.v_tokenJump = false;

                    }

                    break;

                // Stops all motion and switches to landDisable until platformDescend succeeds or
                // times out, then waits for the animation signal.
                case MobMoveStateGroup.Fall:
                    refInforms.getMobRigid.velocity = Vector2.zero;

                    float forseeJumpPower = (Vector2.Lerp(landpoint, refInforms.getCurPosition, 0.5f).y - (landpoint).y);

                    refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landDisable;
                    yield return waitUntilplatformDescend;

                    yield return waitUntilSignalJump;
                    refInforms.v_tokenJump = false;
                    break;

                case MobMoveStateGroup.Track:
                    // Sets only horizontal speed, signed by curMobDirVec.x.
                    refInforms.getMobRigid.velocity = new Vector2(resultVec.x * curMobDirVec.x, resultVec.y);

                    break;

                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    break;
                case MobMoveStateGroup.Random:
                    // Only pathSearchOnFoot mobs choose a destination; others stay in Random with
                    // velocity untouched.
                    if (refInforms.getTrackEnum == MonsterTrackGroup.pathSearchOnFoot)
                    {
                        int allBlockCount = refInforms.connectedPathFindScript.allPathBlockList.Count;
                        // The int overload excludes the upper bound and this starts at 1, so entry
                        // 0 is never chosen.
                        int randomAcount = UnityEngine.Random.Range(1, allBlockCount);

                        Vector2 resultVvv = refInforms.connectedPathFindScript.allPathBlockList[randomAcount].pathPoint;

                        refInforms.v_locatedPoint = resultVvv;

                        delayCoolTime = 0;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    break;
            }
            yield return null;
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield return null;

        while (true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Succeeds when landpoint is above the leg position or after more than 3 s of failed checks.
    /// Example: at 60 checks per second, the 181st failing check forces success. Either way it
    /// restores the landable layer and resets the timer.
    /// </summary>
    public bool platformDescend()
    {

        float landpointY = landpoint.y;
        float getPositionCalibrateToLegY = refInforms.getPositionCalibrateToLeg.y;

        bool result = landpointY > getPositionCalibrateToLegY;

        if (result || timeForIgnoreWait > 3)
        {
            refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landable;
            timeForIgnoreWait = 0;
            return true;
        }
        timeForIgnoreWait += Time.deltaTime;
        return false;
    }

    /// <summary>
    /// Equal values count as complete.
    /// </summary>
    public bool CompareValueLeftAndRight(float _left, float _right)
    {
        if (_left >= _right)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// No defaults; left unassigned, the wait or the direct call that uses a delegate throws.
    /// </summary>
    public UnionFactorRead.UnionDelegateBool funcisLoopingInitialAnim;
    public UnionFactorRead.UnionDelegateBool funcisLoopingLandAnim;
    public UnionFactorRead.UnionDelegateBool funcIsOffTurnAnim;

    /// <summary>
    /// Releases the callbacks, waits and animation delegates when refInforms runs its destroy
    /// callbacks.
    /// </summary>
    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;

        waitUntilSignalJump = null;
        waitUntilSignalTurn = null;
        waitUntilplatformDescend = null;
        waitUntilCompareFuncComplete = null;

        waitDelayWhenTurn = null;

        funcisLoopingInitialAnim = null;
        funcisLoopingLandAnim = null;
        funcIsOffTurnAnim = null;
    }
}
