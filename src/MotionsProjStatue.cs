/*
 * Drives the horizontal movement of mob bodies through coroutines that set a Rigidbody2D velocity
 * each frame while keeping its current vertical velocity. MobMoveCollect holds the shared
 * reference bundle and derives a speed factor from it. Each subclass supplies
 * UniformVelocityMovement and AccelerationMovement for IMobMoveCollect. The two scrap variants
 * wait on callbacks such as funcIsLoopingIdle before looping, and they switch between the General
 * and Random move states. In the Random state they choose a new v_locatedPoint near the mob. Every
 * class registers a handler on funcsRunOnDestroy that nulls its delegates.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using static UnionFactorRead;

/// <summary>
/// Shared base for the movement classes. The constructor dereferences its argument at once to
/// subscribe to the destroy callback, so it needs a non-null bundle.
/// </summary>
public class MobMoveCollect
{
    public int MoveNumber;

    public UnionFactorRead.UnionDelegateVoid jumpAnimRunFunc, turnAnimRunFunc, funcFixedUpdate;

    public Vector2 targetPosition, landpoint, curMobDirVec;

    public MobAllRefObjectsCollect refInforms;

    public float speedMultiple = 1;
    /// <summary>
    /// Only availableMotionLock changes this field, and it sets it to 1 or 0.
    /// </summary>
    protected float blockSpeed = 1;

    public bool moveAvailable = true;

    protected float colliderWirthHalf => refInforms.getColliderWirth;

    /// <summary>
    /// Product of the three factors. For example, speedMultiple 1.5, blockSpeed 1 and getSpeed 2
    /// give 3. A motion lock makes the product 0.
    /// </summary>
    protected float getIntegMulitiple => speedMultiple * blockSpeed * refInforms.getSpeed;

    /// <summary>
    /// Write-only switch. Setting it to true zeroes blockSpeed, so every velocity built from
    /// getIntegMulitiple gets an x of 0 while y is kept. Setting it to false restores 1.
    /// </summary>
    public bool availableMotionLock
    {
        set
        {
            if (value) blockSpeed = 0;
            else blockSpeed = 1;
        }
    }

    /// <summary>
    /// Starts as an empty lambda, so invoking it does nothing until the destroy handler sets it to
    /// null.
    /// </summary>
    public UnionDelegateVoid mobMoveClearFunc = () => { };

    /// <summary>
    /// Registered on funcsRunOnDestroy by the constructor. Once it has run, invoking any of these
    /// delegates throws a NullReferenceException.
    /// </summary>
    private void RunWhenObjIsDestroyed()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        funcFixedUpdate = null;
    }

    public MobMoveCollect(MobAllRefObjectsCollect _ref)
    {
        refInforms = _ref;
        _ref.funcsRunOnDestroy += RunWhenObjIsDestroyed;
    }

}

//_____________________________________________________________________________________________________________________

public class MotionsNull : MobMoveCollect, IMobMoveCollect
{
    /// <summary>
    /// Created once and reused by every AccelerationMovement run.
    /// </summary>
    WaitForSeconds zeroPone = new WaitForSeconds(0.1f);

    float dir;

    public MotionsNull(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Adds a second destroy handler alongside the one the base constructor registered.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Waits one frame and then ends without moving anything.
    /// </summary>
    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
    }

    /// <summary>
    /// Waits 0.1 seconds. After RunDuringDestroy has nulled zeroPone, this yields null instead,
    /// which waits a single frame.
    /// </summary>
    public IEnumerator AccelerationMovement()
    {
        yield return zeroPone;
    }

    private void RunDuringDestroy()
    {
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        zeroPone = null;
    }
}
//_____________________________________________________________________________________________________________________
public class MotionsScrapLight : MobMoveCollect, IMobMoveCollect
{
    CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    CustomWaitUntil waitLoopIdle = new CustomWaitUntil();

    /// <summary>
    /// resultVec calls this every time it is read, so it must be assigned before the movement loop
    /// runs.
    /// </summary>
    public UnionDelegateFloat speedAccerlate;

    public UnionDelegateBool funcIsLoopingIdle;

    /// <summary>
    /// When the first state code is false, every read draws a new random factor in [0.5, 1], so the
    /// speed varies from frame to frame. Otherwise the factor is 1.
    /// </summary>
    private float blockVelocity
    {
        get
        {
            if(!refInforms.getStateCodeArray[0]) return Random.Range(0.5f, 1);

            else return 1f;
        }
    }

    /// <summary>
    /// The x component is a speed magnitude. For example, getIntegMulitiple 3 × speedAccerlate 1 ×
    /// blockVelocity 0.8 gives 2.4. The y component copies the current vertical velocity.
    /// </summary>
    private Vector2 resultVec => new Vector2(getIntegMulitiple * speedAccerlate() * blockVelocity, refInforms.getMobRigid.velocity.y);

    public MotionsScrapLight(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        // The lambda reads funcIsLoopingIdle only when the wait is polled, so the field may be
        // assigned after this line but must be non-null by then.
        CustomWaitUntil.AssighCondition(waitLoopIdle, () => { return funcIsLoopingIdle(); });
        yield return waitLoopIdle;

        float randomDirDelayTime = 0;

        while (true)
        {
            int targetDir0 = (int)refInforms.v_curViewX;

            // A view x of 0 leaves the facing unchanged. SetDirView receives the old p_dirView
            // before the field is overwritten.
            if (refInforms.p_dirView != targetDir0 && targetDir0 != 0)
            {
                UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);
                refInforms.p_dirView = targetDir0;
            }

            switch (refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:

                    Vector2 resultDirVec = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                    var movingVectorDistance = 0.5f;

                    // Only the x distance decides whether the mob moves; the normalized vector
                    // supplies just the sign. For example, target x 5 and position x 2 give a
                    // distance of 3, which is over 0.5, so velocity x becomes +resultVec.x.
                    if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > movingVectorDistance)
                    {
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(resultDirVec.x), resultVec.y);
                    }
                    else if (!refInforms.p_enableTrack)
                    {
                        // The mob is within 0.5 units and not tracking, so it halts horizontally
                        // and accumulates idle time. When it is close while tracking, the previous
                        // velocity is left untouched.
                        refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                        randomDirDelayTime += Time.deltaTime;
                    }

                    // After more than 3 seconds of accumulated idle time, and only when a
                    // path-find object is connected, one Random step runs and the timer resets.
                    if (refInforms.connectedPathFindScript != null && randomDirDelayTime > 3)
                    {
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                        randomDirDelayTime = 0f;
                    }

                    break;

                case MobMoveStateGroup.Random:
                    var randomTargetPosition = refInforms.v_locatedPoint;

                    // The integer overload of Random.Range excludes its upper bound, so the offset
                    // is -2, -1, 0 or 1.
                    randomTargetPosition.x += Random.Range(-2, 2);

                    Vector2 relioDistance = randomTargetPosition - (Vector2)refInforms.connectedPathFindScript.transform.position;

                    // The shifted x is kept only if the point lies within half the path-find
                    // object's local scale of its position on both axes. Otherwise v_locatedPoint
                    // keeps its old x.
                    if (Mathf.Abs(relioDistance.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5f &&
                    Mathf.Abs(relioDistance.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5f)
                    {
                        refInforms.v_locatedPoint.x = randomTargetPosition.x;
                    }
                    // Random lasts a single frame; the state returns to General in every case.
                    refInforms.p_moveState = MobMoveStateGroup.General;

                    break;
            }

            yield return null;
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield return zeroPone;
    }

    private void RunDuringDestroy()
    {
        zeroPone = null; speedAccerlate = null; jumpAnimRunFunc = null; turnAnimRunFunc = null; mobMoveClearFunc = null; funcIsLoopingIdle = null;
    }
}
//_____________________________________________________________________________________________________________________
public class MotionsScrapPlain : MobMoveCollect, IMobMoveCollect
{
    CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    CustomWaitUntil waitTurnOver = new CustomWaitUntil();
    CustomWaitUntil waitLoopIdle = new CustomWaitUntil();

    /// <summary>
    /// Returns 1 when the mob's y rotation is exactly 180 degrees and -1 otherwise. The value is
    /// compared with the sign of the direction to the target.
    /// </summary>
    float getCurViewDir => refInforms.getMobObject.transform.eulerAngles.y == 180 ? 1 : -1;

    float limitVelocityXForState
    {
        get
        {
            // Halves the horizontal speed while the first state code is false.
            if(!refInforms.getStateCodeArray[0]) return 0.5f;

            else return 1f;
        }
    }

    /// <summary>
    /// Seconds spent in General while not tracking. A value over 1 triggers Random, which resets it
    /// to 0.
    /// </summary>
    float delayTimeRandomMove;

    public UnionDelegateBool
    funcIsLoopOverTurn,
    funcIsLoopingIdle;

    private Vector2 resultVec => new Vector2(getIntegMulitiple * limitVelocityXForState, refInforms.getMobRigid.velocity.y);

    public MotionsScrapPlain(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        // The conditions are lambdas, so funcIsLoopOverTurn and funcIsLoopingIdle may be assigned
        // after construction but must be set before the waits are polled.
        CustomWaitUntil.AssighCondition(waitTurnOver, () => { return funcIsLoopOverTurn(); });
        CustomWaitUntil.AssighCondition(waitLoopIdle, () => { return funcIsLoopingIdle(); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        yield return waitLoopIdle;

        while (true)
        {
            // A mob that is not standing gets no horizontal velocity.
            if (!refInforms.v_curStand)
            {
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else
            {
                int targetDir0 = (int)refInforms.v_curViewX;

                if (refInforms.p_dirView != targetDir0 && targetDir0 != 0)
                {
                    // On a view change, the mob stops, plays the turn animation, and waits for the
                    // turn to finish and then for the idle loop before it steers again.
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    refInforms.funcPlayTurnAnim();

                    yield return waitTurnOver;
                    yield return waitLoopIdle;
                }
                else if (refInforms.p_enableTrack && !CheckingIsGroundedFront())
                {
                    // While tracking, it stops wherever CheckingIsGroundedFront finds no ground
                    // ahead.
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    yield return null;
                }
                else
                {
                    switch (refInforms.p_moveState)
                    {
                        case MobMoveStateGroup.General:

                            Vector2 resultDirVec = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                            var movingVectorDistance = 0.5f;

                            // The mob moves only when it is more than 0.5 units away in x and
                            // already faces the target. For example, facing -1 with the target to
                            // the right leaves the velocity unchanged.
                            if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > movingVectorDistance&&
                                Mathf.Sign(resultDirVec.x) == getCurViewDir)
                            {
                                refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(resultDirVec.x), resultVec.y);
                            }

                            else refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);

                            // The timer grows regardless of the distance to the target.
                            if (!refInforms.p_enableTrack &&
                            refInforms.connectedPathFindScript != null)
                            {
                                delayTimeRandomMove += Time.deltaTime;
                            }

                            if (refInforms.connectedPathFindScript != null &&
                            !refInforms.p_enableTrack &&
                            delayTimeRandomMove > 1)
                            {
                                refInforms.p_moveState = MobMoveStateGroup.Random;
                            }
                            break;

                        case MobMoveStateGroup.Stop:
                            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                            break;

                        case MobMoveStateGroup.Random:
                            if (refInforms.connectedPathFindScript != null)
                            {
                                delayTimeRandomMove = 0;

                                GraphPathFindObjectController graphScript = refInforms.connectedPathFindScript;
                                PathBlock curNode = graphScript.SearchClosedPathNodeOnFoot(graphScript.dicPathNodeUsedToVector, refInforms.getCurPosition, 6, 8);
                                // If no nearby node is found, the state returns to General without
                                // a new point.
                                if (curNode == null) { refInforms.p_moveState = MobMoveStateGroup.General; break; }

                                // An index of 0 or 1 picks one of the two neighbours in
                                // rightAngleEdge, and every step follows the same index.
                                var direct0 = Random.Range(0, 2);
                                PathBlock randomMoveNode = curNode.rightAngleEdge[direct0], curRtNode = randomMoveNode;
                                // Adds 1 or 2 further steps, so the chosen node is 2 or 3 nodes
                                // from curNode. A null anywhere along the chain stops the walk
                                // with null, and no point is chosen.
                                var resultCount0 = Random.Range(1, 3);
                                while (resultCount0 > 0 && curRtNode != null)
                                {
                                    curRtNode = curRtNode.rightAngleEdge[direct0];
                                    resultCount0--;
                                }
                                randomMoveNode = curRtNode;

                                if (randomMoveNode == null) { refInforms.p_moveState = MobMoveStateGroup.General; break; }
                                refInforms.v_locatedPoint = randomMoveNode.pathPoint; refInforms.p_moveState = MobMoveStateGroup.General;
                            }
                            break;
                    }

                    yield return null;
                }
            }
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield break;
    }

    /// <summary>
    /// Starts 1.2 collider widths ahead in the p_dirView direction; for example, width 0.5 and dir
    /// -1 give 0.6 to the left. It casts down colliderHeight + 0.3 against the ground layer, and a
    /// hit converts to true.
    /// </summary>
    private bool CheckingIsGroundedFront()
    {
        Vector2 frontVector = refInforms.getCurPosition + Vector2.right * refInforms.p_dirView * refInforms.getColliderWirth * 1.2f;

        bool isGrounded = (bool)Physics2D.Raycast(frontVector, Vector2.down, refInforms.getColliderHeight + 0.3f,
                                                            (int)getLayerMaskInforms.forDefalutGround);

        // Editor-only visualization; the ray stays visible for 0.5 seconds.
        Debug.DrawRay(frontVector, Vector2.down * (refInforms.getColliderHeight + 0.3f), Color.gray, 0.5f);

        return isGrounded;
    }

    private void RunDuringDestroy()
    {
        zeroPone = null; jumpAnimRunFunc = null; turnAnimRunFunc = null; mobMoveClearFunc = null;
        funcIsLoopOverTurn = null; funcIsLoopingIdle = null; waitLoopIdle = null; waitTurnOver = null;
    }
}
//_____________________________________________________________________________________________________________________
