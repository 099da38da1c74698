/*
 * Steers a mob along a spiral toward its target. In the General state it heads 45 degrees to one
 * side of the target direction, holding the side in sprialType and flipping it when a periodic
 * perpendicular raycast meets ground. Close to the target it stops picking a new heading and damps
 * its velocity instead. Stop zeroes velocity, Track moves horizontally at 80% of p_speedFigures,
 * and Random picks a waypoint from the path finder before returning to General.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsDustNormal : MobMoveCollect, IMobMoveCollect
{
    // 1. 플레이어가 목표가 되고 따라다닌다.
    // 2. 위치에 따른 배치 값 도출
    // 레이캐스트가 발동되면 나선 방향이 반대로 바뀌도록 !

    private Vector2 resultVector;
    private float deploymentValue
    {
        get
        {
            // Full speed when the first state code is set, otherwise 30%.
            if (refInforms.getStateCodeArray[0])
            {
                return 1f;
            }
            return 0.3f;
        }
    }

    /// <summary>
    /// Seconds since the last raycast check, read and written through forRayCycle.
    /// </summary>
    private float rayCycleDelay;
    private CustomWaitForSeconds zeroPointOne = new CustomWaitForSeconds();

    /// <summary>
    /// Spiral side, 1 or -1; the code only ever negates it.
    /// </summary>
    private int sprialType = 1;
    /// <summary>
    /// Minimum seconds between two raycast checks.
    /// </summary>
    private float maxRayCycle = 0.5f;
    private float forRayCycle
    {
        set => rayCycleDelay = value;
        get => rayCycleDelay;
    }

    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;

        zeroPointOne = null;
    }

    public MotionsDustNormal(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        // Registers the destroy cleanup and sets zeroPointOne to a 0.1 second wait.
        CustomWaitForSeconds.AssighDelayTime(zeroPointOne, 0.1f);
    }

    /// <summary>
    /// Skips two frames, then handles one state per frame. disForTarget survives between frames, so
    /// Track reuses the last horizontal sign computed in General.
    /// </summary>
    public IEnumerator UniformVelocityMovement()
    {
        float randomovingCycleTime = 0;
        Vector2 disForTarget = Vector2.zero;

        yield return null;
        yield return null;

        while (true)
        {
            switch (refInforms.p_moveState)
            {
                // 이동 상태
                case MobMoveStateGroup.General:
                    randomovingCycleTime += Time.deltaTime;

                    if (refInforms.p_enableTrack)
                    {
                        // While tracking, the aim point is 3 units above the target, so the mob
                        // hovers over it.
                        disForTarget = (refInforms.getCurTargetPosition + (Vector2.up * 3)) - refInforms.getCurPosition;
                    }
                    else
                    {
                        disForTarget = refInforms.getCurTargetPosition - refInforms.getCurPosition;
                    }

                    // 일정 시간이 지나면 방향 전환 해라
                    if (randomovingCycleTime > 3 && !refInforms.p_enableTrack)
                    {
                        // The timer grows in General even while tracking, but it only triggers
                        // Random after 3 s when not tracking.
                        randomovingCycleTime = 0;
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                    }

                    // 물체가 감지되면 나선형 방향 변경
                    resultVector = GetVectorSpiralShapeTrack(sprialType, disForTarget);

                    // A hit flips sprialType, so the heading is recomputed on the opposite side in
                    // the same frame.
                    if (ShotPerpendicularRaycastStandardTargetVector())
                    {
                        resultVector = GetVectorSpiralShapeTrack(sprialType, disForTarget);
                    }

                    // The 1.5 distance test uses the raw target without the 3-unit lift. Inside
                    // it, the current velocity is scaled per axis by the remaining distance capped
                    // at 1; with 0.4 units left in x, x speed drops to 40% of the previous frame's
                    // each frame.
                    if (Vector2.Distance(refInforms.getCurTargetPosition, refInforms.getCurPosition) > 1.5f)
                    {
                        refInforms.getMobRigid.velocity = resultVector * getIntegMulitiple * deploymentValue;
                    }
                    else
                    {
                        float x = Mathf.Min(1.0f, Mathf.Abs(disForTarget.x));
                        float y = Mathf.Min(1.0f, Mathf.Abs(disForTarget.y));
                        refInforms.getMobRigid.velocity = new Vector2(x * refInforms.getMobRigid.velocity.x, y * refInforms.getMobRigid.velocity.y);
                    }

                    break;

                // 정지 상태
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = Vector2.zero;
                    break;

                // 고정 값으로 추적
                case MobMoveStateGroup.Track:
                    // Uses the sign of the last General offset. If General never ran it is zero,
                    // and Mathf.Sign returns 1, so the mob moves right.
                    refInforms.getMobRigid.velocity = new Vector2((refInforms.p_speedFigures * 0.8f) * Mathf.Sign(disForTarget.x), 0);
                    break;

                // 무작위 동선
                case MobMoveStateGroup.Random:
                    // 이동 점
                    if (refInforms.connectedPathFindScript != null)
                    {
                        // Picks an index from 0 to Count-1 and stores that block's point as
                        // v_locatedPoint, then hands back to General.
                        int randomNumber = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);

                        refInforms.v_locatedPoint =
                            refInforms.connectedPathFindScript.allNonePathBlockList[randomNumber].pathPoint;

                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    break;
            }
            yield return null;
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    // 수직 방향 레이캐스트
    private bool ShotPerpendicularRaycastStandardTargetVector()
    {
        // The timer keeps accumulating while resultVector.x is 0, so a check can fire as soon as x
        // becomes nonzero.
        forRayCycle += Time.deltaTime;

        // 레이캐스트 검출 주기를 기다리고 목표 위치를 둘다 인식하지 못했으면
        if (forRayCycle < maxRayCycle || resultVector.x == 0)
        {
            return false;
        }

        forRayCycle = 0;

        // 방향 벡터
        Vector2 result = resultVector;

        // 수직방향 벡터1
        Vector2 revertPerVec1 = new Vector2(-result.y, result.x);
        // 수직방향 벡터2
        Vector2 revertPerVec2 = new Vector2(result.y, -result.x);

        // 벡터들간의 부호 비교
        float bool1 = Mathf.Sign(resultVector.y) + Mathf.Sign(revertPerVec1.y);
        // bool1 is zero when the heading's x and y have opposite signs, and bool2 when they match,
        // with Sign counting 0 as positive. Each branch casts along the perpendicular whose y sign
        // matches the heading's y. Example: (0.6,0.8) gives bool2 = 0 and a ray along (-0.8,0.6).
        float bool2 = Mathf.Sign(resultVector.y) + Mathf.Sign(revertPerVec2.y);

        // 위
        if (bool1 == 0)
        {
            RaycastHit2D downRay;
            Debug.DrawRay(refInforms.getCurPosition, revertPerVec2 * 1.5f * refInforms.getColliderWirth * 1f, Color.green, 0.5f);

            // The ray runs 1.5 collider widths on the ground layer; DrawRay shows the same segment
            // for 0.5 s in the editor.
            if (downRay = Physics2D.Raycast(
                refInforms.getCurPosition,
                revertPerVec2,
                refInforms.getColliderWirth * 1.5f,
                1 << getLayerNumberInforms.forGround))
            {
                sprialType *= -1;
                return true;
            }
        }

        // 아래
        else if (bool2 == 0)
        {
            RaycastHit2D upRay;
            Debug.DrawRay(refInforms.getCurPosition, revertPerVec1 * 1.5f * refInforms.getColliderWirth * 1f, Color.green, 0.5f);

            if (upRay = Physics2D.Raycast(
                refInforms.getCurPosition,
                revertPerVec1,
                refInforms.getColliderWirth * 1.5f,
                1 << getLayerNumberInforms.forGround))
            {
                sprialType *= -1;
                return true;
            }
        }
        return false;
    }

    // 나선형 방향 - 타입 -1 또는 1
    private Vector2 GetVectorSpiralShapeTrack(int _type, Vector2 _dir)
    {
        // Adds the unit direction to its unit perpendicular for a heading 45 degrees off: type -1
        // turns clockwise, any other value anticlockwise. Example: (1,0) gives (0.71,-0.71) for -1
        // and (0.71,0.71) for 1.
        Vector2 result = _dir.normalized;

        if (_type == -1)
        {
            Vector2 revertPerVec = new Vector2(result.y, -result.x);
            return (result + revertPerVec).normalized;
        }

        Vector2 revertPerVec2 = new Vector2(-result.y, result.x);
        return (result + revertPerVec2).normalized;
    }
}
