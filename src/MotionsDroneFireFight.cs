/*
 * Steers a flying drone through Rigidbody2D velocity in a coroutine that runs once per frame,
 * spiralling or circling around its target. In General, limitVectorForTarget chooses among three
 * cases: approach when too far, back away when too close and the target is lower, or neither. The
 * first two feed a spiral that mixes the radial and perpendicular directions; the neither case
 * circles purely, but only while tracking. Every half second a sideways raycast across the drone
 * reverses the orbit on a hit, and while tracking it may instead re-roll the distance and height
 * ratios. Non-tracking drones switch to Random every 2 seconds to pick a new path edge point.
 */
using UnityEngine;
public class MotionsDroneFireFight : MobMoveCollect, IMobMoveCollect
{
    #region 수치조정 변수
    float distanceMobToTarget { get { return Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition); } }

    /// <summary>
    /// The outer radius is 2.4 while tracking and 0.1 otherwise; where it is used, it is scaled by
    /// curLimitMaxDistanceRatio.
    /// </summary>
    float maxlimitDistance { get {
            if (refInforms.p_enableTrack)
            {
                return 2.4f;
            }
            else {
                return 0.1f; 
            }
        }
    }

    /// <summary>
    /// The inner radius is 1.8 while tracking and 1 otherwise; where it is used, it is scaled by
    /// curLimitMinDistanceRatio.
    /// </summary>
    float minilimitDistance
    {
        get
        {
            if (refInforms.p_enableTrack)
            {
                return 1.8f;
            }
            else {
                return 1f;
            }
        }
    }

    private float maxRayCycle = 0.5f;


    #endregion
    #region 변종개체값(Rno) 통보형 변수
    /// <summary>
    /// Both ratios start at 1. The raycast check later re-rolls them into the range 0.81–1, which
    /// shrinks the radii.
    /// </summary>
    private float curLimitMaxDistanceRatio = 1f;
    private float curLimitMinDistanceRatio = 1f;


    float forRayCycle
    {
        get
        {
            return rayCycleDelay;
        }
        set
        {
            rayCycleDelay = value;
        }
    }

    private float rayCycleDelay;
    float binaryRandomValue;
    Vector2 resultVector;
    /// <summary>
    /// The drone moves at 70% speed while the first state code is false.
    /// </summary>
    private float deploymentValue {
        get {

            if (!refInforms.getStateCodeArray[0]) {
                return 0.7f;
            }
            return 1f;
        }
    }

    float curLimitHeightRatio;
    float aprchratio;


    /// <summary>
    /// Recomputed on every read, and each read also writes speedMultiple. Examples while tracking,
    /// with ratios 1: at distance 3 (more than 2.4) it returns target minus position, an approach.
    /// At distance 1 with the target lower, it returns position minus target, a retreat. At
    /// distance 2 it returns zero.
    /// </summary>
    Vector2 limitVectorForTarget
    {
        get
        {
            
            float distanceMobToTarget = Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition);
            float mulMinMembership = Mathf.Lerp(0.1f, 1, (distanceMobToTarget / minilimitDistance) * curLimitMinDistanceRatio + distanceMobToTarget);
            float mulMaxMembership = Mathf.Lerp(0.1f, 1, (distanceMobToTarget / maxlimitDistance ) * curLimitMaxDistanceRatio);

            // Mathf.Lerp clamps t to [0, 1]. While tracking, the added minilimitDistance * ratio
            // is at least 1.8 * 0.81, so t always clamps to 1 and speedMultiple equals
            // mulMaxMembership.
            speedMultiple = Mathf.Lerp(mulMinMembership, mulMaxMembership, distanceMobToTarget / (maxlimitDistance * curLimitMaxDistanceRatio) + minilimitDistance * curLimitMinDistanceRatio);

            if (distanceMobToTarget > (maxlimitDistance) * curLimitMaxDistanceRatio) // 타겟과 멀리 있을때
            {
                return refInforms.getCurTargetPosition - refInforms.getCurPosition;
            }
            else if (distanceMobToTarget < (minilimitDistance) * curLimitMinDistanceRatio && refInforms.getCurTargetPosition.y < refInforms.getCurPosition.y) {
                return refInforms.getCurPosition - refInforms.getCurTargetPosition;
            }
            return Vector2.zero;
        }
    }
    #endregion


    Vector2 dir = Vector2.zero;

    public MotionsDroneFireFight(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsIsLoopOverDeathClip += WaitDelayTime;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    #region 커스텀 움직임
    float dyingdelay;
    public System.Collections.IEnumerator UniformVelocityMovement()
    {
        // The orbit sign, the preferred height ratio (0.55–0.65) and the x stretch of the orbit
        // (0.9–1.3) are rolled once each time the coroutine starts.
        float randomovingCycleTime = 0;
        binaryRandomValue = dirBinaryRandom;
        curLimitHeightRatio = Random.Range(0.55f, 0.65f);
        aprchratio = UnityEngine.Random.Range(0.9f, 1.3f);

        yield return null;
        yield return null;
        while (true)
        {

            int pastViewX = (int)refInforms.v_curViewX;
            
            // The timer advances only in General, whether tracking or not. Time spent tracking
            // therefore accumulates, and Random follows as soon as tracking ends.
            if(randomovingCycleTime > 2f && !refInforms.p_enableTrack) {
                randomovingCycleTime = 0;
                refInforms.p_moveState = MobMoveStateGroup.Random;
            }

            float horizonDis = Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x);
            float verticalDis = Mathf.Abs(refInforms.getCurTargetPosition.y - refInforms.getCurPosition.y);
            // Mathf.Lerp(0, 1, d) clamps d to [0, 1]. A vertical or horizontal gap of 0.4 scales
            // that velocity component to 40%, and gaps of 1 or more leave it whole.
            float verticalLenth = Mathf.Lerp(0.0f, 1, verticalDis);
            float horizonLenth = Mathf.Lerp(0.0f, 1, horizonDis);

              


            switch (refInforms.p_moveState)
            {
                case MobMoveStateGroup.General:

                    randomovingCycleTime += Time.deltaTime;

                    // On a hit the orbit direction flips; the ray timer has already been reset
                    // inside the method.
                    if (ShotPerpendicularRaycastStandardTargetVector()) {
                        rayCycleDelay = 0;
                        binaryRandomValue = -binaryRandomValue;
                    }



                    // After the getter has written its own value, the spiral branch sets
                    // speedMultiple to 1 and the circle branch sets it to 0.7.
                    if (limitVectorForTarget != Vector2.zero)
                    {
                        speedMultiple = 1f;
                        SpiralShapeTrackToPlayer(binaryRandomValue);
                    }
                    else if (refInforms.p_enableTrack)
                    {
                        speedMultiple = 0.7f;
                        CircleShapeTrackToPlayer(binaryRandomValue);
                        

                        
                    }
                    else
                    {
                        resultVector = Vector2.zero;
                    }

                    resultVector.x *= horizonLenth;
                    resultVector.y *= verticalLenth;

                    // Before the axis scaling, resultVector is a unit vector or zero.
                    refInforms.getMobRigid.velocity = resultVector * getIntegMulitiple * deploymentValue;

                    break;
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = Vector2.zero;
                    break;

                case MobMoveStateGroup.Track:
                    // 플레이어 위치 방향으로 걸어가기

                    resultVector.x *= horizonLenth;
                    resultVector.y *= verticalLenth;
                    // In Track the velocity comes only from p_dirTrack and the speed factors.
                    refInforms.getMobRigid.velocity = refInforms.p_dirTrack * getIntegMulitiple * deploymentValue;

                    break;

                case MobMoveStateGroup.Random:

                    if (refInforms.connectedPathFindScript != null)
                    {
                        // Any listPathEdge entry may be chosen. Without a path finder, the state
                        // simply returns to General.
                        int mapBlockCount = UnityEngine.Random.Range(0, refInforms.connectedPathFindScript.listPathEdge.Count);

                        refInforms.v_locatedPoint = refInforms.connectedPathFindScript.listPathEdge[mapBlockCount].pathPoint;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    else
                    {
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }

                    break;
            }
            yield return null;
        }
    }

    public System.Collections.IEnumerator AccelerationMovement()
    {
        yield return null;
    }



    bool ShotPerpendicularRaycastStandardTargetVector()
    {

        // Throttles the cast to once per maxRayCycle (0.5 s) of accumulated frame time; calls in
        // between return false.
        forRayCycle += Time.deltaTime;

        if (forRayCycle < maxRayCycle)
        {
            return false;
        }

        forRayCycle = 0; // 여기서 ray 에 간섭주는건 제외

        Vector2 vectorMobToTarget = refInforms.getCurPosition - refInforms.getCurTargetPosition;
        Vector2 vectorNormMobToTarget = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        // (y, -x) rotates the unit drone-to-target direction 90° clockwise, pointing to one side
        // of the drone.
        Vector2 getPingDir = new Vector2(vectorNormMobToTarget.y, -vectorNormMobToTarget.x);

        // The ray starts just beyond one side of the collider, at width + 0.1, and is cast back
        // toward the other side on layer mask 1 << 3. With length 2 * width + 0.1 it spans the
        // drone's whole width.
        Vector2 LongPoint = refInforms.getCurPosition + getPingDir * (refInforms.getColliderWirth + 0.1f);


        Debug.DrawRay(LongPoint, -getPingDir * (refInforms.getColliderWirth * 2), Color.green, 0.5f);




        if (Physics2D.Raycast(LongPoint, -getPingDir, refInforms.getColliderWirth * 2 + 0.1f, 1 << 3))
        {
            return true;
        }
        else if (refInforms.p_enableTrack && vectorMobToTarget.normalized.y < curLimitHeightRatio)
        {
            curLimitHeightRatio = UnityEngine.Random.Range(0.4f, 0.5f);
            curLimitMaxDistanceRatio = UnityEngine.Random.Range(0.81f, 1f);
            curLimitMinDistanceRatio = UnityEngine.Random.Range(0.81f, 1f);
            binaryRandomValue = Mathf.Sign(vectorMobToTarget.x);
            return false;
        }

        return false;
    }



    float dirBinaryRandom
    {
        get
        {
            // Random.Range(int, int) excludes the upper bound, so it yields -1, 0 or 1. A 0 gives
            // -1 and the other two give +1, so +1 is twice as likely.
            if (0 == Random.Range(-1, 2))
            {
                return -1f;
            }
            else { return 1f; }
        }
    }


    void SpiralShapeTrackToPlayer(float _obitDir)
    {
        // Adds a perpendicular of the same length as limitVectorForTarget, with x stretched by
        // aprchratio, then normalizes. Example: limit (2, 0), sign 1 and aprchratio 1 give dir (0,
        // -2) and a result of about (0.71, -0.71), halfway between heading in and orbiting.
        dir = new Vector2(limitVectorForTarget.y * _obitDir * aprchratio, -limitVectorForTarget.x * _obitDir);
        resultVector = new Vector2(dir.x + limitVectorForTarget.x, dir.y + limitVectorForTarget.y).normalized;

        // Stops the drone within 0.5 units of the target.
        if(Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 0.5f)
        {
            resultVector = Vector2.zero;
        }
    }

    void CircleShapeTrackToPlayer(float _obitDir)
    {
        Vector2 dirVector = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        // Uses only the perpendicular, so the drone circles at its current distance without
        // closing in.
        dir = new Vector2(dirVector.y * _obitDir * aprchratio, -dirVector.x * _obitDir);
        resultVector = dir.normalized;
    }

    public bool WaitDelayTime()
    {
        // Registered on funcsIsLoopOverDeathClip. It returns true once more than 0.4 s have
        // accumulated across calls, then starts counting again from zero.
        dyingdelay += Time.deltaTime;

        if (dyingdelay > 0.4f)
        {
            dyingdelay = 0;
            return true;
        }
        return false;
    }

    private void RunDuringDestroy()
    {
        // Releases the base class delegates together with the mob.
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }
    #endregion
}
