/*
 * A per-frame coroutine moves a mob relative to a standoff point 7.5 units from its target. Two
 * cross-product areas choose between closing in and moving with x mirrored at half speed. Track
 * state is handled in fixed steps instead. The coroutine sets availableFixedUpdate each frame, and
 * RunFixedUpdate, added to funcFixedUpdate in the constructor, reads it and drives the mob toward
 * the player at a fixed speed. After 3 s of untracked General time the mob draws a random open
 * path block into v_locatedPoint and returns to General.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionGhostReaper : MobMoveCollect, IMobMoveCollect
{
	private float acceler;
    //delay time for random state to track state
    private float delayTimeRandomMove;
	
    /// <summary>
    /// Speed factor: full (1) in the special state, 0.4 otherwise.
    /// </summary>
    private float limitVelocityXForState
	{
		get
		{
			//特別狀態，都會限制速度
			if(refInforms.getStateCodeArray[(int)MonsterStateGather.SpecialState])
			{
				return 1;
			}
			//一般狀態
			else
			{
				return 0.4f;
			}
		}
	}
    //回傳速度比值
    public UnionFactorRead.UnionDelegateFloat funcGetSpeedRatio;
    /// <summary>
    /// Cleared at the start of each coroutine frame and set only by the Track case, so fixed steps
    /// act only after a frame spent in Track.
    /// </summary>
    private bool availableFixedUpdate;
    #region function簡潔用變數
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    #endregion
    public MotionGhostReaper(MobAllRefObjectsCollect _ref):base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.4f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        funcFixedUpdate += RunFixedUpdate;
    }
    #region 速度移動
    public IEnumerator UniformVelocityMovement()
    {
        acceler = Random.Range(2f , 2.5f);
        //防呆
        {
            //為了保證地板對齊需要至少兩frame
            yield return null;
            yield return null;
        }
        while(true)
        {
            availableFixedUpdate = false;
            #region 當前感測狀態設定
            switch(refInforms.p_moveState)
            {
                // The heading is the unit target direction plus its upward perpendicular, 45°
                // between them in the usual case. Each axis is then scaled by its distance to
                // target + HorizonCurStandardVector, capped at 1. That point lies 7.5 units from
                // the target on the mob's side, so the mob slows near it.
                case MobMoveStateGroup.General:
                    #region 移動條件
                    {
                        //直線長
                        float lineLength =   7.5f;
                        //横坐標距離
                        float cosValue = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
                        //方向向量
                        Vector2 dircVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        //初始位與目標向量
                        Vector2 initPosToTargetVector = (refInforms.getCurPosition-refInforms.getCurTargetPosition);
                        //最終標準向量
                        Vector2 HorizonCurStandardVector = (initPosToTargetVector).normalized * lineLength;
                        //修正向量
                        Vector2 modifyVectorForHorizon = (refInforms.getCurPosition-refInforms.getCurTargetPosition)*Vector2.right * cosValue;
                        //交錯平行四邊型面積
                        float curVerticalArea = FigureExtendForVectors(modifyVectorForHorizon,HorizonCurStandardVector);
                        // Both areas share the factor dx², so default exceeds vertical exactly
                        // when the distance is over lineLength. Example: mob (0,0) and target
                        // (3,4) give modify (-9,0) and standard (-4.5,-6), so default 36 <
                        // vertical 54, since 5 < 7.5. When dx or dy is 0 both areas are 0, neither
                        // branch runs and velocity is kept.
                        float curDefaultArea = FigureExtendForVectors(modifyVectorForHorizon,initPosToTargetVector);
                        //方向依照向量設定
                        Vector2 dirVec = GetVerticalVector();
                        //賦予值        
                        dirVec = dirVec.normalized + dircVector;
                        //最終設定
                        Vector2 executionDirc = dirVec;
                        //歸位到1
                        Vector2 unitDircVector = executionDirc.normalized;
                        //計算x座標下根號
                        float distancePointX = Mathf.Min(1f, Mathf.Abs(refInforms.getCurTargetPosition.x + HorizonCurStandardVector.x - refInforms.getCurPosition.x));
                        //計算y座標下根號
                        float distancePointY = Mathf.Min(1f, Mathf.Abs(refInforms.getCurTargetPosition.y + HorizonCurStandardVector.y - refInforms.getCurPosition.y));
                        //賦予值 
                        unitDircVector =new Vector2(unitDircVector.x * distancePointX, unitDircVector.y * distancePointY);
                        //init <- line > default；means line projector has extented near of much.
                        if(curDefaultArea > curVerticalArea)
                        {                         
                            //持續靠近目標 ControlDistance * ControlSpeed
                            refInforms.getMobRigid.velocity = unitDircVector * getIntegMulitiple * limitVelocityXForState;
                        }
                        //init > line <- default；means line 超越 line，新切方向
                        else if(curDefaultArea < curVerticalArea)
                        {
                            // Inside 7.5 units x is mirrored, y is kept and speed halves. Unit
                            // (0.6,0.8) becomes (-0.6,0.8) times half speed.
                            refInforms.getMobRigid.velocity = new Vector2
                                                        (
                                                            -unitDircVector.x,
                                                            unitDircVector.y
                                                        ) * getIntegMulitiple *   limitVelocityXForState * 0.5f;
                        }
                        //預設3秒變數
                        if(delayTimeRandomMove < 3f && !refInforms.p_enableTrack)
                        {
                            // Advances only while not tracking. At 3 s it resets and the state
                            // becomes Random; while tracking it just holds.
                            delayTimeRandomMove += Time.deltaTime;
                        }   
                        //隨機移動
                        else if(!refInforms.p_enableTrack)
                        {
                            delayTimeRandomMove = 0;
                            //切換狀態
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Stop:
                    #region 靜止狀態
                    {
                        // y is kept so gravity still acts; only horizontal motion stops.
                        refInforms.getMobRigid.velocity = new Vector2
                                                        (
                                                            0,
                                                            refInforms.getMobRigid.velocity.y
                                                        );
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Track:
                    #region 追逐狀態
                    {
                        // Sets no velocity; RunFixedUpdate moves the mob while this flag is set.
                        availableFixedUpdate = true;
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Random:
                    #region 隨機狀態
                    {
                        {
                            delayTimeRandomMove = 0;
                            // Int Random.Range excludes Count, so any index of
                            // allNonePathBlockList can be drawn.
                            int pathID = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);
                            refInforms.v_locatedPoint = refInforms.connectedPathFindScript.allNonePathBlockList[pathID].pathPoint;
                            refInforms.p_moveState = MobMoveStateGroup.General;
                        }
                    }
                    #endregion
                    break;                    
            }
            #endregion
            yield return null;
        }
    }   

    #endregion

    #region 加速移動
    public IEnumerator AccelerationMovement()
    {
        // Ends at once: no accelerated movement.
        yield break;
    }
    #endregion

    /// <summary>
    /// Returns the unit perpendicular of the target direction that has the larger y. For direction
    /// (1,0) the candidates are (0,1) and (0,-1), so it returns (0,1). With the target straight
    /// above or below, both y values are 0 and the current velocity is returned instead.
    /// </summary>
    private Vector2 GetVerticalVector()
    {
        //方向向量
        Vector2 dircVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        //標準向量
        Vector2 StandardVector = new Vector2(-dircVector.y,dircVector.x);        
        Vector2 StandardVector02 = new Vector2(dircVector.y,-dircVector.x);
        //yy
        if(StandardVector.y > StandardVector02.y)
        {
            return StandardVector;
        }
        else if(StandardVector.y < StandardVector02.y)
        {
            return StandardVector02;
        }
        //yn
        else
        {
            return new Vector2(refInforms.getVelocityX, refInforms.getVelocityY);
        }
    }

    //向量外積
    private float FigureExtendForVectors(Vector2 _vec1, Vector2 _vec2)
    {
        // Absolute 2D cross product, the area of the parallelogram the two vectors span.
        return Mathf.Abs(Mathf.Abs(_vec1.x * _vec2.y - _vec1.y * _vec2.x));
    }

    private void RunFixedUpdate()
    {
        if(availableFixedUpdate)
        {
            // Aims half a unit above the player's transform. While getNormToTaget exceeds 1 it
            // moves there at 30 units per second; otherwise it stops and snaps onto the point.
            Vector2 destination = (Vector2)UnionFactorRead.player.transform.position + Vector2.up * 0.5f;
            if(refInforms.getNormToTaget > 1f)
            {
                refInforms.getMobRigid.velocity = (destination - refInforms.getCurPosition).normalized * 30f;
            }
            else
            {
                refInforms.getMobRigid.velocity = Vector2.zero;
                refInforms.getMobObject.transform.position = destination;
            }
        }
    }
    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy. It nulls the wait object, the inherited delegate fields and
    /// funcGetSpeedRatio.
    /// </summary>
    private void RunDuringDestroy()
    {
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        funcGetSpeedRatio = null;
    }
    #endregion    
}
