/*
 * A per-frame coroutine moves a mob that keeps facing its target and, while tracking, tilts to
 * point at it. In General it weaves sideways while approaching until 5 units away and backs off at
 * half speed inside that range. A perpendicular raycast that hits flips the weave side, at most
 * once per 0.8 s. Track follows p_dirTrack and Stop halts horizontally. After 2 s in General
 * without tracking, it draws a random path edge into v_locatedPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionStatueArm : MobMoveCollect, IMobMoveCollect
{
    //減速值
    private float valueDecelerate;
    //方向比率
    private float dirRatio;
    //給予此值，藉以限制射線密度以加強效能
    private float rayCycle;
    #region 表數計算
    //速度比率判斷
    private float limitVelocityXForState
    {
        // Full speed 1 in the special state; otherwise valueDecelerate, which
        // UniformVelocityMovement sets to 0.5.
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
        // Mathf.Sign returns 1 for 0, so the result is -1 or 1.
        get
        {
            //移除數值0
            return Mathf.Sign(Random.Range(-0.1f, 0.1f));
        }
    }
    #endregion

    public MotionStatueArm(MobAllRefObjectsCollect _ref):base(_ref)
    {
        //解構函式
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    #region 加速移動
    /// <summary>
    /// Waits one frame and ends.
    /// </summary>
    public IEnumerator AccelerationMovement()
    {
        //維持移動
        yield return null;
    }   

    #endregion
    #region 速度移動
    public IEnumerator UniformVelocityMovement()
    {
        // Weave side for this run, -1 or 1; the raycast check flips it.
        float binaryRandomValue = dirBinaryRandom;
        // Seconds of General time toward the switch to Random; the Random case resets it.
        float moveStateDelay = 0f;
        //直接賦予值
        valueDecelerate = Random.Range(0.5f,0.5f);
        //直接賦予
        dirRatio = Random.Range(0.5f, 0.8f);
        while(true)
        {
            //防止方向背叛
            {
                // When the view sign is nonzero and differs from the stored facing, three things
                // happen in order. Horizontal motion stops, SetDirView receives the previous
                // p_dirView, and only then does p_dirView take the new value.
                int curTargetViewX = (int)refInforms.v_curViewX;
                if( refInforms.p_dirView != curTargetViewX && curTargetViewX != 0)
                {
                    refInforms.getMobRigid.velocity = new Vector2( 0, refInforms.getMobRigid.velocity.y );
                    UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);
                    refInforms.p_dirView = curTargetViewX;
                }
            }
            #region 轉動角度
            {
                // While tracking, the sprite tilts around z. Vector2.Angle is unsigned (0 to 180):
                // it is measured against left when the y rotation is 0, against right otherwise,
                // and the sign comes from getDirTarget.y. With y rotation 0 and the target 45°
                // up-left, z = -45 when getDirTarget.y is positive; Mathf.Sign(0) gives 1.
                if(refInforms.p_enableTrack)
                {
                    float angle;
                    //轉向背對
                    if(refInforms.getMobObject.transform.eulerAngles.y == 0f)
                    {
                        Vector2 shot = (refInforms.getCurTargetPosition - refInforms.getCurPosition);
                        angle = Vector2.Angle(shot.normalized, Vector2.left);
                    }
                    else
                    {
                        Vector2 shot = (refInforms.getCurTargetPosition - refInforms.getCurPosition);                        
                        angle = Vector2.Angle(shot.normalized, Vector2.right);
                    }

                    refInforms.getMobObject.transform.eulerAngles = new Vector3
                    (
                        0,
                        refInforms.getMobObject.transform.eulerAngles.y,
                        angle * -Mathf.Sign(refInforms.getDirTarget.y)
                    );
                }
            }
            #endregion
            #region 當前感測狀態設定
            switch(refInforms.p_moveState)
            {
                // The side weight 1 outweighs the forward weight dirRatio (0.5 to 0.8). For
                // direction (1,0), side 1 and ratio 0.5: (0,1) + (0.5,0) normalizes to about
                // (0.45,0.89), so the mob circles more than it closes.
                case MobMoveStateGroup.General:
                    #region 移動條件
                    {
                        //直線長
                        float lineLength =   5f;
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
                        // when the target is farther than lineLength 5. When dx or dy is 0 both
                        // are 0 and the else branch runs.
                        float curDefaultArea = FigureExtendForVectors(modifyVectorForHorizon,initPosToTargetVector);
                        //平行移動
                        Vector2 sideVector = new Vector2(-dircVector.y * binaryRandomValue ,dircVector.x * binaryRandomValue);
                        //方向向量判斷方式
                        sideVector = sideVector.normalized + dircVector * dirRatio;
                        //歸位到1
                        Vector2 unitDircVector = sideVector.normalized;
                        //計算x座標下根號
                        float distancePointX = Mathf.Min(1f, Mathf.Abs(refInforms.getCurTargetPosition.x + HorizonCurStandardVector.x - refInforms.getCurPosition.x));
                        //計算y座標下根號
                        float distancePointY = Mathf.Min(1f, Mathf.Abs(refInforms.getCurTargetPosition.y + HorizonCurStandardVector.y - refInforms.getCurPosition.y));
                        //賦予值 
                        unitDircVector =new Vector2(unitDircVector.x * distancePointX, unitDircVector.y * distancePointY);
                        //倒數計數器
                        rayCycle += Time.deltaTime;
                        //init <- line > default；means line projector has extented near of much.
                        if(curDefaultArea > curVerticalArea)
                        {                        
                            //檢查距離
                            if(ShotPerpendicularRaycastStandardTargetVector() && this.rayCycle > 0.8f)
                            {
                                // The raycast runs on every approaching frame, but it flips the
                                // side only if 0.8 s have passed since the last flip. rayCycle
                                // grows only in General.
                                this.rayCycle = 0f;
                                //改方向
                                binaryRandomValue *= -1f;
                            }

                            //持續靠近目標 ControlDistance * ControlSpeed
                            refInforms.getMobRigid.velocity = unitDircVector * getIntegMulitiple * limitVelocityXForState;
                        }
                        //init > line <- default；means line 超越 line，新切方向
                        else
                        {
                            // Inside 5 units y takes the sign of (mob - target).y, then the whole
                            // vector is negated and halved. Mob below target with unit
                            // (0.45,0.89): y becomes -0.89, and negation gives (-0.45,0.89) at
                            // half speed.
                            unitDircVector.y *= Mathf.Sign(initPosToTargetVector.y);
                            refInforms.getMobRigid.velocity = -unitDircVector * getIntegMulitiple * limitVelocityXForState *0.5f;
                        }

                        //預設2秒變數
                        if(moveStateDelay < 2f)
                        {
                            // Counts whether or not the mob is tracking. After 2 s the switch to
                            // Random happens only when not tracking, and only Random zeroes the
                            // count.
                            moveStateDelay += Time.deltaTime;
                        }   
                        //隨機移動
                        else if(!refInforms.p_enableTrack)
                        {
                            //切換狀態
                            refInforms.p_moveState = MobMoveStateGroup.Random;
                        }
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Stop:
                    #region 靜止狀態
                    {
                        refInforms.getMobRigid.velocity = new Vector2( 
                            0,
                            refInforms.getMobRigid.velocity.y
                        );
                    }
                    #endregion
                    break;
                case MobMoveStateGroup.Random:
                    #region 隨機狀態
                    {
                        moveStateDelay = 0f;
                        // Any listPathEdge index can be drawn, since int Random.Range excludes
                        // Count.
                        int pathID = Random.Range(0, refInforms.connectedPathFindScript.listPathEdge.Count);
                        refInforms.v_locatedPoint = refInforms.connectedPathFindScript.listPathEdge[pathID].pathPoint;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    #endregion
                    break;
                // Track follows p_dirTrack with the same speed factor as General.
                case MobMoveStateGroup.Track:
                    #region 追逐狀態
                    {
                        //方向向量
                        refInforms.getMobRigid.velocity = refInforms.p_dirTrack * getIntegMulitiple * limitVelocityXForState;
                    }
                    #endregion
                    break;
            }
            #endregion
            yield return null;
        }        
    }   
    #endregion 
    #region 測定方法
    //射線前方向量範圍下最長
    private bool ShotPerpendicularRaycastStandardTargetVector()
    {
        // Probes across the target direction with the perpendicular (dirc.y, -dirc.x) scaled by
        // collider width w. The ray starts 1.5w to one side and runs 3.5w back along the opposite
        // direction, ending 2w past the centre. It returns whether anything in the given layer
        // mask was hit.
        Vector2 dirc = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        Vector2 noeffect = new Vector2(dirc.y, -dirc.x);
        noeffect.x *= refInforms.getColliderWirth;
        noeffect.y *= refInforms.getColliderWirth;
        //choice can't fly wall
        RaycastHit2D saw = Physics2D.Raycast(refInforms.getCurPosition + noeffect * 1.5f,
         - noeffect, refInforms.getColliderWirth * 2f + refInforms.getColliderWirth * 1.5f, 8);
        if(saw)
        {
            return true;
        }
        return false;     
    }

    //向量外積
    private float FigureExtendForVectors(Vector2 _vec1, Vector2 _vec2)
    {
        // Absolute 2D cross product, the parallelogram area of the two vectors.
        return Mathf.Abs(Mathf.Abs(_vec1.x * _vec2.y - _vec1.y * _vec2.x));
    }
    #endregion
    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy in the constructor; nulls the inherited delegate fields.
    /// </summary>
    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
    #endregion    

}
