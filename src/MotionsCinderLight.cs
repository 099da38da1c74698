/*
 * Drives a ground mob that walks horizontally toward its current target, as a coroutine that runs
 * once per frame after a two-frame delay. While the mob is airborne, each frame zeroes its
 * horizontal speed. A facing change uses up a whole frame. Otherwise the frame acts on
 * refInforms.p_moveState: General walks, Track puts the body next to the player, Stop halts, and
 * Random picks a path block as the new located point and goes back to General. Walking speed comes
 * from resultVec, which multiplies the base getIntegMulitiple by the speedAccerlate delegate and a
 * state-dependent factor.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class MotionsCinderLight : MobMoveCollect, IMobMoveCollect
{
    #region 수치조정 변수
    /// <summary>
    /// The mob moves at 80% speed while the first state code is false, and at full speed otherwise.
    /// </summary>
    private float blockVelocity {
        get {
            if (!refInforms.getStateCodeArray[0]) {
                return 0.8f;
            }
            return 1f;
        }
    }
    #endregion
    #region 변종개체값(Rno) 통보형 변수
    /// <summary>
    /// The y component reuses the body's current vertical velocity, so assigning this vector never
    /// cancels gravity or a fall.
    /// </summary>
    Vector2 resultVec => new Vector2(getIntegMulitiple * speedAccerlate() * blockVelocity, refInforms.getMobRigid.velocity.y);
    #endregion
    #region 1회용 대기시간 변수
    private CustomWaitForSeconds zeroPone = new CustomWaitForSeconds();
    #endregion
    public UnionFactorRead.UnionDelegateVoid<int> funcSetMainAnim;
    /// <summary>
    /// Defaults to a constant 1, so resultVec can be evaluated before any caller replaces this
    /// delegate.
    /// </summary>
    public UnionFactorRead.UnionDelegateFloat speedAccerlate = () => { return 1f; };

    public MotionsCinderLight(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        CustomWaitForSeconds.AssighDelayTime(zeroPone, 0.1f);
        // Hooks cleanup onto the shared destroy list so the delegates and wait object held here
        // are released along with the mob.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 커스텀 움직임

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;
        float randomDirDelayTime = 0;
        while (true)
        {

            if (!refInforms.v_curStand) {
            refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);
                yield return null;
            }
            else {
                // The facing value is truncated to int, and a value of 0 never counts as a turn.
                int pastViewX = (int)refInforms.v_curViewX;

                if (refInforms.p_dirView != pastViewX && pastViewX != 0)
                {
                    // SetDirView is passed p_dirView before it is overwritten, so it receives the
                    // previous facing; the frame then ends without running the move-state switch.
                    UnionFactorsEdit.SetDirView(refInforms.p_dirView, refInforms.getMobObject);

                    refInforms.p_dirView = pastViewX;
                    yield return null;
                }
                else
                {


                    switch (refInforms.p_moveState)
                    {
                        // 이동 속력 지정
                        case MobMoveStateGroup.General:
                            Vector2 dirVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
                            float mobToPlayerDistance = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
                            float limitLenth = 0.5f;

                            // Only the horizontal gap counts, with a 0.5 dead zone. With the
                            // target 2 units to the right, velocity x becomes +resultVec.x and the
                            // walk animation is set to 1. Inside the dead zone the animation is
                            // set to 0 but the velocity is left as it was.
                            if (mobToPlayerDistance > limitLenth)
                            {




                                funcSetMainAnim(1);                               
                                refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(dirVector.x), resultVec.y);

                            }
                            else {
                                funcSetMainAnim(0);
                            }





                            // While not tracking, idle time builds up to 1 second. After that the
                            // switch to Random waits until a path finder is connected. While
                            // tracking, the timer is neither advanced nor reset.
                            if (!refInforms.p_enableTrack && randomDirDelayTime < 1f)
                            {

                                randomDirDelayTime += Time.deltaTime;
                            }
                            else if (!refInforms.p_enableTrack && refInforms.connectedPathFindScript != null)
                            {
                                refInforms.p_moveState = MobMoveStateGroup.Random;
                                randomDirDelayTime = 0;
                            }


                            break;
                        case MobMoveStateGroup.Track:

                            // 벽뚫
                            refInforms.setMobLayer = UnionFactorRead.getLayerNumberInforms.stiff;
                            // Each frame Track moves the body straight to the player position plus
                            // landpoint, instead of setting a velocity.
                            refInforms.getMobRigid.MovePosition((Vector2)refInforms.getPlayerObject.transform.position + landpoint);

                            break;
                        case MobMoveStateGroup.Stop:
                            // Stop clears both axes, vertical velocity included.
                            refInforms.getMobRigid.velocity = Vector2.zero;
                            break;

                        case MobMoveStateGroup.Random:
                            // Any entry of the list may be chosen, entry 0 included.
                            int mapBlockCount = Random.Range(0, refInforms.connectedPathFindScript.allPathBlockList.Count);

                            // The list must not be empty: Random.Range(0, 0) returns 0, and index
                            // 0 would then be out of range.
                            Vector2 vec = refInforms.connectedPathFindScript.allPathBlockList[mapBlockCount].pathPoint;

                            refInforms.v_locatedPoint = vec;
                            // Random lasts a single pass, because the state returns to General in
                            // the same frame.
                            refInforms.p_moveState = MobMoveStateGroup.General;

                            break;
                    }
                    yield return null;
                }
            }
        }
    }

    public System.Collections.IEnumerator AccelerationMovement()
    {
        // Yields one frame and then finishes.
        yield return null;
    }

    #endregion


    private void RunDuringDestroy() {
        // After this runs, reading resultVec would call a null speedAccerlate delegate.
        zeroPone = null;
        speedAccerlate = null;
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
}
