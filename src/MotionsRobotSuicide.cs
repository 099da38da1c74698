/*
 * Moves a robot with a frame-by-frame coroutine that idles in the air, plays a turn on a view
 * change, and otherwise acts on p_moveState. Its Jump branch steers along a curve toward a point
 * just past landpoint by setting velocity each step. The jump ends early when the bound wait
 * condition sees horizontal speed stopped or reversed against normalDir, and it signals this
 * through the shared isJumpExit flag. Turn and idle waits check named animation clips through
 * delegates the owner assigns. A 7-second untracked timer sends General to Random, which picks a
 * path point.
 */
using System;
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsRobotSuicide : MobMoveCollect, IMobMoveCollect
{
    private float compareRightValue;
    private float compareLeftValue;
    private float delayRandomMoveTime;
    private bool isJumpExit;
    private Vector2 normalDir;

    private Vector2 resultVec
        => new Vector2((getIntegMulitiple) * blockVelocityXOnState,
        refInforms.getMobRigid.velocity.y);

    /// <summary>
    /// A cleared first state flag cuts walking to 30 percent.
    /// </summary>
    private float blockVelocityXOnState
    {
        get
        {
            if (refInforms.getStateCodeArray[0])
            {
                return 1f;
            }
            else return 0.3f;
        }
    }

    /// <summary>
    /// These start null and are called without checks, so the owner must assign all four before the
    /// first turn.
    /// </summary>
    public UnionDelegateBool<string> funcIsLoopOverTurn;
    public UnionDelegateBool<string> funcIsLoopClip;
    public UnionDelegateVoid funcPlayTurnAnim;
    public UnionDelegateVoid funcStopTurnAnim;

    CustomWaitUntil waitUntilCompareFuncComplete = new CustomWaitUntil();
    CustomWaitUntil waitUntilplatformDescend = new CustomWaitUntil();
    CustomWaitUntil waitUntlLoopOverTurn = new CustomWaitUntil();
    CustomWaitUntil waitUntlLoopIdle = new CustomWaitUntil();
    CustomWaitForSeconds zeroPointOne = new CustomWaitForSeconds();

    public MotionsRobotSuicide(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitUntil.AssighCondition(waitUntilCompareFuncComplete, () =>
        {
            // Horizontal speed stopped or reversed against the set jump direction means the robot
            // is blocked on x, so the jump loop is ended.
            if (refInforms.getMobRigid.velocity.x * normalDir.x <= 0f)
            {
                // The jump loop reads this flag in its condition, and it is cleared after landing,
                // so one blocked check ends only the current jump.
                isJumpExit = true;
                return true;
            }
            return CompareValueLeftAndRight(compareLeftValue, compareRightValue);
        });

        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () =>
        {
            return platformDescend();
        });

        // Clip names go to the assigned delegates as strings, and the lambdas read the delegate
        // fields at each check.
        CustomWaitUntil.AssighCondition(waitUntlLoopOverTurn,
            () => funcIsLoopOverTurn("SuicideRobotTurnClip"));

        CustomWaitUntil.AssighCondition(waitUntlLoopIdle,
            () => funcIsLoopClip("SuicideRobotIdleClip"));

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        // Reset so the first jump starts with the exit flag off.
        isJumpExit = false;
        delayRandomMoveTime = 0;
        // The delay is bound when the coroutine starts, not in the constructor.
        CustomWaitForSeconds.AssighDelayTime(zeroPointOne, 0.1f);
        while (true)
        {
            if (refInforms.v_curStand == false)
            {
                refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y); ;
                yield return null;
            }
            else if (refInforms.p_dirView != (int)refInforms.v_curViewX &&
                (int)refInforms.v_curViewX != 0)
            {
                // No velocity is zeroed here; the loop waits on the turn-clip condition, stops the
                // turn, then waits on the idle-clip condition.
                funcPlayTurnAnim();
                yield return waitUntlLoopOverTurn;
                funcStopTurnAnim();
                yield return waitUntlLoopIdle;
                yield return null;
            }
            else
            {
                // The timer stops adding at 7 and is reset only when General switches to Random;
                // tracking does not clear it.
                if (refInforms.p_enableTrack == false && delayRandomMoveTime < 7f)
                {
                    delayRandomMoveTime += Time.deltaTime;
                }

                Vector2 dir;
                float valueMin;
                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        valueMin = 0.3f;
                        // Walks only past 0.3 on x and when facing the target's side; otherwise x
                        // speed is set to 0.
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > valueMin
                            && refInforms.getSignForRotationY == Mathf.Sign(dir.x))
                        {
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dir.x, resultVec.y);
                        }
                        else
                        {
                            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        }
                        if (refInforms.p_enableTrack == false && delayRandomMoveTime >= 7f)
                        {
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                            delayRandomMoveTime = 0;
                        }
                        break;
                    case MobMoveStateGroup.Jump:
                        // All velocity, y included, is zeroed at the start of every Jump pass.
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        if (Vector2.Distance(landpoint, refInforms.getCurPosition) > 3f)
                        {
                            refInforms.v_tokenJump = false;
                            yield return null;
                            break;
                        }
                        {
                            refInforms.setMobLayer = getLayerNumberInforms.nonColAllForGrnd;

                            Vector2 startPoint = refInforms.getCurPosition;
                            // The end sits 0.2 past landpoint in the p_dirView direction and 0.3
                            // above it, 0.2 here plus 0.1 added after halfPoint is taken;
                            // Mathf.Sign of 0 is 1, so a zero view pushes right.
                            Vector2 endPoint = (landpoint + Vector2.right * 0.2f * Mathf.Sign(refInforms.p_dirView)
                                + Vector2.up * 0.2f);
                            Vector2 halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                            endPoint.y += 0.1f;
                            float Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                            float randomValue = UnityEngine.Random.Range(1, 5);
                            float xProportion = 0f;
                            // The control point rises by 1 minus 0.01 to 0.04, depending on
                            // randomValue.
                            halfPoint.y += 1f;
                            halfPoint.y += 0.01f * -randomValue;

                            // A zero x distance is nudged 0.2 right so the proportion can divide,
                            // and the midpoint is recomputed without its raise.
                            if (Xscalar == 0f)
                            {
                                endPoint.x += 0.2f;
                                halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                                Xscalar = Mathf.Abs(endPoint.x - startPoint.x);
                            }

                            // Ends at 0.90 down to 0.75 of the x distance for randomValue 1 to 4,
                            // or as soon as the wait condition has set isJumpExit.
                            while (xProportion < (0.95f
                                - randomValue * 0.05f)
                                && Xscalar != 0f && isJumpExit == false)
                            {
                                // Example: start x 2, end x 6 and current x 3 give a proportion of
                                // 0.25.
                                xProportion = Mathf.Abs(startPoint.x - refInforms.getCurPosition.x) / Xscalar;
                                Vector2 movement = Vector2.Lerp(startPoint, endPoint, xProportion);
                                Vector2 movement2 = Vector2.Lerp(startPoint, halfPoint, xProportion);
                                Vector2 movement3 = Vector2.Lerp(endPoint, halfPoint, xProportion);
                                Vector2 dirToTarget = endPoint - (Vector2)refInforms.getCurPosition;
                                dirToTarget = dirToTarget.normalized;

                                dirToTarget.x *= 2.5f;
                                // The y gap works out to (end.y - start.y) times (1 -
                                // xProportion), so a rise of 1 at proportion 0 adds 3, and the
                                // result never exceeds 5.
                                float seconedVelocityY = Mathf.Min(
                                    5f,
                                    dirToTarget.y + 2f
                                    * (movement3.y - movement2.y) * 1.5f);
                                Debug.DrawRay(refInforms.getCurPosition, Vector2.up * 0.03f, Color.yellow, 10f);
                                normalDir = new Vector2(dirToTarget.x * 1.5f, seconedVelocityY);
                                // A near-zero x is raised to 0.5 with its sign kept, so the
                                // blocked check, which multiplies velocity.x by normalDir.x, does
                                // not see zero just because the aim is vertical; an exact 0
                                // becomes +0.5.
                                if (Mathf.Abs(normalDir.x) < 0.05f)
                                {
                                    normalDir.x = 0.5f * Mathf.Sign(normalDir.x);
                                }
                                refInforms.getMobRigid.velocity = normalDir;

                                // The x covered from the start and the x of the Lerp point at the
                                // current proportion are handed to the wait condition through
                                // these fields.
                                compareLeftValue = Mathf.Abs(refInforms.getCurPosition.x - startPoint.x);
                                compareRightValue = Mathf.Abs(movement.x - startPoint.x);

                                yield return waitUntilCompareFuncComplete;
                            }

                            // After the loop, x speed is dropped, the landable layer is restored,
                            // and 0.1 seconds pass before the exit flag and v_tokenJump are
                            // cleared.
                            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                            refInforms.setMobLayer = getLayerNumberInforms.landable;

                            yield return zeroPointOne;
                            isJumpExit = false;
                            refInforms.v_tokenJump = false;
                        }
                        break;
                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;
                    case MobMoveStateGroup.Track:
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * curMobDirVec.x, resultVec.y);
                        break;
                    case MobMoveStateGroup.Fall:
                        // Velocity is left untouched while waiting; each check sets landDisable
                        // while landpoint is below the leg height and holds once it is not.
                        yield return waitUntilplatformDescend;
                        refInforms.getMobObject.layer = getLayerNumberInforms.landable;
                        yield return zeroPointOne;
                        refInforms.v_tokenJump = false;
                        break;
                    case MobMoveStateGroup.Random:
                        int optionChoice;
                        // Any entry of the list may be chosen, entry 0 included.
                        optionChoice = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                        // No track-mode check guards this branch, so connectedPathFindScript must
                        // be set whenever Random is reached.
                        Vector2 changedValue = refInforms.connectedPathFindScript.allPathBlockList[optionChoice].pathPoint;
                        refInforms.v_locatedPoint = changedValue;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                        break;
                }

                yield return null;
            }
        }
    }
    public IEnumerator AccelerationMovement()
    {
        yield break;
    }
    public bool CompareValueLeftAndRight(float _left, float _right)
    {
        if (_left >= _right)
        {
            return true;
        }
        else return false;
    }
    /// <summary>
    /// While landpoint is below the leg position, it keeps the body on landDisable and returns
    /// false; at or above, it returns true and leaves the layer to the caller.
    /// </summary>
    public bool platformDescend()
    {
        if (landpoint.y < refInforms.getPositionCalibrateToLeg.y)
        {
            refInforms.getMobObject.layer = getLayerNumberInforms.landDisable;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Nulls the delegates and wait objects held by this class and its base when the owner is
    /// destroyed.
    /// </summary>
    void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        funcIsLoopOverTurn = null;
        funcIsLoopClip = null;
        funcPlayTurnAnim = null;
        funcStopTurnAnim = null;
        waitUntilCompareFuncComplete = null;
        waitUntilplatformDescend = null;
        waitUntlLoopOverTurn = null;
        waitUntlLoopIdle = null;
        zeroPointOne = null;
    }
}
