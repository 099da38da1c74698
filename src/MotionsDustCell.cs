/*
 * Drives one mob's rigidbody each frame from the state held in refInforms.p_moveState. In General
 * it drifts toward the current target on a path that mixes a direct pull with a sideways push,
 * whose side a perpendicular raycast flips or a timer re-rolls. Stop zeroes velocity, and Track
 * moves it to the player's position plus landpoint. Random picks a new waypoint from the path
 * finder and returns to General. The constructor registers RunDuringDestroy so the inherited
 * delegate fields are cleared on destroy.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

public class MotionsDustCell : MobMoveCollect, IMobMoveCollect
{
    // 플레이어 추적 값 (무작위) -- 플레이어 레이어는 여러개리까 무조건 적인 게 아니여야 한다.
    private float randomTrackValue;
    // 위치의 따른 배치 계산 값
    private float deploymentValue
    {
        // Read fresh on every access: 1 when the first state code is set, otherwise a new random
        // factor in 0.4–1, so the speed can change from frame to frame.
        get
        {
            if (refInforms.getStateCodeArray[0])
            {
                return 1;
            }
            return Random.Range(0.4f, 1f);
        }
    }
    // 이진값 무작위 반환
    private float dirBinaryRandom
    {
        get
        {
            // Integer Random.Range excludes its upper bound, so this picks 0 or 1 with equal odds
            // and yields -1 or 1.
            if(Random.Range(0,2) == 0)
            {
                return -1;
            }
            return 1;
        }
    }
    // X축 방향 이동의 제하ㅐ
    private float blockXVelocity = 1f;

    /// <summary>
    /// Drops the inherited animation and clear delegates so they no longer reference their targets
    /// once the mob is destroyed; the constructor hooks it into funcsRunOnDestroy.
    /// </summary>
    private void RunDuringDestroy()
    {
        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }

    public MotionsDustCell(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        randomTrackValue = Random.Range(1.3f, 1.8f);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AccelerationMovement()
    {
        yield return null;
    }

    /// <summary>
    /// Runs forever with one pass per frame. Each branch ends with a break that falls through to
    /// the single yield at the bottom, so at most one state is handled per frame, and the four
    /// local timers and values persist across frames.
    /// </summary>
    public IEnumerator UniformVelocityMovement()
    {
        // 방향 전환을 해야하는 시간 관련 수치
        float movingTime = 0f;

        // 이진값 무작위 결과
        float binaryRandomValue = dirBinaryRandom;

        // 수치 테스트
        float vauleTest = 0;

        // 무작위로 이동하는 주기
        float randomMoveCycleTime = 0;

        while (true)
        {
            // 이동가능
            if (!moveAvailable)
            {
                // While moveAvailable is false the rigidbody keeps whatever velocity it had; the
                // loop only waits a frame.
                yield return null;
                continue;
            }

            switch (refInforms.p_moveState)
            {
                // 이동 상태
                case MobMoveStateGroup.General:
                    // 0 시작
                    int curHValue = (int)refInforms.v_curViewX;

                    // 일정 시간이 지나면 방향 전환 해라
                    if (randomMoveCycleTime > 0.8f && refInforms.connectedPathFindScript != null)
                    {
                        // randomMoveCycleTime only grows while not tracking. After 0.8 s of
                        // untracked movement with a path finder attached, the state switches to
                        // Random, which sets a fresh waypoint and hands back to General.
                        randomMoveCycleTime = 0;
                        refInforms.p_moveState = MobMoveStateGroup.Random;
                    }

                    // 방향 벡터
                    Vector2 dirTarget = refInforms.getCurTargetPosition - refInforms.getCurPosition;

                    // 추적 중에 플레이어와 가까운 범위 안이면 이동하지 않음
                    if (refInforms.p_enableTrack)
                    {
                        // No new velocity is issued when the player is within half of the player
                        // collider's vertical extent horizontally and within 0.8 of it vertically.
                        // The break leaves the switch, so the previous velocity stays.
                        if (
                            playerCol.bounds.extents.y * 0.5f > Mathf.Abs(refInforms.getPlayerObject.transform.position.x - refInforms.getCurPosition.x) &&
                            playerCol.bounds.extents.y * 0.8f > Mathf.Abs(refInforms.getPlayerObject.transform.position.y - refInforms.getCurPosition.y))
                        {
                            break;
                        }
                    }

                    // 동선의 목표 지점에 도착하면 정지
                    if (!refInforms.p_enableTrack)
                    {
                        randomMoveCycleTime += Time.deltaTime;

                        // When wandering, coming within 0.2 units of v_locatedPoint halts the mob
                        // until Random picks another point.
                        if (Vector2.Distance(refInforms.v_locatedPoint, refInforms.getCurPosition) < 0.2f)
                        {
                            refInforms.getMobRigid.velocity = Vector2.zero;
                            break;
                        }
                    }

                    // 무작위로 이동 - 중심을 따라 가면서 값을 반환함
                    movingTime += Time.deltaTime;

                    // 부딪치면 위치 반전
                    vauleTest += Time.deltaTime;
                    bool isWallReactED = false;

                    // vauleTest is a 0.8 s cooldown, so one wall contact flips the sideways side
                    // once rather than every frame the ray keeps hitting.
                    if (ShotPerpendicularRaycastStandardTargetVector() && vauleTest > 0.8f)
                    {
                        vauleTest = 0;
                        binaryRandomValue *= -1;
                        isWallReactED = true;
                    }

                    // Without a wall flip the side is re-rolled after 3 to 4.5 s; the threshold is
                    // drawn again on every check.
                    if (movingTime > 3 * Random.Range(1f, 1.5f) && !isWallReactED)
                    {
                        binaryRandomValue = dirBinaryRandom;
                        movingTime = 0;
                    }

                    // The perpendicular of dirTarget times ±1 is added to dirTarget times
                    // randomTrackValue and normalized. Both terms share dirTarget's length, so
                    // only the weight ratio matters. Example: dirTarget (1,0), side 1, weight 1.5
                    // gives (1.5,-1), about (0.83,-0.55), which is then rounded to two decimals.
                    Vector2 resultVecED = (new Vector2(dirTarget.y * (binaryRandomValue), -dirTarget.x * binaryRandomValue) + (dirTarget * randomTrackValue)).normalized;
                    resultVecED.x = (Mathf.Round(resultVecED.x * 100) * 0.01f) * blockXVelocity;
                    resultVecED.y = (Mathf.Round(resultVecED.y * 100) * 0.01f);

                    refInforms.getMobRigid.velocity = resultVecED * getIntegMulitiple * deploymentValue;
                    break;

                // 정지 상태
                case MobMoveStateGroup.Stop:
                    refInforms.getMobRigid.velocity = Vector2.zero;
                    break;

                // 고정 값으로 추적
                case MobMoveStateGroup.Track:

                    movingTime += Time.deltaTime;

                    if (movingTime > 4 * Random.Range(0.5f, 0.9f))
                    {
                        binaryRandomValue = dirBinaryRandom;
                        movingTime = 0;
                    }

                    // Track skips the wander math and moves straight to the player's position
                    // offset by the inherited landpoint. movingTime still re-rolls the side, so a
                    // later return to General starts with a fresh one.
                    Vector2 resultVecST = (Vector2)refInforms.getPlayerObject.transform.position + landpoint;
                    refInforms.getMobRigid.MovePosition(resultVecST);
                    break;

                // 무작위 동선
                case MobMoveStateGroup.Random:
                    // 이동 점
                    if (refInforms.connectedPathFindScript != null)
                    {
                        // Picks an index from 0 to Count-1 and stores that block's point as
                        // v_locatedPoint, which General's arrival check tests against.
                        int randomNumber = Random.Range(0, refInforms.connectedPathFindScript.allNonePathBlockList.Count);
                        refInforms.v_locatedPoint = refInforms.connectedPathFindScript.allNonePathBlockList[randomNumber].pathPoint;
                        refInforms.p_moveState = MobMoveStateGroup.General;
                    }
                    break;
            }
            yield return null;
        }
    }

    // 수직 방향 레이캐스트
    private bool ShotPerpendicularRaycastStandardTargetVector()
    {
        // 방향 벡터를
        Vector2 dirTargetNormal = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

        // 수직 벡터로 바꾸기
        Vector2 validPerVec = new Vector2(dirTargetNormal.y, -dirTargetNormal.x);

        // 수직 벡터에 콜라이더 크기를 곱하기
        validPerVec.x *= refInforms.getColliderWirth;
        // validPerVec now has the length of the collider width. The ray starts 1.5 widths out on
        // one side and runs 3.5 widths back across the mob, ending 2 widths past its centre on the
        // other side, so a wall on either flank is caught.
        validPerVec.y *= refInforms.getColliderWirth;

        // 콜라이더 크기의 1.5배 떨어진 곳에서 발동하기
        return Physics2D.Raycast(
            (Vector2)refInforms.getCurPosition + (validPerVec * 1.5f),
            -(validPerVec),
            refInforms.getColliderWirth * 2 + (refInforms.getColliderWirth * 1.5f),
            8
            );
    }
}
