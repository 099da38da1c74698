/*
 * Steers a mob's horizontal velocity from a per-frame coroutine that checks standing, then facing,
 * then ground ahead before acting on p_moveState. A turn starts when the sign of getDirTarget.x
 * differs from getSignForRotationY. It zeros x, plays the turn, waits until funcIsLoopOverTurn
 * reports the turn clip done, stops it, then waits until funcIsLoopingIdle reports the idle clip.
 * While tracking, the mob keeps creeping in the last recorded direction instead of stopping, and
 * halts if no ground lies ahead. Untracked, it stops within 0.3 units and after 3 s shifts its
 * located point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;
using DG.Tweening;

public class MotionsScrapPrick : MobMoveCollect,IMobMoveCollect
{
    /// <summary>
    /// 1 while the first state code flag is true, halved to 0.5 otherwise.
    /// </summary>
    private float limitVelocityXForState
    {
        get
        {
            if (refInforms.getStateCodeArray[0]) //敌人活着
                return 1f;
            else
                return 0.5f;
        }
    }
    /// <summary>
    /// y copies the current vertical velocity, so every assignment using resultVec.y leaves falling
    /// unchanged.
    /// </summary>
    private Vector2 resultVec => new Vector2(
        getIntegMulitiple * limitVelocityXForState,
        refInforms.getMobRigid.velocity.y
    );
    //下方动画需使用的包装函数
    public UnionDelegateVoid funcPlayTurnAnim;
    /// <summary>
    /// Called right after the turn wait ends, before the idle wait begins.
    /// </summary>
    public UnionDelegateVoid funcStopTurnAnim;
    //下方动画检查需使用的包装
    public UnionDelegateBool<string> funcIsLoopOverTurn;
    /// <summary>
    /// Receives the idle clip name and is polled by waitForLoopingIdle until it returns true.
    /// </summary>
    public UnionDelegateBool<string> funcIsLoopingIdle;

    //随机方向的延时
    private float delayTimeRandomMove;
    //记录的移动方向
    private float recentDir;

    /// <summary>
    /// Set to 0.1 s in the constructor.
    /// </summary>
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();

    //传送门两帧后开始检测运动传入的判断条件
    private CustomWaitUntil waitForTurnOver = new CustomWaitUntil();
    /// <summary>
    /// Polled with the idle clip name; the turn branch waits on it after the turn clip finishes.
    /// </summary>
    private CustomWaitUntil waitForLoopingIdle = new CustomWaitUntil();

    //传入ref
    public MotionsScrapPrick (MobAllRefObjectsCollect _ref) : base(_ref)
    {
        //初始化等待0.1秒片段（防止脱轨）
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);

        //等待转身结束
        CustomWaitUntil.AssighCondition(waitForTurnOver,
            () => funcIsLoopOverTurn("PrickScrapTurnClip")
        );
        //等待闲置的动画结束
        CustomWaitUntil.AssighCondition(waitForLoopingIdle,
            () => funcIsLoopingIdle("PrickScrapIdleClip")
        );

        //添加对象销毁时执行的委托链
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
            //指向目标的方向
            Vector2 dirTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

            // Mathf.Sign returns 1 for 0, so in the facing check below a target straight above or
            // below counts as being to the right.
            if (!refInforms.v_curStand)
            {
                //着地状态不为真就把x轴速度制零
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                //等待下一帧
                yield return null;
            }
            //转身逻辑
            else if (Mathf.Sign(refInforms.getDirTarget.x) != refInforms.getSignForRotationY)
            {
                //进行转身，优先制零x轴速度
                refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);

                //播放转身动画
                funcPlayTurnAnim();

                //等待转身动画
                yield return waitForTurnOver;
                //再让动画停下来
                funcStopTurnAnim();

                //重新加载闲置动画，怪物的闲置动画是为了防止拿刀左右晃而设
                yield return waitForLoopingIdle;
            }
            else
            {
                //是不是锁定敌人不影响这块，只是随机和锁人的区别
                //判断是否结束了追踪，且追踪结束超过了3秒
                if (!refInforms.p_enableTrack && delayTimeRandomMove > 3f)
                {
                    //变为随机移动
                    refInforms.p_moveState = MobMoveStateGroup.Random;
                }

                // The ground-ahead ray is cast only while tracking; untracked movement skips it.
                if (refInforms.p_enableTrack && !CheckingIsGroundedFront())
                {
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    // Only x is zeroed and the switch is skipped for this frame, so the random
                    // timer pauses.
                    yield return null;
                }
                else
                {
                    switch (refInforms.p_moveState)
                    {
                        case MobMoveStateGroup.General:
                            //一般追踪逻辑
                            float distanceBetween = 0.3f;

                            // Untracked: the mob moves at full speed while more than 0.3 units
                            // away in x and stops once within that range.
                            if (!refInforms.p_enableTrack)//按理来说这里通的，和下面检测没差别
                            {
                                //检测当前x位置是否和目标位置差值小于0.3f
                                if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                                {
                                    refInforms.getMobRigid.velocity = new Vector2
                                        (resultVec.x * Mathf.Sign(dirTarget.x), resultVec.y);
                                }
                                else
                                {
                                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                                }
                            }
                            else if (refInforms.p_enableTrack)
                            {
                                //跟上目标后的逻辑
                                if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                                {
                                    //朝记录向量进发
                                    recentDir = Mathf.Sign(dirTarget.x);
                                    // recentDir is updated only while farther than 0.3 units;
                                    // inside that range the mob keeps moving at 0.7 of resultVec.x
                                    // in the last direction, e.g. speed 2 gives 1.4. recentDir
                                    // starts at 0, so before any update this produces no motion.
                                    refInforms.getMobRigid.velocity = new Vector2(resultVec.x * recentDir, resultVec.y);
                                }
                                else
                                {
                                    //刹车朝记录方向稍微走一下
                                    refInforms.getMobRigid.velocity = new Vector2(recentDir * resultVec.x * 0.7f, resultVec.y);
                                }
                            }

                            //未跟随时累计随机移动的延时
                            if (!refInforms.p_enableTrack && refInforms.connectedPathFindScript != null)
                            {
                                // Accumulates only while untracked with a path-find link; the
                                // Random case resets it.
                                delayTimeRandomMove += UnityEngine.Time.deltaTime;
                            }
                            break;
                        case MobMoveStateGroup.Stop:
                            //观赏用的处理（停止状态) 但还是优先制零
                            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                            break;
                        case MobMoveStateGroup.Random:
                            // Clearing the timer first means another 3 s of untracked chasing must
                            // pass before the next random shift.
                            delayTimeRandomMove = 0;

                            //随机位置范围-2,2
                            int value = UnityEngine.Random.Range(-2, 2);

                            // Random.Range(-2, 2) on ints returns -2 to 1; 0 and 1 step right by
                            // 1, -2 and -1 step left, so each side has equal odds.
                            Vector2 vec = refInforms.v_locatedPoint;
                            //给随机数作出偏移量
                            vec.x += value >= 0 ? 1 : -1;
                            //代入查找
                            Vector2 outVec = vec - (Vector2)refInforms.connectedPathFindScript.transform.position;

                            //检查目标位置是否在横轴和纵轴的范围内
                            if (Mathf.Abs(outVec.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5
                                && Mathf.Abs(outVec.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                            {
                                // Accepted only inside the box given by the path-find object's
                                // position and half its localScale; e.g. scale 8 allows up to 4
                                // either side.
                                refInforms.v_locatedPoint.x = vec.x;
                            }

                            //记录好后就开始一般追逐
                            refInforms.p_moveState = MobMoveStateGroup.General;
                            // Returns to General even when the step was rejected, so the mob keeps
                            // its old point.
                            break;
                    }
                    // Ends the frame for every switch case.
                    yield return null;
                }
            }
        }
    }

    //加速移动下的速度实现
    public IEnumerator AccelerationMovement()
    {
        // Ends immediately; only uniform movement is implemented.
        yield break;
    }

    //射线检查面前是否为平地
    private bool CheckingIsGroundedFront()
    {
        // Starts from getCurPosition, 1.2 collider widths ahead on the facing side, and casts the
        // collider height plus 0.3 down on the default ground layer.
        return Physics2D.Raycast(refInforms.getCurPosition +
            Vector2.right * refInforms.getSignForRotationY * refInforms.getColliderWirth * 1.2f,
        Vector2.down, refInforms.getColliderHeight + 0.3f, (int)getLayerMaskInforms.forDefalutGround);
    }

    //销毁时执行的委托
    private void RunDuringDestroy()
    {
        //销毁的时候等待片段置空
        zeroPone = null;

        //解绑动画委托
        jumpAnimRunFunc = null;
        // Runs from refInforms' destroy chain; clears base-class and local delegates and the wait
        // objects.
        turnAnimRunFunc = null;

        //解绑包装函数委托
        funcPlayTurnAnim = null;
        funcStopTurnAnim = null;
        funcIsLoopOverTurn = null;
        funcIsLoopingIdle = null;

        //解绑可等待值
        waitForLoopingIdle = null;
        waitForTurnOver = null;

        //解绑功能运行状态切换函数
        mobMoveClearFunc = null;
    }
}
