/*
 * Drives a ground robot's horizontal motion from a coroutine that loops without end, reading and
 * writing state on the shared refInforms object every frame. UniformVelocityMovement first binds
 * four wait objects to conditions and a 0.1-second delay. Each pass it then does one of three
 * things: it idles while movement is off or the robot is not standing, it stops and waits out a
 * turn when the view direction changes, or it acts on p_moveState. The Jump branch steers the body
 * along a curve toward landpoint by setting velocity each step, and Jump and Fall hand control
 * back by clearing v_tokenJump. RunDuringDestroy, registered in the constructor, drops the
 * delegates and wait objects when the owner is destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsRobotGeneral : MobMoveCollect, IMobMoveCollect
{
    private float delayCoolTime;
    private float compareRightValue;
    private float compareLeftValue;

    /// <summary>
    /// Speed factor taken from the first state flag: 0.6 when it is false and 1 otherwise, so a
    /// false flag cuts walking to 60 percent.
    /// </summary>
    private float getForOverlapSpeedDebuff
    {
        get
        {
            if (refInforms.getStateCodeArray[0] == false)
            {
                return 0.6f;
            }
            return 1f;
        }
    }

    /// <summary>
    /// Walk speed is getIntegMulitiple times the factor times blockSpeed, and the current vertical
    /// velocity is kept so gravity is not overwritten; callers multiply x by a direction sign.
    /// </summary>
    private Vector2 resultVec
        => new Vector2((getIntegMulitiple) * getForOverlapSpeedDebuff * blockSpeed,
        refInforms.getMobRigid.velocity.y);
    /// <summary>
    /// While tracking, the robot stops closing in inside this distance on x; without tracking the
    /// threshold is 0.5 instead.
    /// </summary>
    float minApproachDistance = 4f;

    CustomWaitUntil waitUntilSignalJump = new CustomWaitUntil();
    CustomWaitUntil waitUntilSignalTurn = new CustomWaitUntil();
    CustomWaitUntil waitUntilplatformDescend = new CustomWaitUntil();
    CustomWaitUntil waitUntilCompareFuncComplete = new CustomWaitUntil();
    CustomWaitForSeconds waitDelayWhenTurn = new CustomWaitForSeconds();

    /// <summary>
    /// Both default to returning true, so until the owner assigns real animation checks, the
    /// conditions bound to them hold at once.
    /// </summary>
    public UnionDelegateBool isLoopStartInitialAnim = () =>
    {
        return true;
    };

    public UnionDelegateBool offTurnAnim = () => { return true; };

    public MotionsRobotGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Fallback used only when the base left no jump callback, so the Jump branch can call it
        // without a null check.
        if (jumpAnimRunFunc == null)
        {
            jumpAnimRunFunc = () => { Debug.Log("JumpAnimStart");};
        }
        // Cleanup is tied to the owner's destroy hook.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        // Two frames pass before the conditions are bound and the loop starts.
        yield return null;
        yield return null;

        // Conditions are bound through lambdas, so the delegate fields are read at each check and
        // a later reassignment of isLoopStartInitialAnim or offTurnAnim takes effect.
        CustomWaitUntil.AssighCondition(waitUntilSignalJump, () =>
        {
            return isLoopStartInitialAnim();
        });

        CustomWaitUntil.AssighCondition(waitUntilSignalTurn, () =>
        {
            return offTurnAnim();
        });

        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () =>
        {
            return platformDescend();
        });

        // The lambda reads the compare fields at each check, so it sees the values written inside
        // the jump loop, not the ones present at bind time.
        CustomWaitUntil.AssighCondition(waitUntilCompareFuncComplete, () =>
        {
            return CompareValueLeftAndRight(compareLeftValue, compareRightValue);
        });

        CustomWaitForSeconds.AssighDelayTime(waitDelayWhenTurn, 0.1f);

        Vector2 mobToPlayer = Vector2.zero;
        // Reset on each start; it gathers frame time in the General state while tracking is off.
        delayCoolTime = 0;
        while (true)
        {
            if (moveAvailable == false)
            {
                yield return null;
            }
            else if (refInforms.v_curStand == false)
            {
                refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else if (refInforms.p_dirView != (int)refInforms.v_curViewX &&
                (int)refInforms.v_curViewX != 0)
            {
                refInforms.v_tokenTurn = false;
                refInforms.funcPlayTurnAnim();
                // Horizontal speed is cut before the waits so the robot does not slide; after the
                // turn condition holds, a further 0.1 seconds pass before the next pass.
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                yield return waitUntilSignalTurn;
                yield return waitDelayWhenTurn;
            }
            else
            {
                mobToPlayer = refInforms.getCurTargetPosition - refInforms.getCurPosition;
                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        // Example: with tracking on and the target 3 units away on x, 3 is not
                        // above 4, so the robot keeps its velocity; with tracking off it walks,
                        // because 3 exceeds 0.5.
                        float valueMin = refInforms.p_enableTrack ? minApproachDistance : 0.5f;
                        // It walks only when facing the target's side, which means
                        // getSignForRotationY must equal the sign of the x offset.
                        if (Mathf.Abs(mobToPlayer.x) > valueMin
                            && refInforms.getSignForRotationY == Mathf.Sign(mobToPlayer.x))
                        {
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(mobToPlayer.x),
                                resultVec.y);
                        }
                        else
                        {
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x,
                                refInforms.getMobRigid.velocity.y);
                        }
                        // Without tracking, more than 2 seconds gathered here switches to Random,
                        // and the Random branch resets the timer when it picks a point.
                        if (refInforms.p_enableTrack == false)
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
                        // Farther than 3 units from landpoint the jump is dropped: v_tokenJump is
                        // cleared and one frame is skipped before the loop's own frame wait.
                        if (Vector2.Distance(landpoint, refInforms.getCurPosition) > 3f)
                        {
                            refInforms.v_tokenJump = false;
                            yield return null;
                            break;
                        }
                        {
                            // Knockback stays off for the whole flight and is turned back on only
                            // after the landing wait.
                            refInforms.getMobStat.isInfluencedByKnockBack = false;

                            jumpAnimRunFunc();
                            // The body is on the nonColAllForGrnd layer during flight and goes
                            // back to landable after it.
                            refInforms.setMobLayer = getLayerNumberInforms.nonColAllForGrnd;

                            Vector2 startPoint = refInforms.getCurPosition;
                            // The target sits 0.2 above landpoint. halfPoint is the midpoint
                            // raised by 1 and shifted left by 0.01 to 0.04, and it serves as the
                            // curve's control point.
                            Vector2 endPoint = (landpoint + Vector2.up * 0.2f);
                            Vector2 halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                            float Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                            // The int overload of Random.Range gives 1 to 4, so the loop stops at
                            // 0.90, 0.85, 0.80 or 0.75 of the x distance.
                            float randomValue = UnityEngine.Random.Range(1, 5);
                            float xProportion = 0f;
                            halfPoint.y += 1f;
                            halfPoint.x -= 0.01f * randomValue;

                            // A purely vertical jump would make the proportion divide by zero, so
                            // the end is nudged 0.2 right and the midpoint is recomputed, which
                            // drops the raise and shift of halfPoint.
                            if (Xscalar == 0f)
                            {
                                endPoint.x += 0.2f;
                                halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                                Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                            }
                            while (xProportion < 0.95f
                                - randomValue * 0.05f
                                && Xscalar != 0f)
                            {
                                // Progress is the x covered so far over the total x. Example:
                                // start x 0, end x 4 and current x 1 give 0.25.
                                xProportion = Mathf.Abs(startPoint.x - refInforms.getCurPosition.x) / Xscalar;
                                Vector2 movement = Vector2.Lerp(startPoint, endPoint, xProportion);
                                Vector2 movement2 = Vector2.Lerp(startPoint, halfPoint, xProportion);
                                Vector2 movement3 = Vector2.Lerp(endPoint, halfPoint, xProportion);
                                Vector2 dirToTarget = endPoint - (Vector2)refInforms.getCurPosition;
                                dirToTarget = dirToTarget.normalized;

                                // The unit direction's x is scaled by 2.5 here and by 1.5 below,
                                // so horizontal speed toward the end is at most 3.75.
                                dirToTarget.x *= 2.5f;

                                // movement3.y minus movement2.y works out to (end.y - start.y)
                                // times (1 - xProportion), so halfPoint cancels out. Example: a
                                // rise of 2 at proportion 0.5 adds 3 to dirToTarget.y, and the sum
                                // is capped at 5.
                                float seconedVelocityY = Mathf.Min(
                                    5f,
                                    dirToTarget.y + 2f
                                    * (movement3.y - movement2.y) * 1.5f);
                                Debug.DrawRay(refInforms.getCurPosition, Vector2.up * 0.03f, Color.yellow, 10f);
                                float readIntervalX = dirToTarget.x * 1.5f;
                                refInforms.getMobRigid.velocity = new Vector2(readIntervalX, seconedVelocityY);
                                // Both values measure x from the start point, one for the body and
                                // one for the Lerp point at the current proportion, and the wait
                                // condition compares them.
                                compareLeftValue = Mathf.Abs(refInforms.getCurPosition.x - startPoint.x);
                                compareRightValue = Mathf.Abs(movement.x - startPoint.x);

                                yield return waitUntilCompareFuncComplete;
                            }

                            refInforms.getMobRigid.velocity = new Vector2(0f, refInforms.getMobRigid.velocity.y);
                            refInforms.setMobLayer = getLayerNumberInforms.landable;

                            // The loop then waits on the isLoopStartInitialAnim condition before
                            // knockback is restored and v_tokenJump is cleared.
                            yield return waitUntilSignalJump;
                            refInforms.getMobStat.isInfluencedByKnockBack = true;
                            refInforms.v_tokenJump = false;
                        }
                        break;
                    case MobMoveStateGroup.Fall:
                        // All motion is zeroed and the layer is set to landDisable;
                        // platformDescend restores landable once landpoint is above the leg
                        // position, and then the jump-animation condition is awaited.
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        refInforms.getMobObject.layer = getLayerNumberInforms.landDisable;
                        yield return waitUntilplatformDescend;
                        yield return waitUntilSignalJump;
                        refInforms.v_tokenJump = false;
                        break;
                    case MobMoveStateGroup.Track:
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * curMobDirVec.x, resultVec.y);
                        break;
                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;
                    case MobMoveStateGroup.Random:
                        int optionChoice;
                        // Random acts only with pathSearchOnFoot tracking; in other modes nothing
                        // in this branch leaves Random.
                        if (refInforms.getTrackEnum == MonsterTrackGroup.pathSearchOnFoot)
                        {
                            // Any entry of the list may be chosen, entry 0 included.
                            optionChoice = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                            // The chosen path block's point becomes v_locatedPoint, the timer is
                            // cleared and the state goes back to General.
                            Vector2 changedValue = refInforms.connectedPathFindScript.allPathBlockList[optionChoice].pathPoint;
                            refInforms.v_locatedPoint = changedValue;
                            delayCoolTime = 0;
                            refInforms.p_moveState = MobMoveStateGroup.General;
                        }

                        break;
                }

                yield return null;
            }
        }
    }

    /// <summary>
    /// Yields one frame, then idles without end and never touches velocity.
    /// </summary>
    public IEnumerator AccelerationMovement()
    {
        yield return null;
        while (true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Serves as the Fall wait condition. It returns true and sets the layer to landable once
    /// landpoint's y is above the leg position's y; otherwise it returns false and leaves the layer
    /// as it is.
    /// </summary>
    public bool platformDescend()
    {
        if (landpoint.y > refInforms.getPositionCalibrateToLeg.y)
        {
            refInforms.getMobObject.layer = getLayerNumberInforms.landable;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equal values count as reached.
    /// </summary>
    public bool CompareValueLeftAndRight(float _left, float _right)
    {
        if (_left >= _right)
        {
            return true;
        }
        else return false;
    }

    /// <summary>
    /// Nulls the delegates and wait objects held by this class and its base.
    /// </summary>
    void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        waitUntilSignalJump = null;
        waitUntilSignalTurn = null;
        waitUntilplatformDescend = null;
        waitUntilCompareFuncComplete = null;
        waitDelayWhenTurn = null;
        isLoopStartInitialAnim = null;
        offTurnAnim = null;
    }
}
