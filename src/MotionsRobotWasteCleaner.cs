/*
 * Moves a mob horizontally from a per-frame coroutine, deciding ground contact with its own
 * downward raycasts against the default ground layer. Each pass does nothing while both foot rays
 * miss. When the computed view direction changes, it zeros x, plays a turn, waits for
 * funcIsLoopOverTurnAnim and then 0.1 s. Afterwards it holds still whenever the ray ahead of the
 * facing side finds no ground. Otherwise p_moveState picks the behaviour: General approaches the
 * target or backs off while tracking, Stop halts, and Random picks a path point from the linked
 * path-find script. RunDuringDestroy clears the delegates.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static UnionFactorRead;
using System;

public class MotionsRobotWasteCleaner : MobMoveCollect, IMobMoveCollect
{
    /// <summary>
    /// 1 while the first state code flag is true, 0.5 otherwise; scales the x speed in resultVec.
    /// </summary>
    private float limitVelocityXForState
    {
        get
        {
            //如果敌人活着
            if (refInforms.getStateCodeArray[0])
                return 1;
            //如果死亡会停止（速降至0.5）
            else
                return 0.5f;
        }
    }

    /// <summary>
    /// x is getIntegMulitiple times the state factor with no extra speed delegate; y copies the
    /// current vertical velocity.
    /// </summary>
    private Vector2 resultVec => new Vector2(
        getIntegMulitiple * limitVelocityXForState,
        refInforms.getMobRigid.velocity.y
    );

    public UnionDelegateVoid funcPlayTurnAnim;
    /// <summary>
    /// Polled through waitForTurnOver after funcPlayTurnAnim; it must be assigned before the first
    /// turn because the wait invokes it directly.
    /// </summary>
    public UnionDelegateBool funcIsLoopOverTurnAnim;

    //随机方向的延时
    private float delayTimeRandomMove;

    //等待0.1f段
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();

    //等待转身结束
    private CustomWaitUntil waitForTurnOver= new CustomWaitUntil();

    /// <summary>
    /// Sets up the reusable 0.1 s wait and the turn condition once; the lambda defers the delegate
    /// lookup to each poll.
    /// </summary>
    public MotionsRobotWasteCleaner(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);

        CustomWaitUntil.AssighCondition(waitForTurnOver, 
            () => funcIsLoopOverTurnAnim()
        );
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    //身前一段距离的位置
    Vector2 dynamicDir => 
        refInforms.getCurPosition + Vector2.right * refInforms.getColliderWirth * 1.5f * (float)refInforms.p_dirView;

    //匀速移动下的速度实现
    public IEnumerator UniformVelocityMovement()
    {
        //等待第一帧（防止脱轨）
        yield return null;
        //传送门第一帧清空所有委托
        yield return null;

        //传送门第二帧开始工作
        while (true)
        {
            // Truncated to int before the grounding check; a value of 0 is treated as no turn
            // request.
            int nowSign = (int)refInforms.v_curViewX; 

            // While neither foot ray hits, velocity is left as it was and no state logic runs.
            if(!CheckingIsGrounded())
            {
                yield return null;
                continue;
            }

            //转身逻辑
            if (refInforms.p_dirView != nowSign && nowSign != 0)
            {

                //油墨瘤子(定点)没有转身动画,下面的动画逻辑通常不会被执行，只有机器人垃圾虫子会用到
                //防止转身过程中受到左右的速度影响
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                // x is zeroed first so the turn happens in place.
                funcPlayTurnAnim();
                yield return waitForTurnOver;
                // There is no continue after the turn, so once the waits finish the same pass goes
                // on to the front check and the state switch.
                yield return zeroPone;
            }

            //前方没法走就停一下
            if (!CheckingIsGroundedFront())
            {
                //等待上次判定不会特别久，不用额外维护条件，下一帧直接判定
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                // Only this frame is skipped; the next pass casts the front ray again, and the
                // random timer does not advance while blocked.
                yield return null;
            }
            //开始充电，启动！
            else
            {
                //随机方向的延时
                if (!refInforms.p_enableTrack && delayTimeRandomMove > 3)
                {
                    // Checked before the switch, so the Random case runs in this same frame.
                    refInforms.p_moveState = MobMoveStateGroup.Random;
                }

                switch (refInforms.p_moveState)
                {
                    //正常的移动情况，朝可行范围的目的地移动
                    case MobMoveStateGroup.General:
                        Vector2 dirTarget =(refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        //最终速度为：原始速度 * 倍率
                        float distanceBetween = 1.5f;

                        Vector2 tPos = new Vector2(refInforms.getCurTargetPosition.x, dynamicDir.y);

                        Vector2 genuineDirTarget=refInforms.getCurTargetPosition - refInforms.getCurPosition;
                        // Caps the speed factor at 1 and shrinks it for small gaps: dx 0.4 gives
                        // 0.4, dx 3 gives 1.
                        float clampFigure = Mathf.Min(1f, Mathf.Abs(genuineDirTarget.x));

                        //原目标依旧是玩家(主要还是用于停止的判断,更远才走)
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                        {
                            // Only the sign of dirTarget.x is used, so a height difference does
                            // not slow the chase.
                            refInforms.getMobRigid.velocity = new Vector2
                                (resultVec.x * Mathf.Sign(dirTarget.x) * clampFigure, resultVec.y);
                        }
                        else 
                        {
                            // Within 1.5 units while tracking, the mob retreats from the target at
                            // a fixed 1 unit per second, not scaled by resultVec; e.g. a target to
                            // the right gives x -1.
                            if(refInforms.p_enableTrack)
                            {
                                //射击时如果靠的太近，有个退败的机制，最好调小一点
                                refInforms.getMobRigid.velocity = new Vector2(-Mathf.Sign(dirTarget.x), refInforms.getMobRigid.velocity.y);
                            }
                            else
                            {
                                //到这停下
                                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                            }
                            
                        }

                        //未跟随时累计随机移动的延时
                        if (!refInforms.p_enableTrack && refInforms.connectedPathFindScript != null)
                        {
                            // Counts only untracked frames with a path-find link; it is reset to 0
                            // only in the Random case.
                            delayTimeRandomMove += Time.deltaTime;
                        }
                        break;
                    //靠天
                    case MobMoveStateGroup.Stop:
                        //观赏用的处理（停止状态) 但还是优先制零
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;
                    //抽风
                    case MobMoveStateGroup.Random:
                        delayTimeRandomMove = 0;
                        // Any entry of the list may be chosen, entry 0 included.
                        int value = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                        
                        //随机取一个路点作为目标
                        Vector2 vec1 = refInforms.connectedPathFindScript.allPathBlockList[value].pathPoint;
                        // Replaces the whole located point, x and y, with the chosen path point.
                        refInforms.v_locatedPoint = vec1;

                        // General starts heading for the new point on the next frame.
                        refInforms.p_moveState = MobMoveStateGroup.General;
                        break;
                }
                yield return null;
            }
        }
    }

    public IEnumerator AccelerationMovement()
    {
        // Ends at once; this mob only uses uniform movement.
        yield break;
    }

    //检查地面是否有地形检测，学术化名词“引导向量”
    private bool CheckingIsGrounded()
    {
        // The two rays start one collider width left and right of the leg-calibrated position.
        Vector2 left = Vector2.left * refInforms.getColliderWirth;
        Vector2 right = Vector2.right * refInforms.getColliderWirth;

        //第一个参数表示进行判断的目标点，第二个参数表示进行判断的方向，第三个参数表示检测距离
        bool checkOne=false,checkTwo=false;

        // Casts down for the collider height plus 0.1, so the ray reaches just past the feet.
        checkOne = Physics2D.Raycast(refInforms.getPositionCalibrateToLeg+ left,Vector2.down,
            refInforms.getColliderHeight+0.1f,(int)getLayerMaskInforms.forDefalutGround);
        // A left hit returns at once and the right ray is skipped.
        if (checkOne) return checkOne;

        //当机器人被封印后蹦到一个空气平台出不去
        checkTwo = Physics2D.Raycast(refInforms.getPositionCalibrateToLeg + right,
            Vector2.down, refInforms.getColliderHeight +0.1f,(int)getLayerMaskInforms.forDefalutGround);
        // Reached only when checkOne is false, so the result equals checkTwo.
        return checkOne | checkTwo;
    }

    //射线检查面前是否为平地
    private bool CheckingIsGroundedFront()
    {
        // Starts 1.2 collider widths ahead along getSignForRotationY and casts the collider height
        // plus 0.3 down; a miss means no ground ahead.
        return Physics2D.Raycast(refInforms.getPositionCalibrateToLeg +
            Vector2.right * refInforms.getSignForRotationY * refInforms.getColliderWirth * 1.2f,
        Vector2.down,refInforms.getColliderHeight+0.3f,(int)getLayerMaskInforms.forDefalutGround);
    }

    /// <summary>
    /// Registered in the constructor; clears wait objects and delegates here and in the base class
    /// when refInforms runs its destroy chain.
    /// </summary>
    private void RunDuringDestroy()
    {
        //销毁的时候等待片段置空
        zeroPone = null;

        //解绑动画委托
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;

        mobMoveClearFunc = null;

        //解绑包装函数委托
        funcPlayTurnAnim = null;
        funcIsLoopOverTurnAnim = null;

        //解绑可等待值
        waitForTurnOver = null;
    }
}
