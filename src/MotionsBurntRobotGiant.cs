/*
 * Moves a large ground mob that has to play a full turn animation before it can walk the other
 * way. An endless coroutine compares the target's side with the facing sign from refInforms. On a
 * mismatch it stops, plays the turn clip, and yields the two condition waits built in the
 * constructor until the turn has finished and idle is looping. Otherwise p_moveState selects
 * General, Stop, or Random. General walks with animation 1 or idles with 0, and switches to Random
 * after more than three untracked seconds. Random shifts the patrol point along x within the path
 * area and returns to General.
 */
using UnityEngine;

/// <summary>
/// 불탄 거인 로봇의 이동 방식.
/// </summary>
public class MotionsBurntRobotGiant : MobMoveCollect, IMobMoveCollect
{
    #region 프로퍼티
    public UnionFactorRead.UnionDelegateFloat funcGetSpeedFigure;
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopTurnAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcSetAnimNumber;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverTurn;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopingIdle;

    /// <summary>
    /// Walking velocity: x = getIntegMulitiple × funcGetSpeedFigure() × blockVelocity, e.g. 2 × 1.5
    /// × 0.5 = 1.5; y is unchanged.
    /// </summary>
    private Vector2 resultVec { get { return new Vector2(getIntegMulitiple * funcGetSpeedFigure() * blockVelocity, refInforms.getMobRigid.velocity.y); } }
    /// <summary>
    /// 1 when state flag 0 is true, otherwise 0.5.
    /// </summary>
    private float blockVelocity { get { return refInforms.getStateCodeArray[0] ? 1 : 0.5f; } }

    private CustomWaitForSeconds waitTurnDelay = new ();
    private CustomWaitUntil waitForTurnOver = new ();
    private CustomWaitUntil waitForLoopingIdle = new();

    // 추적 불가시 랜덤 이동까지 딜레이 값.
    private readonly float readMaxRandomMoveDelay = 3;
    private float curRandomMoveDelay;
    #endregion

    #region 생성자
    /// <summary>
    /// 대기 후 방향 전환 생성자.
    /// </summary>
    public MotionsBurntRobotGiant(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(waitTurnDelay, 0.1f);
        // Condition waits built once; each wraps an animation callback queried with the given clip
        // name.
        CustomWaitUntil.AssighCondition(waitForTurnOver, () => funcIsLoopOverTurn("ClipBGiantRobotTurn"));
        CustomWaitUntil.AssighCondition(waitForLoopingIdle, () => funcIsLoopingIdle("ClipBGiantRobotIdle"));
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #endregion

    #region 이동 인터페이스
    /// <summary>
    /// 등속 이동.
    /// </summary>
    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        // Two frames pass before the loop starts reading refInforms.
        yield return null;
        yield return null;

        while (true)
        {
            var tempDir = refInforms.v_curViewX;

            // 방향 전환.
            if (Mathf.Sign(refInforms.getDirTarget.x) != refInforms.getSignForRotationY)
            {
                // Mathf.Sign returns 1 for 0, so a target straight above or below counts as the
                // positive side. On a mismatch, horizontal motion stops and animation 0 is set
                // before the turn clip starts.
                refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                funcSetAnimNumber(0);
                funcPlayTurnAnim();

                // 방향 전환 타임 라인.
                yield return waitForTurnOver;
                // The turn clip is stopped only after it completes, and the mob then waits for
                // idle to loop before any state is processed.
                funcStopTurnAnim();
                yield return waitForLoopingIdle;
            } 
            else
            {
                switch (refInforms.p_moveState)
                {
                    // 이동, 움직임.
                    case MobMoveStateGroup.General:
                        Vector2 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        float setDistance = 1;
                        if(Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > setDistance)
                        {
                            funcSetAnimNumber(1);
                            // dir is the full 2D unit vector, so speed drops when the target is
                            // above or below; e.g. dx 3 and dy 4 give dir.x 0.6, or 60% speed.
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dir.x, resultVec.y);
                        }
                        else
                        {
                            funcSetAnimNumber(0);
                            refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                        }
                        
                        // 추적가능 여부에 따른 랜덤 패트롤 이동 전환.
                        if (refInforms.p_enableTrack == false && curRandomMoveDelay > readMaxRandomMoveDelay)
                        {
                            // The timer only runs while untracked and is not reset by tracking;
                            // once it is above 3 s, the next untracked General frame switches to
                            // Random.
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                            curRandomMoveDelay = 0;
                        }
                        else if (refInforms.p_enableTrack == false && curRandomMoveDelay <= readMaxRandomMoveDelay)
                        {
                            curRandomMoveDelay += Time.deltaTime;
                        }

                        break;

                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                        funcSetAnimNumber(0);
                        break;

                    // 패트롤, 이동.
                    case MobMoveStateGroup.Random:
                        // Without a path script the state stays Random.
                        if (refInforms.connectedPathFindScript != null)
                        {

                            Vector2 patrolVecPoint = refInforms.v_locatedPoint;
                            // With a float bound, Random.Range returns a value in [-2, 2], so the
                            // patrol point shifts up to 2 units either way.
                            patrolVecPoint.x += Random.Range(-2, 2f);
                            Vector2 patrolDirVec = patrolVecPoint - (Vector2)refInforms.connectedPathFindScript.transform.position;
                            
                            // The new x is accepted only if the point lies inside a box centred on
                            // the path script's transform with half-size localScale × 0.5, using
                            // the unchanged y; otherwise v_locatedPoint keeps its old x. Either
                            // way, the state returns to General.
                            if(Mathf.Abs(patrolDirVec.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5 &&
                                Mathf.Abs(patrolDirVec.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                            {
                                refInforms.v_locatedPoint.x = patrolVecPoint.x;
                            }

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
    /// 파괴시 실행하는 메서드.
    /// </summary>
    private void RunDuringDestroy()
    {
        // Called through funcsRunOnDestroy; it drops the wait objects and the animation and speed
        // delegates held by this class and its base.
        waitTurnDelay = null;
        waitForTurnOver = null;
        funcGetSpeedFigure = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;

        funcGetSpeedFigure = null;
        funcPlayTurnAnim = null;
        funcIsLoopOverTurn = null;
        funcStopTurnAnim = null;
        funcSetAnimNumber = null;
        funcIsLoopingIdle = null;
        waitForLoopingIdle = null;
    }
    #endregion
}
