/*
 * A per-frame coroutine steers a mob toward its target, but only while it is more than 3.5 units
 * away. The heading weights the target direction two to one over its upward perpendicular. Within
 * that range, General leaves the velocity as it was. Track follows p_dirTrack and Stop halts
 * horizontally. After 3 s of untracked General time the mob draws a random path edge into
 * v_locatedPoint and returns to General. The speed factor slowValue is drawn at each coroutine
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionStatueGazer : MobMoveCollect, IMobMoveCollect
{
    private float slowValue;
    //delay time for random state to track state
    private float delayTimeRandomMove;

    /// <summary>
    /// Full speed 1 in the special state; otherwise slowValue (0.5 to 0.8).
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
				return slowValue;
			}
		}
	}
    //回傳速度比值
    public UnionFactorRead.UnionDelegateFloat funcGetSpeedRatio;

    #region function簡潔用變數
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    #endregion
    public MotionStatueGazer(MobAllRefObjectsCollect _ref):base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.4f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 速度移動
    public IEnumerator UniformVelocityMovement()
    {
        // Drawn once per coroutine start, so restarting the coroutine changes the speed.
        slowValue = Random.Range(0.5f,0.8f);
        //防呆
        {
            //為了保證地板對齊需要至少兩frame
            yield return null;
            yield return null;
        }
        while(true)
        {
            #region 當前感測狀態設定
            switch(refInforms.p_moveState)
            {
                // For direction (1,0): upward perpendicular (0,1) plus 2*(1,0) gives (2,1),
                // normalized about (0.89,0.45). Each axis is then scaled by its distance to the
                // point 3.5 units from the target on the mob's side, capped at 1.
                case MobMoveStateGroup.General:
                    #region 移動條件
                    {
                        //直線長
                        float lineLength =   3.5f;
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
                        // Both areas carry the factor dx², so default exceeds vertical exactly
                        // when the target is farther than 3.5; when dx or dy is 0 both are 0.
                        // There is no else branch, so in range, or on a zero axis, the velocity
                        // keeps its last value.
                        float curDefaultArea = FigureExtendForVectors(modifyVectorForHorizon,initPosToTargetVector);
                        //方向依照向量設定
                        Vector2 dirVec = GetVerticalVector();
                        //賦予值        
                        dirVec = (dirVec.normalized + dircVector * 2).normalized;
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

                        //預設3秒變數
                        if(delayTimeRandomMove < 3f && !refInforms.p_enableTrack)
                        {
                            // Advances only while not tracking. At 3 s it resets and the state
                            // becomes Random.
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
                        refInforms.getMobRigid.velocity = new Vector2
                                                        (
                                                            0,
                                                            refInforms.getMobRigid.velocity.y
                                                        );
                    }
                    #endregion
                    break;
                // Track follows p_dirTrack with the same speed factor.
                case MobMoveStateGroup.Track:
                    #region 追逐狀態
                    {
                        //方向向量
                        refInforms.getMobRigid.velocity = refInforms.p_dirTrack * getIntegMulitiple * limitVelocityXForState;
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Random:
                    #region 隨機狀態
                    {
                        {
                            delayTimeRandomMove = 0;
                            // Any listPathEdge index can be drawn, since int Random.Range excludes
                            // Count; the timer restarts.
                            int pathID = Random.Range(0, refInforms.connectedPathFindScript.listPathEdge.Count);
                            refInforms.v_locatedPoint = refInforms.connectedPathFindScript.listPathEdge[pathID].pathPoint;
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
        yield break;
    }
    #endregion

    /// <summary>
    /// Returns the unit perpendicular of the target direction with the larger y. With the target
    /// straight above or below, both y values are 0 and the current velocity is returned, which
    /// General then normalizes.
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
        // Absolute 2D cross product, the parallelogram area of the two vectors.
        return Mathf.Abs(Mathf.Abs(_vec1.x * _vec2.y - _vec1.y * _vec2.x));
    }

    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy; nulls the wait object, the inherited delegate fields and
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
