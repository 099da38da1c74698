/*
 * Moves a walking mob through a per-frame state machine keyed on refInforms.p_moveState. The mob
 * can walk toward its target, jump along an arc to landpoint, drop down from a platform, follow
 * curMobDirVec, stop, or pick a random path block. Its waits are CustomWaitUntil objects bound in
 * the constructor to lambdas that call the delegate fields. Animation code can therefore replace
 * isLoopingInitialAnim, isLoopingLandAnim and offTurnAnim at any time. A turn halts horizontal
 * motion until the turn animation reports it is done, then for 0.1 s more. RunDuringDestroy nulls
 * the waits and delegates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionsRobotAssault : MobMoveCollect, IMobMoveCollect
{
    float delayCoolTime = 0;
    float minApproachDistance = 3;
    /// <summary>
    /// 0.5 while state flag 0 is false, halving the walk speed.
    /// </summary>
    float getForOverlapSpeedDebuff { get { if (!refInforms.getStateCodeArray[0]) { return 0.5f; } return 1; } }
    Vector2 forTargetVec = Vector2.zero;
    /// <summary>
    /// x is the unsigned walk speed and y copies the current vertical velocity, so callers keep
    /// gravity by multiplying only x by a direction.
    /// </summary>
    Vector2 resultVec { get { return new Vector2(getIntegMulitiple * getForOverlapSpeedDebuff, refInforms.getMobRigid.velocity.y); } }
    /// <summary>
    /// This value and the next one are written on each arc step and read by
    /// waitUntilCompareFuncComplete.
    /// </summary>
    float compareRightValue;
    float compareLeftValue;

    CustomWaitUntil waitUntilSignalJump = new();
    CustomWaitUntil waitUntilSignalTurn = new();
    CustomWaitUntil waitUntilplatformDescend = new();
    CustomWaitUntil waitUntilCompareFuncComplete = new();

    CustomWaitForSeconds waitDelayWhenTurn = new();

    /// <summary>
    /// Defaults: the landing wait passes at once, the landing animation never blocks movement, and
    /// the turn wait passes at once, until these are replaced.
    /// </summary>
    public UnionFactorRead.UnionDelegateBool isLoopingInitialAnim = () => { return true; };
    public UnionFactorRead.UnionDelegateBool isLoopingLandAnim = () => { return false; };
    public UnionFactorRead.UnionDelegateBool offTurnAnim = () => { return true; };

    public MotionsRobotAssault(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Fills the jump callback only when nothing has set it, so an earlier value is kept.
        if (jumpAnimRunFunc == null)
            jumpAnimRunFunc = () => { Debug.Log("JumpAnimStart"); };

        // The lambdas read the fields on each check, so a delegate assigned later still takes
        // effect.
        CustomWaitUntil.AssighCondition(waitUntilSignalJump, () => isLoopingInitialAnim());
        CustomWaitUntil.AssighCondition(waitUntilSignalTurn, () => offTurnAnim());
        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () => platformDescend());
        CustomWaitUntil.AssighCondition(waitUntilCompareFuncComplete, () => CompareValueLeftAndRight(compareLeftValue, compareRightValue));

        CustomWaitForSeconds.AssighDelayTime(waitDelayWhenTurn, 0.1f);

        refInforms.funcsRunOnDestroy += RunDuringDestroy;

    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        delayCoolTime = 0;

        while (true)
        {
            // In the air, or while the landing animation loops, the velocity is left as physics
            // sets it and no state runs.
            if (!refInforms.v_curStand || isLoopingLandAnim())
            {
                refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                yield return null;
                continue;
            }

            int v_curViewToInt = (int)refInforms.v_curViewX;

            // A change to a non-zero facing stops horizontal motion and waits for the turn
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

                    forTargetVec = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                    // Example: while tracking with the target 5 units to the right, the mob walks
                    // right. Within 3 units it stops pushing and keeps whatever velocity it
                    // already has.
                    float approachDistance = refInforms.p_enableTrack ? minApproachDistance : 0.5f;
                    if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > approachDistance)
                    {
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(forTargetVec.x), resultVec.y);
                    }
                    else
                    {
                        refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                    }


                    // More than 2 s in General without tracking switches to Random; delayCoolTime
                    // is reset only there.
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

                    // A landpoint farther than 3 units cancels the jump by clearing the token,
                    // with no arc.
                    if (Vector2.Distance(landpoint, refInforms.getCurPosition) > 3)
                    {
                        refInforms.v_tokenJump = false;
                        yield return null;
                    }
                    else
                    {
                        jumpAnimRunFunc();
                        refInforms.setMobLayer = UnionFactorRead.getLayerNumberInforms.nonColAllForGrnd;

                        // 포물선 처리 시작
                        Vector2 startPoint = refInforms.getCurPosition;
                        Vector2 endPoint = landpoint + Vector2.up * 0.2f;
                        Vector2 halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);

                        float Xscalar = Mathf.Abs(endPoint.x - startPoint.x);

                        // The int overload returns 1 to 4, stored as a float.
                        float randomValue = UnityEngine.Random.Range(1, 5);

                        float xProportion = 0;

                        halfPoint.y += 1;

                        // The peak is raised 1 unit and shifted 0.01–0.04 left.
                        halfPoint.x -= 0.01f * randomValue;//멈추는 경우가 나타나서 계산식 조정

                        // With no horizontal gap the end point is nudged 0.2 right so the progress
                        // division works; the recomputed midpoint loses the raise and shift.
                        if (Xscalar == 0)//출발지에서 목적지가 x축으로 0이면 Xscalar는 0
                        {
                            endPoint.x += 0.2f;
                            halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                            Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                        }

                        // The arc ends at 90% of the horizontal distance when randomValue is 1,
                        // down to 75% when it is 4; Xscalar != 0 guards the division.
                        while (xProportion < 0.95 - randomValue * 0.05f && Xscalar != 0)
                        {

                            // Horizontal progress from take-off as a fraction of the gap.
                            xProportion = Mathf.Abs(startPoint.x - refInforms.getCurPosition.x) / Xscalar;


                            Vector2 forpos = Vector2.Lerp(startPoint, endPoint, xProportion);
                            Vector2 forpos1 = Vector2.Lerp(startPoint, halfPoint, xProportion);
                            Vector2 forpos2 = Vector2.Lerp(endPoint, halfPoint, xProportion);

                            Vector2 resultMove = endPoint - refInforms.getCurPosition; resultMove = resultMove.normalized;
                            resultMove.x *= 2.5f;

                            // forpos2.y - forpos1.y equals (1 - p)(end.y - start.y), so the climb
                            // term is largest at take-off and fades to zero. Example: from (0,0)
                            // to an end of (3,2.2), at p = 0 it is 0.59 + 6.6, capped to 5.
                            float finalY = Mathf.Min(5, resultMove.y + (2 * ((forpos2).y - (forpos1).y)) * 1.5f);
                            Debug.DrawRay(refInforms.getCurPosition, Vector2.up * 0.03f, Color.yellow, 10);

                            // Normalized x is scaled by 3.75 in total; 0.806 gives about 3.02 in
                            // that example.
                            float finalX = resultMove.x * 1.5f;

                            refInforms.getMobRigid.velocity = new Vector2(finalX, finalY);

                            compareLeftValue = Mathf.Abs(refInforms.getCurPosition.x - startPoint.x);
                            compareRightValue = Mathf.Abs((forpos).x - startPoint.x);

                            // Resumes when the horizontal distance covered is at least that of the
                            // point lerped at the same fraction, equal included.
                            yield return waitUntilCompareFuncComplete;
                        }


                        // Stops horizontal motion and restores the landable layer set aside at
                        // take-off before waiting for the animation signal.
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        refInforms.setMobLayer = UnionFactorRead.getLayerNumberInforms.landable;


                        yield return waitUntilSignalJump;
                        refInforms.v_tokenJump = false;

                    }

                    break;

                // Stops all motion and switches to the landDisable layer until platformDescend
                // sees the legs below landpoint, then waits for the animation signal.
                case MobMoveStateGroup.Fall:
                    refInforms.getMobRigid.velocity = Vector2.zero;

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
                        // Any entry of the list may be chosen, entry 0 included.
                        int randomAcount = UnityEngine.Random.Range(0, allBlockCount);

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

    /// <summary>
    /// Idles forever, yielding every frame.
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
    /// Checked by waitUntilplatformDescend; once landpoint is above the leg position it restores
    /// the landable layer and returns true.
    /// </summary>
    public bool platformDescend()
    {

        if (landpoint.y > refInforms.getPositionCalibrateToLeg.y)
        {
            refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landable;
            return true;
        }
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

        isLoopingInitialAnim = null;
        isLoopingLandAnim = null;
        offTurnAnim = null;
    }
}
