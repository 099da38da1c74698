/*
 * Drives a flying mob's velocity once per frame from a coroutine, switching between chasing its
 * target, backing away, orbiting it and heading for a random path point. UniformVelocityMovement
 * reads the shared refInforms state each frame. In the General state it asks limitVectorForTarget
 * for a range-based vector. SpiralShapeTrackToPlayer or CircleShapeTrackToPlayer then turns that
 * vector into a rounded direction in resultVector, which is scaled into the rigidbody velocity. A
 * throttled sideways raycast flips the orbit sign when it hits an obstacle and re-rolls the range
 * ratios. The constructor hooks WaitDelayTime and RunDuringDestroy into refInforms callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotionsDroneGeneral : MobMoveCollect, IMobMoveCollect
{
    /// <summary>
    /// Multiplies only the x component of the spiral and circle directions; at 1 it leaves them
    /// unchanged.
    /// </summary>
    float BlockXVelocity = 1;
    /// <summary>
    /// Seconds that must accumulate between two raycasts; checks made in between return false
    /// without casting.
    /// </summary>
    float maxRayCycle = 0.2f;

    float rayCycleDelay;

    /// <summary>
    /// Holds +1 or -1 once the coroutine starts and is passed as the orbit sign to both track
    /// methods; negating it reverses travel around the target.
    /// </summary>
    float binaryRandomValue = 0;//원운동 방향 보간값
    /// <summary>
    /// Threshold for the y of the normalized target-to-drone vector, drawn from 0.55–0.65 at start
    /// and from 0.61–0.81 on each re-roll.
    /// </summary>
    float curLimitHeightRatio;//최대 높이 기준값
    /// <summary>
    /// This ratio and the next scale the outer and inner ranges; re-rolls draw them from 0.81–1.
    /// </summary>
    float curLimitMaxDistanceRatio = 1;//최대 범위 기준값
    float curLimitMinDistanceRatio = 1;//추적 공격 가능 범위 기준값

    Vector2 resultVector;
    Vector2 dir = Vector2.zero;

    private float distanceMobToTarget { get { return Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition); } }
    /// <summary>
    /// While state flag 0 is false, every read draws a new factor in 0.7–1, so the speed jitters
    /// from frame to frame.
    /// </summary>
    float deploymentValue { get { if (!refInforms.getStateCodeArray[0]) { return Random.Range(0.7f, 1f); } return 1; } }//광역기 맞았을때 움직임 디버프.

    /// <summary>
    /// With tracking the outer range is 5 and the inner 3.5; without it the outer range is 0.1, so
    /// the drone chases until it is nearly on the target.
    /// </summary>
    float maxlimitDistance { get { if (refInforms.p_enableTrack) { return 5; } return 0.1f; } }
    float minilimitDistance { get { if (refInforms.p_enableTrack) { return 3.5f; } return 1.5f; } }
    
    float forRayCycle { get { return rayCycleDelay; } set { rayCycleDelay = value; } }
    /// <summary>
    /// Every read recomputes speedMultiple and may call OverAttackAnimFunc, so each use repeats
    /// those effects. With tracking and both ratios at 1: at distance 6 (past 5) it returns the
    /// chase vector; at distance 3 with the target lower it returns the away vector; at distance 4
    /// it returns zero.
    /// </summary>
    Vector2 limitVectorForTarget//타겟과의 필요한 벡터값.
    {
        get
        {
            float distanceToTarget = Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition);

            float fromVelocityMinLimit = Mathf.Lerp(0.1f, 1, ((distanceToTarget / minilimitDistance) * curLimitMinDistanceRatio + distanceToTarget));

            // Mathf.Lerp clamps its factor to 0–1; with tracking, ratio 1 and distance 2.5, the
            // factor is 0.5, giving 0.55.
            float fromVelocityMaxLimit = Mathf.Lerp(0.1f, 1, ((distanceToTarget / maxlimitDistance) * curLimitMaxDistanceRatio));

            speedMultiple = Mathf.Lerp(fromVelocityMinLimit, fromVelocityMaxLimit, (distanceToTarget / (maxlimitDistance * curLimitMaxDistanceRatio)) + minilimitDistance * curLimitMinDistanceRatio);

            if (distanceMobToTarget > maxlimitDistance * curLimitMaxDistanceRatio)//플레이어 추적
            {
                OverAttackAnimFunc();
                return refInforms.getCurTargetPosition - refInforms.getCurPosition;
            }
            else if (distanceMobToTarget < minilimitDistance * curLimitMinDistanceRatio && refInforms.getCurTargetPosition.y < refInforms.getCurPosition.y)
            {
                return refInforms.getCurPosition - refInforms.getCurTargetPosition;
            }
            return Vector2.zero;
        }
    }
    /// <summary>
    /// Starts as an empty lambda so it can be invoked without a null check until RunDuringDestroy
    /// clears it.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid OverAttackAnimFunc = () => { };

    public MotionsDroneGeneral(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsIsLoopOverDeathClip += WaitDelayTime;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Runs without end, doing one step per frame until the coroutine is stopped from outside.
    /// </summary>
    public IEnumerator UniformVelocityMovement()
    {
        float randomovingCycleTime = 0;//일정시간동안 포지션 추적으로 바꾸기 위한 카운트 타임.
        binaryRandomValue = dirBinaryRandom;//원운동 방향 결정
        curLimitHeightRatio = UnityEngine.Random.Range(0.55f, 0.65f);//랜덤값으로 Y축 제한치 설정.

        yield return null;
        yield return null;

        while (true)
        {
            if (!moveAvailable)
            {
                yield return null;
                continue;
            }

            int v_curViewToInt = (int)refInforms.v_curViewX;

            // A new non-zero facing is stored and the loop restarts in the same frame without
            // yielding; the second pass finds the values equal and goes on.
            if (refInforms.p_dirView != v_curViewToInt && v_curViewToInt != 0)
            {
                refInforms.p_dirView = v_curViewToInt;
                continue;
            }

            // The timer only grows in General, so after more than 2 s without tracking a new
            // random destination is picked.
            if (randomovingCycleTime > 2f && !refInforms.p_enableTrack)
            {
                randomovingCycleTime = 0;
                refInforms.p_moveState = MobMoveStateGroup.Random;
            }

            switch (refInforms.p_moveState)
            {

                case MobMoveStateGroup.General:
                    randomovingCycleTime += Time.deltaTime;

                    if (ShotPerpendicularRaycastStandardTargetVector())//직각으로 레이쏴서 장애물 있으면 움직임 반대로.
                    {
                        rayCycleDelay = 0;
                        binaryRandomValue = -binaryRandomValue;
                    }
                    // Zero means the drone sits between the inner and outer ranges, or higher than
                    // the target inside the inner range.
                    if (limitVectorForTarget != Vector2.zero)
                    {
                        SpiralShapeTrackToPlayer(binaryRandomValue);//주 움직임 함수
                    }
                    else if (refInforms.p_enableTrack)
                    {
                        CircleShapeTrackToPlayer(binaryRandomValue);//바로 위치 계산해서 공격범위 안에 Y축제한 들어와있을때 주변만 움직임.
                    }
                    else { resultVector = Vector2.zero; }

                    // resultVector is at most unit length, so getIntegMulitiple sets the top
                    // speed.
                    refInforms.getMobRigid.velocity = resultVector * getIntegMulitiple * deploymentValue;//계산된 처리 값을 실질적으로 대입.
                    break;

                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = Vector2.zero;
                    break;

                // Without a connected path-finding script the state stays Random and the velocity
                // is left as it was.
                case MobMoveStateGroup.Random:
                    if (refInforms.connectedPathFindScript != null)
                    {



                        // The int overload of Random.Range excludes the upper bound, so any index
                        // of the list can come up.
                        int RandomBlockCount = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);
                        Vector2 forVelocityBlocks = refInforms.connectedPathFindScript.allNonePathBlockList[RandomBlockCount].pathPoint;
                        refInforms.v_locatedPoint = forVelocityBlocks;

                        refInforms.p_moveState = MobMoveStateGroup.General;

                    }
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Yields one frame and ends.
    /// </summary>
    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    bool ShotPerpendicularRaycastStandardTargetVector()//직각으로 러이를 쏴서 판단망.
    {
        forRayCycle += Time.deltaTime;

        if (forRayCycle < maxRayCycle)//레이쏘는 간격 조정.
        {
            return false;
        }

        forRayCycle = 0;


        // limiteVec points from the target to the drone; dirVector is the reverse, normalized.
        Vector2 limiteVec = refInforms.getCurPosition - refInforms.getCurTargetPosition;
        Vector2 dirVector = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;
        // (y, -x) turns dirVector 90° clockwise; for example (1,0) becomes (0,-1).
        Vector2 perpendicularVec = new Vector2(dirVector.y, -dirVector.x);
        // The start lies 1.5 collider widths to one side, and the ray is cast back across the
        // drone so it sweeps both flanks.
        Vector2 startPoint = refInforms.getCurPosition + perpendicularVec * refInforms.getColliderWirth * 1.5f;

        Debug.DrawRay(startPoint, -perpendicularVec * (2 * refInforms.getColliderWirth * 2), Color.green, 0.5f);

        // Only colliders on layer 3 are hit; the ray is 8 collider widths long.
        if (Physics2D.Raycast(startPoint, -perpendicularVec, 4 * refInforms.getColliderWirth * 2, 1 << 3))
        {
            return true;
        }
        else
        {

            if (refInforms.p_enableTrack)
            {
                // Fires when the drone is not high enough above the target: the ratios are
                // re-rolled and the orbit sign is set to the side the drone is on (+1 when it is
                // right of the target, and also when it is straight above).
                if (limiteVec.normalized.y < curLimitHeightRatio)
                {
                    curLimitHeightRatio = Random.Range(0.61f, 0.81f);
                    curLimitMaxDistanceRatio = Random.Range(0.81f, 1f);
                    curLimitMinDistanceRatio = Random.Range(0.81f, 1f);
                    binaryRandomValue = Mathf.Sign(limiteVec.x);
                    return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Random.Range(-1, 2) yields -1, 0 or 1; only 0 maps to -1, so -1 comes up one time in three.
    /// </summary>
    float dirBinaryRandom { get { if (Random.Range(-1, 2) == 0) { return -1; } else { return 1; } } }

    private void SpiralShapeTrackToPlayer(float _obitDir)//Y축에 적당한 지점에 도착하게 만들어주는 명령 메서드
    {
        // dir is the limit vector turned 90° by the orbit sign; adding it to the radial part tilts
        // the path 45°. For (1,0) with sign 1: (1,-1) normalizes to (0.71,-0.71) after rounding.
        dir = new Vector2((limitVectorForTarget.y * _obitDir), -(limitVectorForTarget.x * _obitDir));

        resultVector = new Vector2((dir.x + limitVectorForTarget.x), dir.y + limitVectorForTarget.y).normalized;

        //계산된 벡터값을 소수점 셋째자리에서 반올림
        resultVector.x = (float)(Mathf.Round((resultVector.x * 100)) * 0.01f * BlockXVelocity);
        resultVector.y = (float)(Mathf.Round((resultVector.y * 100)) * 0.01f);

        if (Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) < 0.5f)//포지션이 타겟의 위치와 일치했을때 멈추기
            resultVector = Vector2.zero;
    }

    /// <summary>
    /// Moves along the pure tangent of the raw target offset, with no stop near the target.
    /// </summary>
    private void CircleShapeTrackToPlayer(float _obitDir)
    {
        Vector2 diffVc2 = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        dir = new Vector2((diffVc2.y * _obitDir), -(diffVc2.x * _obitDir));
        resultVector = dir.normalized;

        resultVector.x = (float)(Mathf.Round((resultVector.x * 100)) * 0.01f * BlockXVelocity);
        resultVector.y = (float)(Mathf.Round((resultVector.y * 100)) * 0.01f);
    }

    float dyingdelay;

    /// <summary>
    /// Returns true once more than 0.4 s of frame time has built up across calls, then starts
    /// counting again from zero.
    /// </summary>
    public bool WaitDelayTime()
    {
        dyingdelay += Time.deltaTime;

        if (dyingdelay > 0.4f)
        {
            dyingdelay = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Drops the delegate references when refInforms runs its destroy callbacks.
    /// </summary>
    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
        OverAttackAnimFunc = null;
    }
}
