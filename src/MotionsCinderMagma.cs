/*
 * Drives a ground mob that walks toward its target but holds its speed within 3 units, as a
 * coroutine that runs once per frame. On a facing change it plays a turn animation with horizontal
 * speed zeroed. It then waits until isLoopingOverTurnAnim reports the clip finished, waits another
 * 0.1 seconds, and runs the move-state switch in the same pass. While not tracking, 3 seconds of
 * idle time in General send it to Random, which picks a path block as the next located point and
 * returns to General.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class MotionsCinderMagma : MobMoveCollect, IMobMoveCollect
{
    #region 수치조정 변수

    #endregion
    #region 변종개체값(Rno) 통보형 변수
    /// <summary>
    /// The mob moves at half speed while the first state code is false, and at full speed
    /// otherwise.
    /// </summary>
    float limitVelocityXForState
    {
        get
        {
            if (!refInforms.getStateCodeArray[0])
            {
                return 0.5f;
            }
            return 1f;
        }
    }



    /// <summary>
    /// x is the base multiplier times the state factor. y keeps the current vertical velocity, so
    /// gravity is preserved.
    /// </summary>
    Vector2 resultVec => new Vector2(getIntegMulitiple * limitVelocityXForState, refInforms.getMobRigid.velocity.y);
    #endregion
    #region 1회용 대기시간 변수
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    private CustomWaitUntil waitTurnOver = new CustomWaitUntil();
    #endregion
    float delayTimeRandomMove;

    public UnionFactorRead.UnionDelegateBool isLoopingOverTurnAnim;
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;

    public MotionsCinderMagma(MobAllRefObjectsCollect _ref) : base(_ref) {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        // The lambda reads the isLoopingOverTurnAnim field each time the wait is checked. The
        // delegate can therefore be assigned after construction; passing the field's value here
        // would have captured null.
        CustomWaitUntil.AssighCondition(waitTurnOver, ()=> { return isLoopingOverTurnAnim(); });
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 커스텀 움직임

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        while (true)
        {
            if (!refInforms.v_curStand)
            {
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else
            {
                int pastViewX = (int)refInforms.v_curViewX;

                if (refInforms.p_dirView != pastViewX && pastViewX != 0)
                {
                    // Horizontal motion stays stopped for the whole turn. Both waits are yielded
                    // before the switch below runs, in this same pass.
                    funcPlayTurnAnim();
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    yield return waitTurnOver;
                    yield return zeroPone;
                }


                switch (refInforms.p_moveState)
                {
                    // 이동 속력 지정
                    case MobMoveStateGroup.General:
                        Vector2 dirVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        float mobToPlayerDistance = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
                        float limitLenth = 3;

                        if (mobToPlayerDistance > limitLenth)
                        {
                            
                            // Example: target 5 units to the left gives velocity x = -resultVec.x,
                            // while y keeps the current vertical speed.
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(dirVector.x), resultVec.y);
                        }
                        else
                        {
                            // Within 3 units horizontally, the velocity is assigned its own value,
                            // so the mob keeps whatever horizontal speed it had.
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x, refInforms.getMobRigid.velocity.y);
                        }

                        // The check for more than 3 seconds comes first, and the timer grows only
                        // while a path finder is connected. Without a path finder the mob never
                        // enters Random from here. Tracking freezes the timer without resetting
                        // it.
                        if (!refInforms.p_enableTrack && delayTimeRandomMove > 3f)
                        {
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                        else if (!refInforms.p_enableTrack && refInforms.connectedPathFindScript != null)
                        {
                            delayTimeRandomMove += Time.deltaTime;

                        }


                        break;
                    case MobMoveStateGroup.Stop:
                        // Stop clears only the horizontal speed and leaves falling untouched.
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;

                    case MobMoveStateGroup.Random:

                        delayTimeRandomMove = 0;
                        // Any entry of the list may be chosen, entry 0 included. The reset above restarts the 3 s idle wait.
                        int mapBlockCount = Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);

                        Vector2 vec = refInforms.connectedPathFindScript.allPathBlockList[mapBlockCount].pathPoint;

                        refInforms.v_locatedPoint = vec;
                        refInforms.p_moveState = MobMoveStateGroup.General;

                        break;
                }
                yield return null;
            }
        }
    }



    public System.Collections.IEnumerator AccelerationMovement()
    {
        // Finishes at once, without yielding a frame.
        yield break;
    }

    #endregion


    private void RunDuringDestroy()
    {
        // Releases the wait objects and delegates; the turn wait's condition reads
        // isLoopingOverTurnAnim, which is cleared here too.
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        isLoopingOverTurnAnim = null;
        funcPlayTurnAnim = null;
        waitTurnOver = null;
    }


}
