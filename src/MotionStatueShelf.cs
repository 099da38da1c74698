/*
 * A per-frame coroutine patrols a grounded mob back and forth at a fixed speed, keeping the
 * vertical velocity set by gravity. Each frame a line cast ahead of the mob, run from above to
 * below, checks the ground. A miss, a hit too high, or a hit outside the path box reverses
 * dirValue. Only General and Stop set velocity. platformDescend becomes the
 * waitUntilplatformDescend condition, and each true result switches the mob's layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MotionStatueShelf : MobMoveCollect, IMobMoveCollect
{
	#region 資料
	//控制方向
	private float dirValue;
	#endregion
	/// <summary>
	/// Full speed 1 in the special state, half otherwise.
	/// </summary>
	private float limitVelocityXForState
	{
		get
		{
			//特別狀態，都會限制速度
			if(refInforms.getStateCodeArray[(int)MonsterStateGather.SpecialState])
			{
				return 1f;
			}
			//一般狀態
			else
			{
				return 0.5f;
			}
		}
	}
    //結果產生Vector2
    private Vector2 resultVec
    {
        get
        {
            // x carries dirValue, so the patrol reverses as soon as dirValue flips.
            return new Vector2
                    (   
                        dirValue  * getIntegMulitiple * limitVelocityXForState,
                        //配合重力計算，在這個方式更新y
                        refInforms.getMobRigid.velocity.y
                    );
        }
    }
    #region function簡潔用變數
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    private CustomWaitUntil waitUntilplatformDescend = new CustomWaitUntil();
    private ContactPoint2D[] points = new ContactPoint2D[3];
    #endregion
    public UnionFactorRead.UnionDelegateVoid<bool> funcPlayJumpAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckLoopTurnAnim;       
    public MotionStatueShelf(MobAllRefObjectsCollect _ref):base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy; nulls the wait objects, the inherited delegate fields and this
    /// class's animation delegates.
    /// </summary>
    private void RunDuringDestroy()
    {
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        waitUntilplatformDescend = null;
        funcCheckLoopTurnAnim = null;
        funcPlayJumpAnim = null;
    }
    #endregion

    #region 速度移動
    public IEnumerator UniformVelocityMovement()
    {
        //防呆
        {
            //為了保證地板對齊需要至少兩frame
            yield return null;
            yield return null;
        }
        //到定位才會計算
        CustomWaitUntil.AssighCondition(waitUntilplatformDescend, () => platformDescend());
        // Int Random.Range(-1,1) yields -1 or 0, and 0 becomes 1, so the start direction is -1 or
        // 1 with equal odds.
        dirValue = Random.Range(-1,1);
        if(dirValue == 0f)
        {
            dirValue = 1f;
        } 
        while(true)
        {
            refInforms.getMobRigid.GetContacts(points);
            //射線偵測前方地面
            {
                // leftPoint sits 1.5 widths ahead and 1.2 heights down, and rightPoint 1.5 widths
                // ahead and one height up. The cast runs top to bottom over 2.2 heights.
                Vector2 leftPoint = new Vector2
                                    (   
                                        refInforms.getColliderWirth * 1.5f * dirValue,
                                        -refInforms.getColliderHeight * 1.2f
                                    );
                Vector2 middlePoint = new Vector2
                                    (    
                                        refInforms.getColliderWirth * dirValue,
                                        0
                                    );
                Vector2 rightPoint = new Vector2
                                    (       
                                        refInforms.getColliderWirth * 1.5f * dirValue,
                                        refInforms.getColliderHeight
                                    );                    
                leftPoint = refInforms.getCurPosition + leftPoint;
                middlePoint = refInforms.getCurPosition + middlePoint;
                rightPoint = refInforms.getCurPosition + rightPoint;  
                    
                //射線
                RaycastHit2D saw = Physics2D.Linecast(rightPoint, leftPoint, 1<<UnionFactorRead.getLayerNumberInforms.forGround);

                //只有擊中並非為零才會實例做出偵測
                if(saw.point!=Vector2.zero)
                {
                    //射線長度
                    float lineLength = rightPoint.y - leftPoint.y;
                    // The ratio shows how far down the span the hit lies. Below 0.8 means the
                    // ground ahead is higher than 0.76 heights under the centre. With height 1, a
                    // hit at y -1.0 gives 2.0/2.2 = 0.91 and the mob walks on; a hit at -0.5 gives
                    // 0.68 and it turns. && binds before ||, so a hit outside the path box turns
                    // the mob regardless of height.
                    float detectedLength = rightPoint.y - saw.point.y;                    
                    //是否仍在區域內
                    bool inPathNow = GraphPathFindObjectController.IsPointInPathBox(saw.point, refInforms.connectedPathFindScript);
                    //檢查
                    if(  (detectedLength/lineLength) < 0.8f && saw.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround || !inPathNow )
                    {
                        dirValue *= -1;
                    }
                }
                //沒有偵測到會掉落，於是轉身
                else
                {
                    // A miss leaves point at zero and is treated as a drop ahead, so the mob
                    // turns.
                    dirValue *= -1;
                }              
            }

            // States other than General and Stop set no velocity here.
            switch(refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:
                    refInforms.getMobRigid.velocity = resultVec;
                    break;
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = new Vector2
                                                    (   
                                                        0,
                                                        refInforms.getMobRigid.velocity.y
                                                    );
                    break;
            }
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
    /// Current patrol direction, -1 or 1.
    /// </summary>
    public float GetDirValue()
    {
        return dirValue;
    }
    //知道平台何時掉下來
    public bool platformDescend()
    {
        // True once landpoint lies above the point one collider height below the mob. Every true
        // result also sets the mob's layer to landable.
        if(landpoint.y > refInforms.getCurPosition.y - refInforms.getColliderHeight)
        {
			refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landable;
            return true;
        }
        return false;
    }
}
