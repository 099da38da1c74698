/*
 * A per-frame coroutine walks a grounded mob horizontally toward its target while y is left to
 * gravity. Each frame it first casts a ray down just ahead of the mob. If no ground is found, it
 * halts horizontally and skips the state logic. Otherwise General walks at a fixed speed until
 * within 2.5 units in x and then brakes, Stop halts, and Random picks a new path block point.
 * After 2 s in General the mob switches to Random once it is not tracking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionStatueCrack : MobMoveCollect, IMobMoveCollect
{
    //delay time for random state to track state
    private float delayTimeRandomMove;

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
            // x carries speed only, and General multiplies it by the sign of the target direction.
            // y is the current vertical velocity, so gravity is untouched.
            return new Vector2
                    (     
                        getIntegMulitiple * limitVelocityXForState,
                        //配合重力計算，在這個方式更新y
                        refInforms.getMobRigid.velocity.y
                    ); 
        }
    }    
    #region function簡潔用變數
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    #endregion
    public UnionFactorRead.UnionDelegateVoid<bool> funcPlayJumpAnim;
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckLoopTurnAnim;       
    public MotionStatueCrack(MobAllRefObjectsCollect _ref):base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 清除
    /// <summary>
    /// Hooked to funcsRunOnDestroy; nulls the wait object and the inherited delegate fields.
    /// </summary>
    private void RunDuringDestroy()
    {
        zeroPone = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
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
        while(true)
        {
            #region 前方地面檢測
            {
                // The probe starts 1.2 collider widths ahead in the facing direction, from the
                // collider offset, and reaches 1.2 collider heights down. With v_curViewX 0 it
                // starts under the centre.
                int rayCurViewX = (int)refInforms.v_curViewX;
                RaycastHit2D saw = Physics2D.Raycast
				( 
					refInforms.getCurPosition + refInforms.getMonsterCollider.offset + Vector2.right * refInforms.getColliderWirth * rayCurViewX * 1.2f,
					Vector2.down,
					refInforms.getColliderHeight * 1.2f,
					(int)UnionFactorRead.getLayerMaskInforms.forDefalutGround
				);
                // No ground ahead: stop horizontally, wait a frame and restart the loop. Neither
                // movement nor the 2 s timer runs on that frame.
                if(!saw)
                {
                    refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                    yield return null;
                    continue;
                }
            }
            #endregion
            #region 當前感測狀態設定
            switch(refInforms.p_moveState)
            {
                // Beyond 2.5 units in x the mob walks at resultVec.x toward the target's side, not
                // scaled by distance. Within that range the x velocity is divided by 9 each frame:
                // 4.5 becomes 0.5, then about 0.06.
                case MobMoveStateGroup.General:
                    #region 移動條件
                    {
                        //方向向量
                        Vector2 dircVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                        //怪物最短接近目標追逐判定
                        float nearTarget = 2.5f;
                        //方向向量判斷方式
                        if(Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > nearTarget)
                        {
                            //持續靠近目標
                            refInforms.getMobRigid.velocity = new Vector2
                                                                (
                                                                    resultVec.x * Mathf.Sign(dircVector.x) ,
                                                                    resultVec.y
                                                                );
                        }
                        //終止靠近目標
                        else
                        {
                            //逐漸減速剎車
                            refInforms.getMobRigid.velocity = new Vector2
                                                                (
                                                                    refInforms.getMobRigid.velocity.x / 9,
                                                                    refInforms.getMobRigid.velocity.y
                                                                );
                        }
                        //預設2秒變數
                        if(delayTimeRandomMove < 2f)
                        {
                            // Counts whether or not the mob is tracking. A tracking mob keeps the
                            // full count and switches to Random on the first General frame after
                            // tracking ends.
                            delayTimeRandomMove += Time.deltaTime;
                        }   
                        //隨機移動
                        else if(!refInforms.p_enableTrack && delayTimeRandomMove >= 2f)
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
                case MobMoveStateGroup.Random:
                    #region 隨機狀態
                    {
                        if(refInforms.connectedPathFindScript != null)
                        {
                            delayTimeRandomMove = 0;
                            // Any entry of the list may be chosen, entry 0 included.
                            int pathID = Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);
                            // The chosen block's pathPoint becomes the new located point.
                            Vector2 saw = refInforms.connectedPathFindScript.allPathBlockList[pathID].pathPoint;
                            refInforms.v_locatedPoint = saw;
                        }
                        // With no path script the state goes back to General as well.
                        refInforms.p_moveState = MobMoveStateGroup.General;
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
}
