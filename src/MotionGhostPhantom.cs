/*
 * A per-frame coroutine steers a mob in both axes toward a point just past its target by setting
 * the rigidbody velocity directly. It weaves to one side, and a timer flips that side. Each frame
 * it does one of two things. If the mob faces away from the target, it plays a turn through the
 * four injected animation delegates. Otherwise it acts on refInforms.p_moveState: General chases,
 * Stop halts and Random draws a new open path block before returning to General. The speed factor
 * and weave ratio are drawn each time the coroutine starts. The destroy hook registered in the
 * constructor nulls the delegates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionGhostPhantom : MobMoveCollect, IMobMoveCollect
{
    //turn sprite
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    //turn sprite
    public UnionFactorRead.UnionDelegateVoid funcStopTurnAnim;
    //成立後撥放 | ClipTurnGhostPhantom
    public UnionFactorRead.UnionDelegateBool<string> 
    funcCheckLoopTurnAnim;       
    //成立後撥放 | ClipIdleGhostPhantom
    public UnionFactorRead.UnionDelegateBool<string>
    funcCheckLoopIdleAnim;  
    //減速值
    private float valueDecelerate;
    //對於點向量為直線組成
    private float dirRatio;
    #region 表數計算
    //速度比率判斷
    private float deploymentValue
    {
        // Outside the special state this returns the slowdown drawn in UniformVelocityMovement
        // (0.4 to 0.8); inside it, full speed 1. It is read every General frame, so a state change
        // applies on the next frame.
        get
        {
            //非特別狀態
            if(!refInforms.getStateCodeArray[(int)MonsterStateGather.SpecialState])
            {
                return valueDecelerate;
            }
            else
            {
                return 1f;
            }
        }
    }
    //二分值
    private float dirBinaryRandom
    {
        // Int Random.Range excludes its upper bound, so binaryRandom is 0 or 1 and the result is
        // -1 or 1 with equal odds, never 0.
        get
        {
            int binaryRandom = Random.Range(0, 2);
            if(binaryRandom == 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
    //獲取目標點位置
    private Vector2 getTargetPoint
    {
        get
        {
            // Aims 0.1 units beyond the target along the line from the mob. Mob at (0,0) and
            // target (2,0) give (2,0) - 0.1*(-1,0) = (2.1,0).
            return refInforms.getCurTargetPosition - 
            0.1f * (refInforms.getCurPosition - refInforms.getCurTargetPosition).normalized;
        }
    }
    #endregion
    #region fastnull
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    #endregion      
    //構造
    public MotionGhostPhantom(MobAllRefObjectsCollect _ref):base(_ref)
    {
        //預設運作
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        //解構函式
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #region 加速移動
    /// <summary>
    /// Waits one frame and ends, so this mob has no accelerated movement.
    /// </summary>
    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }   
    #endregion
    #region 速度移動
    public IEnumerator UniformVelocityMovement()
    {
        float randomMoveDelay = 0f;
        // Weave side for this run, -1 or 1; the timer in General flips it.
        float binaryRandomValue = dirBinaryRandom;
        //以預設值及滿足條件設定
        float vauleTest = 0;
        //直接賦予值
        valueDecelerate = Random.Range(0.4f,0.8f);
        //直接賦予
        dirRatio = Random.Range(0.5f, 0.8f);
        // Each pass runs either the turn sequence or one switch case, then yields a frame.
        while(true)
        {
            #region 當前感測狀態設定
            //方向向量
            Vector2 dircVector;
            //向目標點
            Vector2 targetPoint = getTargetPoint;
            //距離
            float dirMaginitude;
            //獲取當前目標方向x
            float curTargetViewX = refInforms.v_curViewX;
            // Mathf.Sign returns 1 for zero, so a target straight above or below counts as lying
            // to the right. When this sign differs from p_dirView and the idle clip is looping,
            // the mob does four things in order: it plays the turn clip, waits for it to loop,
            // stops it, and waits for idle again. Velocity is not set during these waits, so it
            // keeps its last value.
            float curViewWillDir = Mathf.Sign(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
            //轉身檢查
            if(refInforms.p_dirView != curViewWillDir && funcCheckLoopIdleAnim("ClipIdleGhostPhantom"))
            {
                //轉身開始
                funcPlayTurnAnim();
                //等待轉身完成
                yield return new WaitUntil(()=>funcCheckLoopTurnAnim("ClipTurnGhostPhantom"));
                //轉身結束
                funcStopTurnAnim();
                //待機狀態到位
                yield return new WaitUntil(()=>funcCheckLoopIdleAnim("ClipIdleGhostPhantom"));
            }
            else
            {
                // Reached only on frames when no turn is needed.
                switch(refInforms.p_moveState)
                {
                    case MobMoveStateGroup.General:
                        #region 移動條件
                        {
                            //方向向量
                            dircVector = (targetPoint - refInforms.getCurPosition);
                            //追逐目標
                            dirMaginitude = Mathf.Min(1f, Mathf.Abs(targetPoint.x - refInforms.getCurPosition.x)
                                                        +Mathf.Abs(targetPoint.y - refInforms.getCurPosition.y));
                            //方向權向量判斷方式
                            vauleTest += Time.deltaTime;
                            // Every 2*dirRatio seconds of General time (1.0 to 1.6 s) the weave
                            // side flips and a new ratio is drawn, so each swing lasts a different
                            // time.
                            if(vauleTest > 2f * dirRatio)
                            {
                                dirRatio = Random.Range(0.5f, 0.8f);
                                vauleTest = 0f;
                                binaryRandomValue *= -1f;
                            }

                            //預設2秒變數
                            if(randomMoveDelay < 2f && !refInforms.p_enableTrack)
                            {
                                // Counts General time while not tracking, and past 2 s switches to
                                // Random. While tracking below 2 s the count holds; only the
                                // Random case resets it.
                                randomMoveDelay += Time.deltaTime;
                            }   
                            //隨機移動
                            else if(randomMoveDelay > 2f)
                            {
                                refInforms.p_moveState = MobMoveStateGroup.Random;
                            }
                            //緩慢加權值，達成以下效果
                            //side -><- dircVector
                            //    \  /
                            //      -
                            Vector2 executionDirc = Vector2.zero;
                            // The perpendicular of dircVector has the same length as dircVector,
                            // so the side weight 2*dirRatio (1.0 to 1.6) rivals the forward weight
                            // 1.5. For dircVector (1,0), side 1 and ratio 0.5 the sum is (1.5,-1),
                            // normalized about (0.83,-0.55). Speed is then scaled by
                            // dirMaginitude, the Manhattan distance capped at 1, so the mob slows
                            // within one unit of targetPoint.
                            executionDirc = 
                            (
                                                            (
                                                                new Vector2(dircVector.y * binaryRandomValue, -dircVector.x * binaryRandomValue) * 2f
                                                                * dirRatio
                                                                + dircVector * 1.5f                                                                
                                                            )
                                                        ).normalized;
                            //持續靠近目標
                            refInforms.getMobRigid.velocity = executionDirc * getIntegMulitiple * dirMaginitude * deploymentValue;
                        }
                        #endregion
                        break;
                    case MobMoveStateGroup.Stop:
                        #region 靜止狀態
                        {
                            // Stop zeroes both axes, because this mob sets y as well as x.
                            refInforms.getMobRigid.velocity = Vector2.zero;
                        }
                        #endregion
                        break;
                    case MobMoveStateGroup.Random:
                        #region 隨機狀態
                        {
                            // Without a path script the state stays Random and velocity keeps its
                            // last value.
                            if(refInforms.connectedPathFindScript != null)
                            {
                                randomMoveDelay = 0f;
                                //隨機進入起始點
                                int pathID = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);
                                // Int Random.Range excludes Count, so any block index can be
                                // drawn. The timer restarts from 0.
                                refInforms.v_locatedPoint = refInforms.connectedPathFindScript.allNonePathBlockList[pathID].pathPoint;
                                //進入模式
                                refInforms.p_moveState = MobMoveStateGroup.General;
                            }
                        }
                        #endregion
                        break;                    
                }
            }
            #endregion
            yield return null;
        }
    }  
    #endregion
    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy in the constructor. It nulls the inherited delegate fields, the
    /// wait object and this class's animation delegates.
    /// </summary>
    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        zeroPone = null;
        funcPlayTurnAnim = null;
        funcStopTurnAnim = null;
        funcCheckLoopIdleAnim = null;
        funcCheckLoopTurnAnim = null;
    }
    #endregion    
}
