/*
 * Moves a flying drone toward its target along one axis at a time, as a coroutine that runs once
 * per frame. The two patterns in funcMovePatterns differ in which axis they close first. curIndex
 * picks one, and each pattern switches curIndex to the other when a ground-layer raycast finds a
 * wall ahead. In General the chosen pattern writes resultVector, which becomes the velocity. After
 * 5 seconds while not tracking, the state moves to Random to pick a path edge point. Every 3
 * seconds outside Stop, funcLoadingAnimRun is invoked.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class MotionsDroneRustCleaner : MobMoveCollect, IMobMoveCollect
{
    /// <summary>
    /// The drone moves at half speed while the first state code is false.
    /// </summary>
    private float deploymentValue {
        get {
            if (!refInforms.getStateCodeArray[0]) {
                return 0.5f;
            }
            else {
                return 1f;
            }
        }
    }

    /// <summary>
    /// Index 0 closes the horizontal gap first and index 1 the vertical gap. curIndex selects which
    /// pattern runs each frame.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcMovePatterns = new UnionFactorRead.UnionDelegateVoid[2];
    public UnionFactorRead.UnionDelegateVoid funcLoadingAnimRun;

    Vector2 resultVector;

    float loadingTime;
    float randomPostionTime;

    /// <summary>
    /// The drone starts on pattern 0 unless SetRandomMovingPattern is called.
    /// </summary>
    int curIndex = 0;

    public MotionsDroneRustCleaner(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        funcMovePatterns[0] += RunMovePatternTypeOne;
        funcMovePatterns[1] += RunMovePatternTypeTwo;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 커스텀 움직임

    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        yield return null;
        yield return null;

        while (true)
        {
            // The timer keeps running during Stop. If 3 seconds have passed, funcLoadingAnimRun
            // fires on the first frame after Stop ends.
            loadingTime += Time.deltaTime;

            if (loadingTime > 3 && refInforms.p_moveState != MobMoveStateGroup.Stop) {
                funcLoadingAnimRun();
                loadingTime = 0;
            }

            switch (refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:
                    funcMovePatterns[curIndex]();

                    refInforms.getMobRigid.velocity = resultVector* getIntegMulitiple * deploymentValue;


                    // Tracking freezes this 5-second timer without resetting it.
                    if (!refInforms.p_enableTrack && randomPostionTime < 5f)
                    {
                        randomPostionTime += Time.deltaTime;
                    }
                    else if (!refInforms.p_enableTrack && randomPostionTime >= 5f) {
                        randomPostionTime = 0;
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                    }


                    break;


                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = Vector2.zero;
                    break;

                case MobMoveStateGroup.Track:
                    // d플레이어 위치 방향으로 걸어가기

                    refInforms.getMobRigid.velocity = refInforms.p_dirTrack * getIntegMulitiple * deploymentValue;

                    break;

                case MobMoveStateGroup.Random:

                    // Without a path finder, the state stays Random and the velocity is left as it
                    // is.
                    if (refInforms.connectedPathFindScript != null)
                    {
                        int mapBlockCount = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.listPathEdge.Count);

                        refInforms.v_locatedPoint = refInforms.connectedPathFindScript.listPathEdge[mapBlockCount].pathPoint;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }

                    break;


            }
            yield return null;
        }
    }


    private void RunMovePatternTypeOne() {
        float horizonDis = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
        float verticalDis = Mathf.Abs(refInforms.getCurTargetPosition.y - refInforms.getCurPosition.y);

        // Mathf.Min(0.1, d) means the test below passes only when d > 0.1. Example: a gap of 0.05
        // gives a limit of 0.05, which it does not exceed.
        float horizonLenth = Mathf.Min(0.1f, horizonDis);
        float verticalLenth = Mathf.Min(0.1f, verticalDis);

        // Lerp clamps the gap to [0, 1], so the speed on the moving axis eases off within 1 unit
        // of the target.
        float resultLimitX = Mathf.Lerp(0, 1, horizonDis);
        float resultLimitY = Mathf.Lerp(0, 1, verticalDis);

        // Example: gaps of x 2 and y 3 give (±1, 0) until x is within 0.1, then (0, ±1). When both
        // gaps are within 0.1, resultVector keeps its last value.
        if (horizonDis > horizonLenth)
        {
            resultVector = new Vector2(Mathf.Sign(refInforms.getDirTarget.x) * resultLimitX, 0);
        }
        else if (verticalDis > verticalLenth)
        {
            resultVector = new Vector2(0, Mathf.Sign(refInforms.getDirTarget.y) * resultLimitY);
        }
        // A wall ahead switches to pattern two from the next frame on; this frame still uses the
        // current vector.
        if (IsFrontWall(resultVector))
        {
            curIndex = 1;
        }

    }

    private void RunMovePatternTypeTwo()
    {
        float horizonDis = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
        float verticalDis = Mathf.Abs(refInforms.getCurTargetPosition.y - refInforms.getCurPosition.y);

        float horizonLenth = Mathf.Min(0.1f, horizonDis);
        float verticalLenth = Mathf.Min(0.1f, verticalDis);

        float resultLimitX = Mathf.Lerp(0, 1, horizonDis);
        float resultLimitY = Mathf.Lerp(0, 1, verticalDis);

        // This pattern closes the vertical gap first, then the horizontal gap.
        if (verticalDis > verticalLenth)
        {
            resultVector = new Vector2(0, Mathf.Sign(refInforms.getDirTarget.y) * resultLimitY);
        }
        else if (horizonDis > horizonLenth) {
            resultVector = new Vector2(Mathf.Sign(refInforms.getDirTarget.x) * resultLimitX, 0);
        }

        // A wall ahead switches back to pattern one from the next frame on.
        if (IsFrontWall(resultVector))
        {
            curIndex = 0;
        }
    }





    // MovePatternTypeOne 은 가로막힐시 MovePatternTypeTwo로 교체됨
    //MovePatternTypeTwo 은 가로막힐시 MovePatternTypeOne로 교체됨
    private bool IsFrontWall(Vector2 _vector2)
    {

        // Pattern vectors are axis-aligned, so one of the two branches below applies. The rays
        // start from the collider's offset centre.
        _vector2 = _vector2.normalized;
        Vector2 curPos = refInforms.getCurPosition + refInforms.getMonsterCollider.offset;
        Debug.DrawRay(curPos, _vector2 * 2, Color.yellow, 0.5f);

        if (_vector2.x == 0)
        {

            // For vertical motion, two parallel rays are cast, offset left and right by
            // getColliderWirth, so a wall ahead of either edge counts.
            Vector2 vector2TopScale = Vector2.right * refInforms.getColliderWirth;
            if (Physics2D.Raycast(curPos + vector2TopScale, _vector2, 2, 1 << UnionFactorRead.getLayerNumberInforms.forGround))
            {
                return true;
            }
            else if (Physics2D.Raycast(curPos - vector2TopScale, _vector2, 2, 1 << UnionFactorRead.getLayerNumberInforms.forGround))
            {
                return true;
            }
        }
        else if (_vector2.y == 0)
        {
            // For horizontal motion, the rays are offset up and down by getColliderHeight.
            Vector2 vector2TopScale = Vector2.up * refInforms.getColliderHeight;
            if (Physics2D.Raycast(curPos + vector2TopScale, _vector2, 2, 1 << UnionFactorRead.getLayerNumberInforms.forGround))
            {
                return true;
            }
            else if (Physics2D.Raycast(curPos - vector2TopScale, _vector2, 2, 1 << UnionFactorRead.getLayerNumberInforms.forGround))
            {
                return true;
            }
        }

        return false;
    }


    public System.Collections.IEnumerator AccelerationMovement()
    {
        // Yields one frame and then finishes.
        yield return null;
    }

    public void SetRandomMovingPattern() {
        // Gives each pattern an even chance.
        if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
        {
            curIndex = 0;
        }
        else {
            curIndex = 1;
        }
    }


    #endregion


    private void RunDuringDestroy() {
        // Releases the delegates and the pattern array together with the mob.
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        funcLoadingAnimRun = null;
        funcMovePatterns = null;
    }
}
