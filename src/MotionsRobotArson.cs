/*
 * Drives a mob's horizontal movement from a coroutine that sets the rigidbody's x velocity once
 * per frame and keeps its y velocity. Each pass stops the mob while it is not standing. When the
 * computed view direction changes, it plays a turn and waits for the funcIsLoopOverTurn signal
 * plus 0.1 s. Otherwise it acts on refInforms.p_moveState: General chases the target's x, Track
 * runs along the facing sign, Stop halts, and Random nudges the located point before returning to
 * General. The owner assigns the public delegates, and RunDuringDestroy drops them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static UnionFactorRead;

public class MotionsRobotArson : MobMoveCollect,IMobMoveCollect
{
    /// <summary>
    /// Horizontal speed factor: 1 while the first state code flag is true, 0.5 otherwise, so a flag
    /// change halves or restores chase and track speed on the next frame.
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
    /// Recomputed on every read; e.g. multiple 2, flag false (0.5) and a speed figure of 3 give x =
    /// 3, while y copies the current vertical velocity so falling and jumps are untouched.
    /// </summary>
    private Vector2 resultVec => new Vector2(
        getIntegMulitiple * limitVelocityXForState * funcGetSpeedFigures(),
        refInforms.getMobRigid.velocity.y
    );

    /// <summary>
    /// Polled by waitUntilSignalTurn on each frame of a turn; the wait ends once it returns true.
    /// </summary>
    public UnionDelegateBool funcIsLoopOverTurn;

    /// <summary>
    /// Called on every read of resultVec, so the speed can change frame by frame.
    /// </summary>
    public UnionDelegateFloat funcGetSpeedFigures;

    /// <summary>
    /// Receives 0 on frames where the x velocity is zeroed for standing or turning, and 1 while
    /// chasing or tracking.
    /// </summary>
    public UnionDelegateVoid<int> funcSetAnim;

    public UnionDelegateVoid funcStopTurnAnim;

    //等待0.1f段
    private CustomWaitForSeconds waitDelayWhenTurn = new CustomWaitForSeconds();

    //等待转身结束
    private CustomWaitUntil waitUntilSignalTurn = new CustomWaitUntil();

    //随机方向的延时
    private float delayTimeRandomMove;

    /// <summary>
    /// The lambda reads funcIsLoopOverTurn at poll time rather than now, so the delegate may be
    /// assigned after construction.
    /// </summary>
    public MotionsRobotArson(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(waitDelayWhenTurn, 0.1f);

        CustomWaitUntil.AssighCondition(waitUntilSignalTurn,
            () => funcIsLoopOverTurn()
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

        //传送门第二帧开始工作
        while (true)
        {
            //不着地就停下
            if (!refInforms.v_curStand)
            {
                funcSetAnim(0);
                // Only x is zeroed, leaving the fall speed alone; the move state is not processed
                // until the mob stands again.
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else
            {
                //获取计算出来的视角朝向
                int getCalcDirView = (int)refInforms.v_curViewX;

                //转身逻辑
                if (refInforms.p_dirView != getCalcDirView && getCalcDirView != 0)
                {
                    // v_curViewX is truncated to int, and 0 never starts a turn; e.g. p_dirView 1
                    // with v_curViewX -1 turns, but with 0 it does not.
                    funcSetAnim(0);
                    //播放转身动画
                    refInforms.funcPlayTurnAnim();

                    //制零初速
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    //等待转身结束
                    yield return waitUntilSignalTurn;
                    //停转身动画
                    funcStopTurnAnim();
                    //等0.1
                    yield return waitDelayWhenTurn;
                    // Skips the state switch and the end-of-frame yield, since this pass already
                    // yielded through both waits; the next pass re-reads the view direction.
                    continue;
                }

                switch (refInforms.p_moveState)
                {
                    //正常的移动情况，朝可行范围的目的地移动
                    case MobMoveStateGroup.General:
                        {
                            // Because the vector is normalized, a vertical offset slows the chase:
                            // a target 3 right and 4 up gives x 0.6, so the mob moves at 0.6 of
                            // resultVec.x.
                            Vector2 dirTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                            //最终速度为：原始速度 * 趣味性（人机）申请的倍率
                            float distanceBetween = 1.5f;

                            //如果距离大于距离限制，就以速度向目标点补充
                            if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                            {
                                //移动动画
                                funcSetAnim(1);
                                //运动物体速度
                                refInforms.getMobRigid.velocity = new Vector2(resultVec.x * dirTarget.x, resultVec.y);
                            }
                            //否则和目标保持速度为0，防止弹簧效应
                            else
                            {
                                funcSetAnim(0);
                                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                            }
                        }

                        //未跟随超过3秒就随机移动
                        if (!refInforms.p_enableTrack && delayTimeRandomMove > 3)
                        {
                            // The timer only counts while untracked and linked to a path-find
                            // area, so after more than 3 s the next frame runs the Random case.
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                        else
                        {
                            //统计追逐
                            if (!refInforms.p_enableTrack && refInforms.connectedPathFindScript != null)
                            {
                                // Not reset here; only the Random case clears it, so time from
                                // separate untracked spells adds up.
                                delayTimeRandomMove += UnityEngine.Time.deltaTime;
                            }
                        }
                        break;
                    case MobMoveStateGroup.Track:
                        funcSetAnim(1);
                        // Direction comes from getSignForRotationY, not from the target, so the
                        // mob runs the way it faces at full resultVec.x.
                        refInforms.getMobRigid.velocity = new Vector2(resultVec.x * refInforms.getSignForRotationY, resultVec.y);
                        break;
                    //靠天
                    case MobMoveStateGroup.Stop:
                        //观赏用的处理（停止状态) 但还是优先制零
                        refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                        break;
                    //抽风
                    case MobMoveStateGroup.Random:
                        delayTimeRandomMove = 0;
                        // The float range includes both ends; a value of 0 or more steps right by
                        // 1, a negative value steps left.
                        float value = UnityEngine.Random.Range(-1f, 1f);
                        Vector2 vec1 = refInforms.v_locatedPoint;

                        vec1.x += value >= 0 ? 1 : -1;
                        // The path-find object's position and half its localScale form a box; e.g.
                        // localScale.x 10 accepts a new x only if it lies within 5 of the centre.
                        Vector2 outVec = vec1 - (Vector2)refInforms.connectedPathFindScript.transform.position;

                        if (Mathf.Abs(outVec.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5
                            && Mathf.Abs(outVec.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                        {
                            // Only x changes, and a rejected step leaves the point unchanged while
                            // the state still returns to General.
                            refInforms.v_locatedPoint.x = vec1.x;
                        }

                        //记录好后就开始一般追逐
                        refInforms.p_moveState = MobMoveStateGroup.General;
                        break;
                }
                // One physics update per frame for every state handled in the switch.
                yield return null;
            }
        }
    }

    public IEnumerator AccelerationMovement()
    {
        // Ends immediately; uniform movement is the only behaviour.
        yield break;
    }

    /// <summary>
    /// Runs from refInforms' destroy chain and clears delegates and wait objects here and in the
    /// base class.
    /// </summary>
    private void RunDuringDestroy()
    {

        //解绑动画委托
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;

        mobMoveClearFunc = null;

        //解绑可等待值
        waitDelayWhenTurn = null;
        waitUntilSignalTurn = null;

        //解绑包装函数委托
        funcIsLoopOverTurn = null;
        funcSetAnim = null; funcStopTurnAnim = null;
    }
}
