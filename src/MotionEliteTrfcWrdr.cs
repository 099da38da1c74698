/*
 * Drives a grounded mob with a per-frame coroutine that turns to face its target and walks toward
 * it. Two update hooks take over horizontal velocity during leap and fall. While either of those
 * delegates returns true, the coroutine changes nothing, so the hooks alone set the x velocity. A
 * turn starts whenever the stored and model facings differ and the model facing is nonzero. Unlike
 * the clip-gated turn elsewhere, it does not check the current clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

public class MotionEliteTrfcWrdr : MobMoveCollect, IMobMoveCollect
{
    public UnionDelegateFloat speedAccerlate;               //속도
    public UnionDelegateVoid playTurnAnim;                  //뒤돌기 애니메이션 재생
    public UnionDelegateBool isOverTurnAnim;                //뒤돌기 애니메이션 종료 여부
                                                            
    public UnionDelegateBool funcIsEnableLeap;               //LEAP 종료 여부
    public UnionDelegateBool funcIsEnableFall;               //FALL 종료 여부
                                                             
    public UnionDelegateBool<string> funcCheckCurClip;
    public int curAnimNumber;

    /// <summary>
    /// The x part is getIntegMulitiple times speedAccerlate, with no random factor. The y part
    /// keeps the current vertical velocity.
    /// </summary>
    Vector2 resultVec => new Vector2(getIntegMulitiple * speedAccerlate(), refInforms.getMobRigid.velocity.y);
    float getCurViewDir => refInforms.getMobObject.transform.eulerAngles.y == 180 ? 1 : -1;

    CustomWaitForSeconds waitTurnDelay = new CustomWaitForSeconds();
    CustomWaitUntil waitOverTurn = new CustomWaitUntil();

    public MotionEliteTrfcWrdr(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(waitTurnDelay, .1f);
        // The lambda reads the isOverTurnAnim field each time the wait is checked. So the delegate
        // can be assigned after construction, as long as it is set before the first turn.
        CustomWaitUntil.AssighCondition(waitOverTurn, () => isOverTurnAnim());

        // Both hooks run on every update from construction onward. That means funcIsEnableLeap and
        // funcIsEnableFall are invoked from the first update and need targets by then.
        refInforms.funcsRunUpdate += UpdateForLeap;
        refInforms.funcsRunUpdate += UpdateForFall;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        bool check;

        while (true)
        {
            // This check comes before the ground probe. That way, the walk and stop velocities
            // below never overwrite a leap or fall in progress.
            if (funcIsEnableLeap() || funcIsEnableFall())
            {
                yield return null;
                continue;
            }

            Vector2 checkOnGround = refInforms.getCurPosition + refInforms.getMonsterCollider.offset - new Vector2(0, refInforms.getColliderHeight);

            //지상에 있을 때
            if (Physics2D.Linecast(checkOnGround, checkOnGround + Vector2.down * .1f, (int)getLayerMaskInforms.forDefalutGround) == true)
            {
                int curModelDir = (int)refInforms.v_curViewX;
                if (refInforms.p_dirView != curModelDir && curModelDir != 0)
                {
                    // Horizontal motion stops before the turn plays. The coroutine then waits for
                    // the turn to end and one extra frame before re-evaluating.
                    refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);

                    curAnimNumber = 1;
                    turnAnimRunFunc();
                    yield return waitOverTurn;
                    yield return null;
                    continue;
                }

                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        Vector2 dir = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        // With a horizontal gap of 3 units the mob walks. With a gap of 2 it
                        // stands still. In both cases y is set to minus the gravity scale.
                        float distanceOffset = 2.4f;
                        float temp = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);

                        if (temp > distanceOffset)
                        {
                            curAnimNumber = 0;
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dir.x, -refInforms.getMobRigid.gravityScale);
                        }
                        else
                        {
                            curAnimNumber = 1;
                            refInforms.getMobRigid.velocity = new Vector2(0f, -refInforms.getMobRigid.gravityScale);
                        }
                        break;
                    case MobMoveStateGroup.Stop:    //가만히 멈추기
                        curAnimNumber = 1;
                        refInforms.getMobRigid.velocity = new Vector2(0f, resultVec.y);
                        break;
                    case MobMoveStateGroup.Random:
                        break;
                    default:
                        break;
                }
            }
            
            yield return null;
        }
    }
    public float GetAnimNumber() => curAnimNumber;

    void UpdateForLeap()
    {
        if (funcIsEnableLeap() == true)
        {
            // The leap moves at half of getSpeed in the direction from getCurViewDir, keeping y.
            // For example, getSpeed 6 with a y rotation of 180 gives 3.
            refInforms.getMobRigid.velocity = new Vector2(refInforms.getSpeed * .5f * getCurViewDir, refInforms.getMobRigid.velocity.y);
        }
    }
    void UpdateForFall()
    {
        //느리지만 추적 가능하도록
        if (funcIsEnableFall() == true)
        {
            float getPosToTarget = UnionFactorRead.getPlayerPosition.x - refInforms.getCurPosition.x;
            // Velocity scales with the gap to the player rather than having a fixed size. With
            // getSpeed 2, a player 3 units right gives 6, and one 0.5 units left gives -1.
            refInforms.getMobRigid.velocity = new Vector2(refInforms.getSpeed * getPosToTarget , refInforms.getMobRigid.velocity.y);
        }
    }

    /// <summary>
    /// 안 쓰는 함수
    /// </summary>
    /// <returns></returns>
    public IEnumerator AccelerationMovement() { yield break; }

    /// <summary>
    /// 대리자 해제용 함수
    /// </summary>
    void RunDuringDestroy()
    {
        speedAccerlate = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;

        waitTurnDelay = null;

        speedAccerlate = null;
        playTurnAnim = null;
        isOverTurnAnim = null;
        waitOverTurn = null;

        funcIsEnableLeap = null;
        funcIsEnableFall = null;
        funcCheckCurClip = null;
    }
}
