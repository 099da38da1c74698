/*
 * Drives a rolling ground mob whose speed factor is drawn at random and drawn again on every turn.
 * An endless coroutine keeps x velocity at zero while the mob is in the air. On the ground, a
 * change of view direction waits for the roll to nearly stop, pauses 0.4 s and then flips the
 * facing. Otherwise p_moveState selects one of three behaviours. General rolls via
 * RunWhenPlayerInSight while tracking and via Run while not tracking. Stop halts the roll, and
 * Random picks a path point and returns to General. Every horizontal roll takes its sign from the
 * object's y rotation, not from the target position.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 롤러.
/// </summary>
public class MotionStatueRollor : MobMoveCollect, IMobMoveCollect
{
    #region 프로퍼티
    public UnionFactorRead.UnionDelegateVoid<bool> funcSetRunAnim;
    public UnionFactorRead.UnionDelegateFloat funcGetSpeedRatio;

    // 로컬 변수
    private float acceler;
    private float delayTimeRandomMove;
    /// <summary>
    /// acceler (2 to 2.5) while state flag 0 is false, otherwise 1.
    /// </summary>
    private float limitVelocityXForState { get { return refInforms.getStateCodeArray[0] == false ? acceler : 1; } }

    /// <summary>
    /// Rolling velocity: x = getIntegMulitiple × limitVelocityXForState × funcGetSpeedRatio(), e.g.
    /// 3 × 2.2 × 0.5 = 3.3; y keeps the current vertical velocity.
    /// </summary>
    private Vector2 resultVec { get { return new Vector2(getIntegMulitiple * limitVelocityXForState * funcGetSpeedRatio(), refInforms.getMobRigid.velocity.y); } }

    /// <summary>
    /// Returns -1 when the y rotation is exactly 0, otherwise 1; this sign drives every horizontal
    /// roll.
    /// </summary>
    private float getDirForRotationY { get { return refInforms.getMobObject.transform.eulerAngles.y == 0 ? -1 : 1; ; } }

    #endregion
    #region 코루틴 딜레이 객체
    CustomWaitForSeconds zeroPone = new ();
    #endregion

    #region 생성자
    public MotionStatueRollor(MobAllRefObjectsCollect _ref ) : base(_ref)
    {
        // 0.4 s pause used in the middle of a turn.
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.4f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #endregion

    #region 이동 인터페이스

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        // Random.Range with float arguments includes both ends, so acceler lies in [2, 2.5].
        this.acceler = Random.Range(2f, 2.5f);
        yield return null;
        yield return null;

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

                // 방향 전환 멈춤 시간.
                if (refInforms.p_dirView != tempDir && tempDir != 0)
                {
                    refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                    // A turn waits until the x speed is below 0.1, then stops the run animation
                    // and pauses 0.4 s before zeroing x and applying the new facing.
                    yield return new WaitUntil(() => Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.1f);
                    funcSetRunAnim(false);
                    yield return zeroPone;
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);
                    refInforms.p_dirView = tempDir;


                    // A fresh speed factor is drawn after each turn.
                    this.acceler = Random.Range(2f, 2.5f);
                }
                else
                {
                    // The state switch runs only on frames without a turn.
                    switch (refInforms.p_moveState)
                    {
                        // 이동, 움직임.
                        case MobMoveStateGroup.General:
                            Vector3 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                            RunWhenPlayerInSight();
                            Run();

                            // 만약 추적에 실패하면 나오는; 패트롤 범위 이동.
                            if (refInforms.p_enableTrack == false && delayTimeRandomMove > 3 && refInforms.connectedPathFindScript != null)
                            {
                                // Untracked time builds up each frame. After more than 3 s, and
                                // only with a path script, the mob switches to Random; without a
                                // script the timer just keeps growing.
                                delayTimeRandomMove = 0;
                                refInforms.p_moveState = MobMoveStateGroup.Random;
                            }
                            else if (refInforms.p_enableTrack == false)
                            {
                                delayTimeRandomMove += Time.deltaTime;
                            }

                            break;
                        case MobMoveStateGroup.Stop:
                            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                            break;

                        case MobMoveStateGroup.Random:

                            // Resets the patrol timer and sends the mob toward a random path
                            // point, then returns to General.
                            delayTimeRandomMove = 0;

                            // Any entry of the list may be chosen, entry 0 included.
                            int randomIndex = Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                            Vector2 endPoint = refInforms.connectedPathFindScript.allPathBlockList[randomIndex].pathPoint;
                            refInforms.v_locatedPoint = endPoint;
                            refInforms.p_moveState =  MobMoveStateGroup.General;

                            break;
                    }
                    yield return null;
                }
            }
        }
    }
    public System.Collections.IEnumerator AccelerationMovement() { yield break; }
    #endregion

    #region 추가 메서드
    private bool  CheckingIsGroundedFront()
    {
        // The probe point lies 1.2 collider widths ahead in the view direction. The ray goes down
        // for the collider height plus 0.3 against the default ground mask, and a hit converts to
        // true.
        Vector2 vec2 = refInforms.getCurPosition + (Vector2.right * refInforms.p_dirView * refInforms.getColliderWirth * 1.2f);
        bool result = Physics2D.Raycast(vec2, Vector2.down,
            refInforms.getColliderHeight + 0.3f,
            (int)UnionFactorRead.getLayerMaskInforms.forDefalutGround);
        Debug.DrawRay(vec2, Vector2.down * (refInforms.getColliderHeight + 0.3f), Color.gray, 0.5f);
        return result;
    }

    /// <summary>
    /// 파괴시 실행하는 메서드.
    /// </summary>
    private void RunDuringDestroy()
    {
        // Called through funcsRunOnDestroy; it drops the wait object and the base class delegates.
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }

    /// <summary> 
    /// 플레이어가 시야각에 들어오면 추적.
    /// </summary>
    private void RunWhenPlayerInSight()
    {
        // Acts only while tracking: it plays the run animation and rolls at full resultVec speed
        // in the facing direction.
        if (refInforms.p_enableTrack == true)
        {
            funcSetRunAnim(true);
            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * getDirForRotationY, resultVec.y);
        }
    }

    private void Run()
    {
        // Acts only while not tracking: it rolls in the facing direction until within 0.5 units on
        // x of the target, then stops and ends the run animation.
        if(refInforms.p_enableTrack == false)
        {
            if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > 0.5f)
            {
                funcSetRunAnim(true);
                refInforms.getMobRigid.velocity = new Vector2(resultVec.x * getDirForRotationY, resultVec.y);
            }
            else
            {
                funcSetRunAnim(false);
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
            }
        }
        
    }
    #endregion
}
