/*
 * Moves a large mob through a per-frame state machine that also waits on animation state exposed
 * through public delegates. Each frame it first checks whether the facing must change; if so it
 * plays a turn animation and waits for it and then for idle. Otherwise it runs the current state.
 * General glides at an angle toward a point beside the target, and Track falls at a fixed speed.
 * Jump tilts toward landpoint, dashes with force until side rays meet ground, then tilts back.
 * TestMove here only stores a target, and its coroutines end after one frame.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsDustGreat : MobMoveCollect, IMobMoveCollect
{
    // 1. 플레이어가 목표가 되고 따라다닌다.
    // 2. 무작위 이동
    // 3. 벽 감지로 인한 이동 방향 결정

    private float timeRandomMove;
    private float deploymentValue
    {
        get
        {
            // Full speed when the first state code is set, otherwise 30%.
            if (refInforms.getStateCodeArray[0])
            {
                return 1.0f;
            }
            return 0.3f;
        }
    }

    // 방향 전환
    public UnionDelegateBool funcIsOverTurndAnim;
    // 돌진 시작
    public UnionDelegateVoid funcPlayDashStartAnim;
    // 방향 전환
    public UnionDelegateVoid funcPlayTurnAnim;
    // 돌진 준비 애니메이션 종료 여부
    public UnionDelegateBool funcIsOverDashStartAnim;
    // 유휴 애니메이션 중인지 여부
    public UnionDelegateBool<string> funcIsLoopingIdle;
    // 벽에 부딪혔을 때 이동할 목표 레이캐스트로 검출한 벽과 목표의 가까운 점 전달
    public UnionDelegateVoid<Vector2> funcSetPointForCol;
    // 부딪혔을 때 돌진 취소
    public UnionDelegateVoid<bool> funcSetStopDash;

    /// <summary>
    /// Gives a point beside the target on the mob's side. The unit vector from target to mob has
    /// its y forced non-negative, so the point is never below the target, and it is scaled by 4.5
    /// when tracking or 0.1 otherwise. Example: a mob 3 right and 4 below gives (0.6,-0.8), made
    /// (0.6,0.8); tracking yields target + (2.7,3.6).
    /// </summary>
    private Vector2 getTagetWorldVector
    {
        get
        {
            Vector2 result = (refInforms.getCurPosition - refInforms.getCurTargetPosition).normalized;
            result.y = Mathf.Abs(result.y);
            if (refInforms.p_enableTrack)
            {
                return refInforms.getCurTargetPosition + result * 4.5f;
            }

            return refInforms.getCurTargetPosition + result * 0.1f;
        }
    }

    #region 커스텀 대기 변수
    // 유휴 상태인지 대기
    private CustomWaitUntil waitLoopIdle = new CustomWaitUntil();
    // 방향 전환이 끝났는지
    private CustomWaitUntil waitLoopOverTurn = new CustomWaitUntil();
    // 돌진 준비가 끝났는지
    private CustomWaitUntil waitLoopDash = new CustomWaitUntil();
    // 대시 공격을 위한 프레임 대기
    private WaitForFixedUpdate waitForFixedUpdate = new WaitForFixedUpdate();
    #endregion

    /// <summary>
    /// The wait objects call the delegates through lambdas evaluated at wait time, so the delegates
    /// only need to be assigned before the coroutine first yields on one of them.
    /// </summary>
    public MotionsDustGreat(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitUntil.AssighCondition(waitLoopIdle, () => funcIsLoopingIdle("GreatDustIdleClip"));
        CustomWaitUntil.AssighCondition(waitLoopOverTurn, () => funcIsOverTurndAnim());
        CustomWaitUntil.AssighCondition(waitLoopDash, () => funcIsOverDashStartAnim());
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    /// <summary>
    /// Skips two frames before deciding anything. A turn takes priority: when the rounded view
    /// direction is nonzero and differs from p_dirView, the pass plays the turn animation and
    /// blocks until it ends and idle resumes, and no movement state runs in that pass.
    /// </summary>
    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        while (true)
        {
            // 턴어라운드 요건
            int currentViewHozi = (int)refInforms.v_curViewX;

            // 방향 전환을 해야하는 시점일 때
            if (refInforms.p_dirView != currentViewHozi && currentViewHozi != 0)
            {
                // 턴어라운드 애니메이션 발동
                funcPlayTurnAnim();

                // 턴어라운드 끝나길 대기
                yield return waitLoopOverTurn;
                // 유휴 돌입하길 대기
                yield return waitLoopIdle;
            }

            // 일반 상태일 때
            else
            {
                switch (refInforms.p_moveState)
                {
                    // 이동 상태
                    case MobMoveStateGroup.General:
                        // 따라가는 방향
                        Vector2 disPlayerValue = getTagetWorldVector - refInforms.getCurPosition;

                        // 플레이어 방향에서 값을 반전해서 다른 방향으로 가기
                        Vector2 maxTrackVecRight = new Vector2(disPlayerValue.y, disPlayerValue.x);

                        // 반전된 값을 덧셈하기
                        if (Mathf.Sign(maxTrackVecRight.y) > 0)
                        {
                            // maxTrackVecRight starts as the swapped (dy,dx). Mathf.Sign counts 0
                            // as positive, so dx ≥ 0 yields (-dy,dx) and dx < 0 yields (dy,-dx): a
                            // perpendicular whose side depends on the horizontal sign.
                            maxTrackVecRight.x *= -1;
                        }
                        else
                        {
                            maxTrackVecRight.y *= -1;
                        }

                        // Adding the unit offset and its unit perpendicular aims 45 degrees off
                        // the line to the target point. Example: offset (2,0) gives perpendicular
                        // (0,2) and a sum of about (0.71,0.71).
                        Vector2 resultVec = (disPlayerValue.normalized + maxTrackVecRight.normalized).normalized;

                        // Each axis is capped by its own remaining distance up to 1, so motion
                        // eases in per axis; in the example above, x keeps 0.71 and y becomes 0.
                        float clapXVlaue = Mathf.Min(1.0f, Mathf.Abs(disPlayerValue.x));
                        float clapYVlaue = Mathf.Min(1.0f, Mathf.Abs(disPlayerValue.y));

                        resultVec.x *= clapXVlaue;
                        resultVec.y *= clapYVlaue;

                        refInforms.getMobRigid.velocity = resultVec * getIntegMulitiple * deploymentValue;

                        if (!refInforms.p_enableTrack)
                            timeRandomMove += Time.deltaTime;

                        // Only untracked time counts; after 3 s of wandering the state flips to
                        // Random to move the waypoint.
                        if (!refInforms.p_enableTrack && timeRandomMove > 3)
                        {
                            timeRandomMove = 0;
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                        break;
                    // 정지 상태
                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        break;
                    // 고정 값으로 추적
                    case MobMoveStateGroup.Track:
                        // Track sets a constant downward velocity of 4 with no horizontal motion.
                        refInforms.getMobRigid.velocity = new Vector2(0, -4f);
                        break;
                    // 돌진 + 회전
                    case MobMoveStateGroup.Jump:
                        // colBool records whether a side ray has met ground and ends the dash
                        // loop.
                        bool colBool = false;
                        // 경직
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        Vector2 curPosition = refInforms.getCurPosition;
                        // disForRotate points from landpoint to the mob. Using its absolute x in
                        // Atan2 keeps the angle within -90 to 90 degrees, and its sign sets the
                        // tilt direction. dirToPlayer is fixed here, with up to 5% jitter on x,
                        // for the whole dash.
                        Vector2 disForRotate = refInforms.getCurPosition - landpoint;

                        Vector2 dirToPlayer = (landpoint - refInforms.getCurPosition).normalized;
                        dirToPlayer.x *= Random.Range(0.95f, 1.05f);

                        float angle = Mathf.Atan2(disForRotate.y, Mathf.Abs(disForRotate.x)) * Mathf.Rad2Deg;

                        float rotateTime = 0f;
                        // 회전

                        float curAngle = 0;
                        // The Lerp factor rotateTime*3 reaches 1 after about a third of a second,
                        // so the tilt to |angle| finishes in that time; the y rotation is kept so
                        // the facing is not lost.
                        while (curAngle < Mathf.Abs(angle))
                        {
                            rotateTime += Time.deltaTime;
                            curAngle = Mathf.Lerp(0f, Mathf.Abs(angle), rotateTime * 3.0f);
                            refInforms.getMobObject.transform.eulerAngles =
                            new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y, curAngle * Mathf.Sign(angle));
                            yield return null;
                        }

                        // 대시 시작 애니메이션 실행
                        funcPlayDashStartAnim();

                        // 대시 시작 애니메이션 끝나길 대기
                        yield return waitLoopDash;

                        // Each frame adds a force of 20 scaled by Time.deltaTime*60 along
                        // dirToPlayer, keeping the push per second about the same at any frame
                        // rate. Two rays start one collider width to either side and run forward
                        // width+1.5 units on the ground layer; the dash ends when either hits.
                        do
                        {
                            yield return null;
                            refInforms.getMobRigid.AddForce(dirToPlayer * 20 * Time.deltaTime * 60, ForceMode2D.Force);

                            Vector2 startPointRight = refInforms.getCurPosition + new Vector2(dirToPlayer.y, -dirToPlayer.x) * refInforms.getColliderWirth;
                            Vector2 startPointLeft = refInforms.getCurPosition + new Vector2(-dirToPlayer.y, dirToPlayer.x) * refInforms.getColliderWirth;

                            RaycastHit2D rayRight = Physics2D.Raycast(
                            startPointRight,
                            dirToPlayer,
                            refInforms.getColliderWirth + 1.5f,
                            1 << getLayerNumberInforms.forGround);

                            RaycastHit2D rayLeft = Physics2D.Raycast(
                            startPointLeft,
                            dirToPlayer,
                            refInforms.getColliderWirth + 1.5f,
                            1 << getLayerNumberInforms.forGround);

                            colBool = rayRight || rayLeft;
                            // funcSetStopDash receives the hit state every frame, false until
                            // contact. The hit point goes to funcSetPointForCol, and the right ray
                            // wins when both hit.
                            funcSetStopDash(colBool);

                            if (rayRight.transform != null)
                            {
                                funcSetPointForCol(rayRight.point);
                            }
                            else if (rayLeft.transform != null)
                            {
                                funcSetPointForCol(rayLeft.point);
                            }
                        }
                        while (!colBool);

                        // 원래 방향으로 회전시키기
                        landpoint = refInforms.getCurPosition + dirToPlayer;

                        // landpoint has just been set one unit past the stop point along the dash.
                        // The tilt now unwinds from the current z angle toward 360 while velocity
                        // is damped 10% per frame. The loop ends at 360, which Lerp returns once
                        // rotateTime*0.2 reaches 1, so within five seconds.
                        rotateTime = 0;
                        curAngle = refInforms.getMobObject.transform.eulerAngles.z;
                        while (curAngle != 0)
                        {
                            rotateTime += Time.deltaTime;
                            curAngle = Mathf.Lerp(Mathf.Abs(curAngle), 360f, rotateTime * 0.2f);
                            refInforms.getMobObject.transform.eulerAngles =
                                new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y, curAngle * Mathf.Sign(angle));
                            refInforms.getMobRigid.velocity = refInforms.getMobRigid.velocity * 0.9f;
                            yield return null;

                            if (curAngle == 360f)
                            {
                                break;
                            }
                        }

                        // Returns to General only after the idle animation is looping again.
                        yield return waitLoopIdle;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                        break;
                    // 무작위 추적
                    case MobMoveStateGroup.Random:
                        // 이동 점
                        if (refInforms.connectedPathFindScript != null)
                        {
                            // Integer Random.Range(-2,2) returns -2 to 1, so each axis gets -2.5
                            // for -2 or -1 and +2.5 for 0 or 1, with even odds.
                            float plusVauleW = Random.Range(-2, 2);
                            float plusVauleH = Random.Range(-2, 2);

                            Vector2 pathBasedTargetMovePoint = refInforms.v_locatedPoint;
                            pathBasedTargetMovePoint.x = pathBasedTargetMovePoint.x +
                                (plusVauleW < 0 ? -2.5f : 2.5f);
                            pathBasedTargetMovePoint.y = pathBasedTargetMovePoint.y +
                                (plusVauleH < 0 ? -2.5f : 2.5f);

                            Vector2 result = pathBasedTargetMovePoint - (Vector2)refInforms.connectedPathFindScript.transform.position;

                            // The shifted point is kept only if it lies inside the path finder
                            // object's box of half its local scale around its position, and only
                            // its x is written back. General resumes either way.
                            if (
                                Mathf.Abs(result.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5 &&
                                Mathf.Abs(result.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                            {
                                refInforms.v_locatedPoint.x = pathBasedTargetMovePoint.x;
                            }

                            refInforms.p_moveState = MobMoveStateGroup.General;
                        }
                    break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns gravity off and clears the z tilt while keeping the y rotation.
    /// </summary>
    public void RunLastFunc()
    {
        refInforms.getMobRigid.gravityScale = 0f;
        refInforms.getMobObject.transform.eulerAngles = new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Nulls every callback delegate, wait object and inherited delegate so their targets are no
    /// longer referenced from this mover.
    /// </summary>
    private void RunDuringDestroy()
    {
        funcIsOverTurndAnim = null;
        funcPlayDashStartAnim = null;
        funcPlayTurnAnim = null;
        funcSetStopDash = null;
        funcIsOverDashStartAnim = null;
        funcIsLoopingIdle = null;
        funcSetPointForCol = null;
        waitLoopIdle = null;
        waitLoopOverTurn = null;
        waitLoopDash = null;

        waitForFixedUpdate = null;

        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
}

/// <summary>
/// Minimal mover: it only stores a target position, and each coroutine yields one frame and ends.
/// </summary>
public class TestMove : MobMoveCollect, IMobMoveCollect
{
    public TestMove(MobAllRefObjectsCollect _ref) : base(_ref)
    {
    }

    /// <summary>
    /// Copies the components into the inherited targetPosition field.
    /// </summary>
    public void SettargetPosition(Vector2 _position)
    {
        targetPosition.x = _position.x;
        targetPosition.y = _position.y;
    }

    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    public IEnumerator MovementLess()
    {
        yield return null;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
    }
}
