/*
 * Drives a ground mob's horizontal movement in an endless coroutine that reads and writes the
 * shared refInforms state each frame. While the mob is off the ground, only its x velocity is
 * cleared. On the ground, a change of view direction first halts it for 0.1 s. After that,
 * p_moveState picks the behaviour: General walks toward the current target and, once two seconds
 * have passed without tracking, hands over to Random, which stores a path point as v_locatedPoint
 * and returns to General. The constructor hooks RunDuringDestroy into the destroy callbacks so
 * references are dropped on destruction.
 */
using System.Collections;
using UnityEngine;

public class MotionStatueFace : MobMoveCollect, IMobMoveCollect
{
    #region 프로퍼티
    public UnionFactorRead.UnionDelegateVoid<bool> funcPlayJumpAnim;
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckLoopTurnAnim;

    // 로컬 변수
    private float delayTimeRandomMove;
    /// <summary>
    /// Horizontal speed factor: 0.5 while state flag 0 is false, 1 otherwise, so the mob walks at
    /// half speed in that state.
    /// </summary>
    private float limitVelocityXForState { get { return refInforms.getStateCodeArray[0] == false ? 0.5f : 1; } }

    /// <summary>
    /// Walking velocity: x is getIntegMulitiple times limitVelocityXForState (for example 4 × 0.5 =
    /// 2), and y keeps the body's current vertical velocity so gravity is left untouched.
    /// </summary>
    private Vector2 resultVec { get { return new Vector2(getIntegMulitiple * limitVelocityXForState, refInforms.getMobRigid.velocity.y); } }
    #endregion
    #region 코루틴 딜레이 객체
    /// <summary>
    /// Wait object whose delay the constructor sets to 0.1 s; it is yielded after each turn.
    /// </summary>
    CustomWaitForSeconds zeroPone = new ();


    // 언포울 관련.
    private CustomWaitUntil waitUntilplatformDescend = new();
    #endregion

    #region 생성자
    public MotionStatueFace(MobAllRefObjectsCollect _ref) : base(_ref) 
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #endregion

    #region 이동 인터페이스
    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        // Two frames pass before the loop starts reading refInforms.
        yield return null;
        yield return null;

        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () => platformDescend());

        while (true)
        {
            // 공중 이동 방지.
            if (refInforms.v_curStand == false)
            {
                // Only x is cleared, so a falling mob keeps its vertical motion but cannot steer
                // in the air.
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else
            {
                // The cast truncates v_curViewX; a value of 0 means no view direction and never
                // starts a turn.
                var tempDir = (int)refInforms.v_curViewX;

                // 방향 전환 정지.
                if (refInforms.p_dirView != tempDir && tempDir != 0)
                {
                    // A turn stops horizontal motion, applies the facing, stores tempDir as the
                    // new direction and then waits 0.1 s before the state switch runs on this
                    // pass.
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);

                    refInforms.p_dirView = tempDir;


                    yield return zeroPone;
                }

                switch (refInforms.p_moveState)
                {
                    // 이동, 움직임.
                    case MobMoveStateGroup.General:
                        Vector3 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                        float setDistance = 2.5f;


                        // Beyond 2.5 units on x the mob walks at full speed toward the target's
                        // side. Inside that band, x velocity is divided by 9 every frame, e.g. 4.5
                        // → 0.5 → about 0.06, so the mob glides to a stop.
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > setDistance)
                        {
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(dir.x), resultVec.y);
                        }
                        else
                        {
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x / 9, refInforms.getMobRigid.velocity.y);
                        }

                        // 만약 추적에 실패하면 나오는; 패트롤 범위 이동.
                        if (delayTimeRandomMove < 2 )
                        {
                            // The timer climbs to 2 s whether or not the mob is tracking and then
                            // stops growing; the switch to Random happens on the first General
                            // frame where tracking is off.
                            delayTimeRandomMove += Time.deltaTime;
                        }
                        else if (refInforms.p_enableTrack == false && delayTimeRandomMove >= 2)
                        {
                            delayTimeRandomMove = 0;
                            // 무작위 위치로 이동시킴.
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }

                        break;

                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;


                    case MobMoveStateGroup.Random:
                        // Without a path-finding script the state stays Random and this case is
                        // checked again next frame.
                        if (refInforms.connectedPathFindScript != null)
                        {
                            delayTimeRandomMove = 0;

                            // Any entry of the list may be chosen, entry 0 included.
                            int randomIndex = Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                            Vector2 endPoint = refInforms.connectedPathFindScript.allPathBlockList[randomIndex].pathPoint;
                            refInforms.v_locatedPoint = endPoint;
                            refInforms.p_moveState =  MobMoveStateGroup.General;
                        }

                        break;
                }
                yield return null;
            }
        }
    }
    /// <summary>
    /// Ends on its first MoveNext, so it produces no movement.
    /// </summary>
    public System.Collections.IEnumerator AccelerationMovement() { yield break; }
    #endregion

    #region 추가 메서드

    /// <summary>
    /// 포울 착지.
    /// </summary>
    /// <returns></returns>
    public bool platformDescend()
    {
        // Returns true once landpoint lies above the mob's foot level (position y minus collider
        // height), and in that case also moves the object to the landable layer. Otherwise it
        // returns false and leaves the layer as it is.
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
        // Called through refInforms.funcsRunOnDestroy; it drops the wait object and the base class
        // delegates.
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
    #endregion
}
