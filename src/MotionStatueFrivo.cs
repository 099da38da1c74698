/*
 * Moves a ground mob that can jump along quadratic curves, using an endless coroutine plus a
 * separate leap routine. Each frame the coroutine reads p_moveState from refInforms. General walks
 * toward the target and, after two untracked seconds, switches to Random, which picks a nearby
 * path block and returns to General. Jump flies along a curve to p_vecTub, Fall drops through
 * platforms until platformDescend reports landing, and Track and Stop set velocity directly; Jump
 * and Fall clear v_tokenJump when done. RunLeap is added to funcFixedUpdate in the constructor and
 * drives a leap prepared by RunLeapInit only while leapAble is true.
 */
using System.Collections;
using UnityEngine;

public class MotionStatueFrivo : MobMoveCollect, IMobMoveCollect
{
    // 모션 도약 인폼.
    public struct StrLeapinform
    {
        /// <summary>
        /// Start, end and control point of the quadratic Bézier curve that RunLeap follows;
        /// RunLeapInit fills all three.
        /// </summary>
        public Vector2 leapStartPoint;
        public Vector2 leapEndPoint;
        public Vector2 leapHalfPoint;
    }


    public UnionFactorRead.UnionDelegateVoid<bool> funcPlayJumpAnim;
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckLoopTurnAnim;

    
    #region 정보
    // 로컬 변수
    private StrLeapinform leapInform;
    private float delayTimeRandomMove;
    /// <summary>
    /// Progress of the current leap in RunLeap; it runs up past 0.99 and is reset to 0 when the
    /// leap ends.
    /// </summary>
    private float limitValue;
    private float limitVelocityXForState
    {
        get
        {
            // Walking speed factor used by resultVec: 0.5 while state flag 0 is false, otherwise
            // 1.
            if (refInforms.getStateCodeArray[0] == false)
                return 0.5f;
            else
                return 1;
        }
    }

    private Vector2 resultVec { get { return new Vector2(getIntegMulitiple * limitVelocityXForState, refInforms.getMobRigid.velocity.y); } }

    // 컨트롤 전용 인폼.
    public bool leapAble;

    /// <summary>
    /// Returns -1 when the object's y rotation is exactly 0, otherwise 1. It is compared with the
    /// sign of the target direction so the mob only walks while facing the target.
    /// </summary>
    private float getSignForFlip { get { return refInforms.getMobObject.transform.eulerAngles.y == 0 ? -1 : 1; } }
    #endregion
    #region 코루틴 딜레이 객체
    /// <summary>
    /// Wait object set to 0.05 s in the constructor; it is used after turns and twice after a jump.
    /// </summary>
    CustomWaitForSeconds zeroPone = new ();

    private CustomWaitUntil waitUntilplatformDescend = new();
    #endregion

