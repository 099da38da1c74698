/*
 * Moves a mob horizontally from a per-frame coroutine that idles while moveAvailable is false or
 * the mob is not standing. When the sign of getDirTarget.x disagrees with getSignForRotationY, it
 * clears v_tokenTurn, plays refInforms' turn animation and zeros x. It then waits until other code
 * sets v_tokenTurn true, plus 0.1 s. Otherwise General closes to 1.2 units of the target, Random
 * shifts the located point by 2.5 units within the path-find area, and Stop leaves velocity alone.
 * The public delegates start as stubs that return true or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;
using DG.Tweening;

public class MotionsScrapReckless : MobMoveCollect,IMobMoveCollect
{
    /// <summary>
    /// While the first state code flag is false, each read returns a fresh random factor between
    /// 0.5 and 1, so speed jitters from frame to frame; otherwise it is 1.
    /// </summary>
    private float blockVelocity
    {
        get
        {
            if (!refInforms.getStateCodeArray[0]) //瞄准状态已经取消了
                return UnityEngine.Random.Range(0.5f, 1f);
            else
                return 1;
        }
    }

    /// <summary>
    /// Each read of x draws a new blockVelocity sample.
    /// </summary>
    private Vector2 resultVec => new Vector2(
        getIntegMulitiple * blockVelocity,
        refInforms.getMobRigid.velocity.y
    );

    //判断转身结束的委托
    public UnionDelegateBool FuncIsLoopEndTurnAnim=new UnionDelegateBool(() => {return true;});

    //策划想法：依仗与玩家的距离引发冲锋判定的委托
    public UnionDelegateBool funcCheckActive= new UnionDelegateBool(() => {return true;});

    //为了避免引用，使用函数包裹冲锋暂停方法
    public UnionDelegateVoid funcStopRushAnim = new UnionDelegateVoid(() => {return;}); 

    //等待0.1f段
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();

    //等待转身结束
    private CustomWaitUntil waitForTurnOver = new CustomWaitUntil();
    /// <summary>
    /// Sets the reusable 0.1 s wait and ties the turn wait to refInforms.v_tokenTurn.
    /// </summary>
    public MotionsScrapReckless(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);

        // The loop clears this token before each turn, so the wait lasts until other code sets it
        // true again.
        CustomWaitUntil.AssighCondition(waitForTurnOver,
            () => refInforms.v_tokenTurn
        );
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    //匀速移动下的速度实现
    public IEnumerator UniformVelocityMovement()
    {
        //等待第一帧（防止脱轨）
        yield return null;
        //传送门第一帧清空所有委托
        yield return null;

        //随机方向的延时
        float randomDirDelayTime = 0;

        //传送门第二帧开始工作
        while (true)
        {
            //运动恒定禁用
            if(moveAvailable==false)
            {
                // While disabled, the loop neither touches velocity nor advances the random timer.
                yield return null;
                continue;
            }

            //失去着地
            if (!refInforms.v_curStand)
            {
                // Velocity is left unchanged while airborne.
                yield return null;
                continue;
            }
            else
            {
                //本质上是充能状态计数器，没什么用
                int _randomNumber = UnityEngine.Random.Range(0, 8);

                //玩家和怪物的横向相对位置
                float tempDirX = refInforms.v_curViewX;

                //转身逻辑
                if (refInforms.getSignForRotationY != Mathf.Sign(refInforms.getDirTarget.x))
                {
                    // Cleared before the animation starts, so the wait cannot pass on a stale
                    // true.
                    refInforms.v_tokenTurn = false;
                    refInforms.funcPlayTurnAnim();
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    //有个问题，动画中的转身结束检测原本也会通知，但已经被这里拦截了
                    yield return waitForTurnOver;

                    // After both waits the loop restarts without a separate end-of-frame yield,
                    // and the facing check runs again.
                    yield return zeroPone; 
                }
                else
                {
                    //未跟随时才会随机移动
                    if (randomDirDelayTime > 3f && refInforms.connectedPathFindScript != null && !refInforms.p_enableTrack)
                    {
                        // Requires more than 3 s untracked and a path-find link; the timer is
                        // reset here and is a local, so it restarts at 0 each time the coroutine
                        // starts.
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                        randomDirDelayTime = 0;
                    }
                    switch (refInforms.p_moveState)
                    {
                        //正常移动走路情况
                        case MobMoveStateGroup.General:
                            //一般地追逐玩家，保持1.2f的距离
                            Vector2 dirTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                            //最终速度为：原始速度 * 策划申请的倍率
                            float distanceBetween = 1.2f;

                            //如果距离大于距离限制，就以速度向目标点补充
                            if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                            {
                                refInforms.getMobRigid.velocity = new Vector2
                                    (resultVec.x * Mathf.Sign(dirTarget.x), resultVec.y);
                            }
                            //否则保持当前横向速度
                            else
                            {
                                // Within 1.2 units the current x velocity is kept, so the mob
                                // coasts rather than stopping.
                                refInforms.getMobRigid.velocity = new Vector2
                                    (refInforms.getMobRigid.velocity.x, resultVec.y);
                            }

                            //旧版本逻辑，失去主角后随机移动
                            if (!refInforms.p_enableTrack)
                            {
                                // Counts only while untracked; unlike the check above the switch,
                                // no path-find link is needed for it to accumulate.
                                randomDirDelayTime += UnityEngine.Time.deltaTime;
                            }
                            break;
                        //随机方向，可视范围里2-3个Cube的距离
                        case MobMoveStateGroup.Random:
                            if (refInforms.connectedPathFindScript != null)
                            {
                                // Ints -2 to 1; 0 and 1 move the point 2.5 right, -2 and -1 move
                                // it 2.5 left.
                                int value = UnityEngine.Random.Range(-2, 2);

                                Vector2 vec1 = refInforms.v_locatedPoint;
                                vec1.x += value >= 0 ? 2.5f : -2.5f;
                                Vector2 outVec = vec1 - (Vector2)refInforms.connectedPathFindScript.transform.position;
                                // Keeps the new x only inside the path-find object's box, centred
                                // on its position with half its localScale as extents.
                                if (Mathf.Abs(outVec.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5
                                    && Mathf.Abs(outVec.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                                {
                                    refInforms.v_locatedPoint.x= vec1.x;
                                }

                                refInforms.p_moveState = MobMoveStateGroup.General;
                            }
                            // Without a path-find link the state stays Random and no velocity is
                            // set.
                            break;
                        // Velocity is not assigned here, so whatever was last set continues.
                        case MobMoveStateGroup.Stop:
                            //观赏用的处理（停止状态)
                            break;
                    }
                    yield return null;
                }
            }
        }
    }

    public IEnumerator AccelerationMovement()
    {
        // Yields one frame and ends.
        yield return null;
    }

    /// <summary>
    /// Runs from refInforms' destroy chain and nulls delegates and waits here and in the base
    /// class.
    /// </summary>
    private void RunDuringDestroy()
    {
        //解绑动画委托
        jumpAnimRunFunc=null;
        turnAnimRunFunc=null;

        mobMoveClearFunc=null;

        //每次解绑一个资源
        FuncIsLoopEndTurnAnim = null;
        funcCheckActive = null;

        funcStopRushAnim = null;

        //解绑可等待值
        waitForTurnOver = null; zeroPone = null;
    }
}
