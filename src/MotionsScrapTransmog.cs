/*
 * Drives a mob's horizontal movement and animation number from a per-frame coroutine, with speed
 * scaled by the owner's speedAccerlate delegate. Airborne frames set animation 2 and leave
 * velocity alone. A view-direction change sets animation 0, clears v_tokenTurn, plays refInforms'
 * turn animation and waits until FuncIsLoopEndTurnAnim returns true, then carries on within the
 * same pass. General chases the target to within 0.8 units using animation 1, and otherwise damps
 * x and uses 0. Stop zeros x, and Random shifts the located point by 2.5 units within the
 * path-find area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;
using DG.Tweening;

public class MotionsScrapTransmog : MobMoveCollect,IMobMoveCollect
{
    private float blockVelocity
    {
        get
        {
            // While the first state code flag is false, each read returns a new random factor from
            // 0.5 to 1; otherwise 1.
            if (!refInforms.getStateCodeArray[0]) //瞄准状态已经取消了
                return UnityEngine.Random.Range(0.5f, 1f);
            else
                return 1;
        }
    }
    /// <summary>
    /// E.g. multiple 2, acceleration 1.5 and factor 1 give x = 3; y copies the current vertical
    /// velocity.
    /// </summary>
    private Vector2 resultVec => new Vector2(
       getIntegMulitiple * speedAccerlate() * blockVelocity,
       refInforms.getMobRigid.velocity.y
    );
    //判断转身结束的委托
    public UnionDelegateBool FuncIsLoopEndTurnAnim;
    //速度增量委托
    public UnionDelegateFloat speedAccerlate;

    /// <summary>
    /// Receives 2 while airborne, 1 while walking, and 0 when turning, close to the target or
    /// stopped.
    /// </summary>
    public UnionDelegateVoid<int> funcSetAnimNumber;

    //判断转身结束的句柄
    private CustomWaitUntil waitForTurnOver=new CustomWaitUntil();
    public MotionsScrapTransmog(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // The lambda reads FuncIsLoopEndTurnAnim when polled, so it may be assigned after
        // construction; the turn wait ends on this delegate rather than on v_tokenTurn.
        CustomWaitUntil.AssighCondition(waitForTurnOver,
            () => FuncIsLoopEndTurnAnim()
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
            // Velocity is not changed while airborne, so horizontal momentum carries over.
            if (!refInforms.v_curStand)
            {
                //拥有速度增量需要重设动画
                funcSetAnimNumber(2);
                //等待下一帧
                yield return null;
                continue;
            }
            else
            {
                int distanceNumber = UnityEngine.Random.Range(0, 8);

                //获取算出来的视角朝向
                int getCalcDirView = (int)refInforms.v_curViewX;

                //方向不同就开始执行转身逻辑
                if(refInforms.p_dirView != getCalcDirView && getCalcDirView!=0)
                {
                    //转身需要重设
                    funcSetAnimNumber(0);

                    //转身开始转不需要重设为对应模式
                    refInforms.v_tokenTurn=false;
                    // Only a nonzero computed direction that differs from p_dirView reaches this;
                    // 0 never does.
                    refInforms.funcPlayTurnAnim();
                    // x is zeroed after the animation call, so the turn happens in place.
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                    //转身完成后才恢复为对应模式
                    yield return waitForTurnOver;
                }

                //逻辑同大怪，未跟随时才会随机移动
                if (randomDirDelayTime > 3f && refInforms.connectedPathFindScript != null && !refInforms.p_enableTrack)
                {
                    // Needs more than 3 s untracked and a path-find link; randomDirDelayTime is a
                    // local, so it starts at 0 whenever the coroutine starts.
                    refInforms.p_moveState = MobMoveStateGroup.Random;
                    randomDirDelayTime = 0;
                }

                switch (refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        //一般地追逐玩家，保持0.8f的距离

                        Vector2 dirTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                        //最终速度为：原始速度 * 策划申请的倍率
                        float distanceBetween = 0.8f;

                        //如果距离大于0.8f，就以速度向目标点补充
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > distanceBetween)
                        {
                            // Speed takes only the sign of the x direction, so a height
                            // difference does not slow the horizontal chase.
                            refInforms.getMobRigid.velocity =new Vector2
                                (resultVec.x * Mathf.Sign(dirTarget.x), resultVec.y);

                            //行走状态
                            funcSetAnimNumber(1);
                        }
                        //否则和目标保持速度为0，防止弹簧效应
                        else
                        {
                            //重设为攻击状态
                            funcSetAnimNumber(0);

                            // Each close frame keeps 20% of the x speed, so 5 becomes 1, then 0.2,
                            // approaching zero without a hard stop.
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x * 0.2f, resultVec.y);
                        }

                        //未跟随时才会随机移动
                        if (!refInforms.p_enableTrack)
                        {
                            // Counts while untracked even without a path-find link, though the
                            // switch to Random needs one.
                            randomDirDelayTime += UnityEngine.Time.deltaTime;
                        }
                        break;
                    case MobMoveStateGroup.Stop:
                        //停止状态
                        refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                        // Stop sets the animation to 0 as well as zeroing x.
                        funcSetAnimNumber(0);
                        break;
                    case MobMoveStateGroup.Random:
                        //随机方向，可视范围里2-3个Cube的距离(这一块实现有点奇怪，随机获取了一个值，然后决定是左还是右，和大怪不一样)
                        if(refInforms.connectedPathFindScript!=null)
                        {
                            // Ints -2 to 1; 0 and 1 add 2.5, -2 and -1 subtract 2.5.
                            int value = UnityEngine.Random.Range(-2, 2);

                            Vector2 vec1 = refInforms.v_locatedPoint;
                            vec1.x += value >= 0 ? 2.5f : -2.5f;
                            Vector2 outVec = vec1 - (Vector2)refInforms.connectedPathFindScript.transform.position;
                            // The new x is kept only within half the path-find object's localScale
                            // from its position on both axes.
                            if (Mathf.Abs(outVec.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5
                                && Mathf.Abs(outVec.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                            {
                                refInforms.v_locatedPoint.x=vec1.x;
                            }

                            // Reached only with a path-find link; otherwise the state stays
                            // Random.
                            refInforms.p_moveState=MobMoveStateGroup.General;
                        }
                        break;
                }
                // One frame per pass, including after a turn.
                yield return null;
            }
        }
    }

    //加速移动下的速度实现
    public IEnumerator AccelerationMovement()
    {
        // Yields one frame and ends.
        yield return null;
    }

    //销毁时执行的委托
    private void RunDuringDestroy()
    {
        // Registered in the constructor; clears the delegates and the wait when refInforms runs
        // its destroy chain.
        speedAccerlate=null;

        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;

        mobMoveClearFunc = null;

        FuncIsLoopEndTurnAnim = null;

        //解绑可等待值
        waitForTurnOver = null;

        funcSetAnimNumber=null;
    }
}