    #region 생성자
    public MotionStatueFrivo(MobAllRefObjectsCollect _ref) : base(_ref) 
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.05f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        // RunLeap only moves the body while leapAble is true, so it can stay registered for the
        // object's whole life.
        funcFixedUpdate += RunLeap;
    }
    #endregion

    #region 이동 인터페이스

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () => platformDescend());
        // Sets the leg height to 0.5 once, before the loop.
        refInforms.v_heightLeg = 0.5f;

        while (true)
        {
            // 공중 이동 방지.
            if (refInforms.v_curStand == false)
            {
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else
            {
                var tempDir = (int)refInforms.v_curViewX;

                // 방향 전환 정지.
                if (refInforms.p_dirView != tempDir && tempDir != 0)
                {
                    // A turn starts the turn animation, stops horizontal motion, waits until
                    // funcCheckLoopTurnAnim reports true, and then waits another 0.05 s.
                    funcPlayTurnAnim();
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    yield return new WaitUntil(() => funcCheckLoopTurnAnim());
                    yield return zeroPone;
                }

                switch (refInforms.p_moveState)
                {
                    // 이동, 움직임.
                    case MobMoveStateGroup.General:
                        Vector3 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                        float setDistance = 1;
                        // The x gap capped at 1; for example, a gap of 0.4 gives 0.4.
                        float desiredValue = Mathf.Min(1, Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x));

                        // The mob walks only when it is more than 1 unit away on x and facing the
                        // target's side. Otherwise x velocity is multiplied by desiredValue each
                        // frame: a 0.4 gap cuts it by 60% per frame, while a far target on the
                        // wrong side gives a factor of 1 and leaves x velocity unchanged.
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > setDistance &&
                            getSignForFlip == Mathf.Sign(dir.x))
                        {
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(dir.x), resultVec.y);
                        }
                        else
                        {
                            // 보간을 통한 속도 조정.
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x * desiredValue, refInforms.getMobRigid.velocity.y);
                        }
                        
                        // 패트롤 넘김.
                        if(delayTimeRandomMove < 2 && refInforms.p_enableTrack == false && refInforms.connectedPathFindScript != null)
                        {
                            // The patrol timer only runs while the mob is untracked and has a path
                            // script. Once it reaches 2 s, the else branch resets it and switches
                            // to Random. While tracking, or with no script, the timer holds its
                            // value.
                            delayTimeRandomMove += Time.deltaTime;
                        }
                        else if(refInforms.p_enableTrack == false && refInforms.connectedPathFindScript != null)
                        {
                            delayTimeRandomMove = 0;
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                            
                        }

                        break;

                    case MobMoveStateGroup.Jump:
                        // When landpoint is more than 3 units away, the jump is dropped by just
                        // clearing v_tokenJump.
                        if (Vector2.Distance(landpoint, refInforms.getCurPosition) > 3)
                        {
                            refInforms.v_tokenJump = false;
                            yield return null;
                        }
                        else
                        {
                            funcPlayJumpAnim(true);
                            // 이동.
                            float progValue = 0;
                            Vector2 startPoint = refInforms.getCurPosition;
                            // The curve ends 0.5 units above p_vecTub. The control point sits
                            // halfway along x at the end height, so the end tangent is horizontal
                            // and the mob arrives moving sideways.
                            Vector2 endPoint = refInforms.p_vecTub + 0.5f * Vector2.up;
                            Vector2 halfPoint = Vector2.Lerp(startPoint, endPoint, 0.5f);
                            halfPoint.y = endPoint.y;

                            // progValue grows by 3 × deltaTime, so the flight lasts about a third
                            // of a second, or about 20 frames at 60 fps.
                            while (progValue < 0.99f)
                            {
                                progValue += Time.deltaTime * 3;
                                Vector2 tempOne = Vector2.Lerp(startPoint, halfPoint, progValue);
                                Vector2 tempTwo = Vector2.Lerp(halfPoint, endPoint, progValue);
                                // Lerping between the two lerped points gives the quadratic Bézier
                                // point at progValue.
                                Vector2 finalVec = Vector2.Lerp(tempOne, tempTwo, progValue);                            

                                Debug.DrawRay(finalVec, Vector2.down * 0.1f, Color.blue, 0.5f);
                                // The body is steered toward the current curve point at a fixed
                                // speed of 6 instead of being placed on it.
                                refInforms.getMobRigid.velocity = (finalVec - refInforms.getCurPosition).normalized * 6;
                                yield return null;
                            }

                            // After the flight the body fully stops, the jump animation turns off,
                            // 0.1 s passes in two 0.05 s waits, and then v_tokenJump is cleared.
                            refInforms.getMobRigid.velocity = new Vector2(0, 0);
                            funcPlayJumpAnim(false);
                            yield return zeroPone;
                            yield return zeroPone;
                            refInforms.v_tokenJump = false;
                        }
                        break;

                    case MobMoveStateGroup.Fall:
                        // Fall stops the body and moves it to the landDisable layer. It then waits
                        // until platformDescend, through waitUntilplatformDescend, restores the
                        // landable layer once landpoint is above the mob's feet.
                        refInforms.getMobRigid.velocity = Vector2.zero;
                        refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landDisable;
                        yield return waitUntilplatformDescend;
                        refInforms.v_tokenJump = false;
                        break;

                    case MobMoveStateGroup.Track:
                        // Track takes its direction from the base class's curMobDirVec x rather
                        // than from the target offset.
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * curMobDirVec.x, resultVec.y);
                        break;

                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;

                    case MobMoveStateGroup.Random:
                        if (refInforms.connectedPathFindScript != null)
                        {
                            delayTimeRandomMove = 0;
                            
                            // Looks up a path block near the mob with SearchClosedPathNodeOnFoot,
                            // passing 5 and 5.
                            PathBlock locationTargetBlock = refInforms.connectedPathFindScript.SearchClosedPathNodeOnFoot(refInforms.connectedPathFindScript.dicPathNodeUsedToVector, refInforms.getCurPosition, 5, 5);

                            if (locationTargetBlock != null)
                            {
                                // Random.Range(0, 2) gives edge slot 0 or 1, and the loop follows
                                // that same slot 1 or 2 more times, so the destination lies 2 or 3
                                // blocks along one edge chain. A null link anywhere leaves iter
                                // null, so the state stays Random and is retried next frame.
                                int setEdgeNumber = Random.Range(0, 2);
                                PathBlock iter = locationTargetBlock.rightAngleEdge[setEdgeNumber];
                                PathBlock tempOne = iter;
                                for (int repeatTime = Random.Range(1, 3); repeatTime > 0 && tempOne != null; repeatTime -= 1)
                                {
                                    tempOne = tempOne.rightAngleEdge[setEdgeNumber];
                                }
                                iter = tempOne;

                                if (iter != null)
                                {
                                    refInforms.v_locatedPoint = iter.pathPoint;
                                    refInforms.p_moveState = MobMoveStateGroup.General;
                                }
                            }
                        }
                        
                        break;
                }
                
                yield return null;
            }
        }
    }

    public System.Collections.IEnumerator AccelerationMovement() { yield break; }
    #endregion

    #region 추가 메서드
    /// <summary>
    /// 공중 도약용 메서드를 초기화 하는 메서드.
    /// </summary>
    public void RunLeapInit()
    {
        // RunLeapInit has to run before leapAble is set, because RunLeap reads these points.
        leapInform.leapStartPoint = refInforms.getCurPosition;
        leapInform.leapEndPoint = refInforms.p_vecTub;
        // The control point sits 80% of the way from start to end and is raised by the leap
        // distance plus 0.5. For example, start (0,0) and end (4,0) give (3.2, 4.5).
        leapInform.leapHalfPoint = Vector2.Lerp(leapInform.leapStartPoint, leapInform.leapEndPoint, 0.8f);
        leapInform.leapHalfPoint.y += Vector2.Distance(leapInform.leapStartPoint, leapInform.leapEndPoint) + 0.5f;
    }

    /// <summary>
    /// 도착할 위치로 도약만 시킴.
    /// </summary>
    public void RunLeap()
    {
        if (limitValue < 0.99f && leapAble == true)
        {
            // limitValue advances by 3 × deltaTime per call, so a leap takes roughly a third of a
            // second of accumulated deltaTime.
            limitValue += Time.deltaTime * 3;
            Vector3 tempOne = Vector2.Lerp(leapInform.leapStartPoint, leapInform.leapHalfPoint, limitValue);
            Vector3 tempTwo = Vector2.Lerp(leapInform.leapHalfPoint, leapInform.leapEndPoint, limitValue);
            Vector3 finalVec = Vector2.Lerp(tempOne, tempTwo, limitValue);
            Debug.DrawRay(finalVec, Vector2.down * 0.1f, Color.blue, 0.5f);
            // finalVec - tempOne equals limitValue × (tempTwo - tempOne), which is parallel to the
            // curve's tangent, so the body moves along the curve direction at speed 12.
            refInforms.getMobRigid.velocity = (finalVec - tempOne).normalized * 12;
        }
        else if (limitValue > 0.99f)
        {
            // Once progress passes 0.99 the leap ends: x velocity is cleared, progress resets, and
            // leapAble turns off, so the next leap needs RunLeapInit and leapAble set again.
            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
            limitValue = 0;
            leapAble = false;
        }
    }

    /// <summary>
    /// 하강.
    /// </summary>
    /// <returns></returns>
    public bool platformDescend()
    {
        // Condition for waitUntilplatformDescend in the Fall case. It becomes true, after
        // switching to the landable layer, once landpoint is above the mob's feet (position y
        // minus collider height).
        if (landpoint.y > refInforms.getCurPosition.y - refInforms.getColliderHeight)
        {
            refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landable;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 파괴시 실행하는 메서드.
    /// </summary>
    private void RunDuringDestroy()
    {
        // Called through funcsRunOnDestroy; it clears the wait object and the base class
        // delegates.
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
    #endregion
}
