using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

/// <summary>
/// Heavy walker movement: chases the target on the ground, plays a turnaround when facing must
/// change, and in the Jump state flies a quadratic arc to landpoint with gravity off.
/// </summary>
public class MotionsScrapHeavy : MobMoveCollect, IMobMoveCollect
{
    // 목표까지 빠르게 이동하는 가속도
    public UnionDelegateFloat speedAccerlate;
    // 1. 목표가 이동을 해야하는데 복도 한 줄에 있다거나 장애물을 만났을 때 뛰어 넘기 위한 점핑 애니메이션
    public UnionDelegateVoid funcJumpAnimTrigger;
    // 2. 또 다른 동작 : 위에서 낙하할 때 아래로 내려온 사이라면 착지 애니메이션
    public UnionDelegateVoid funcLandAnimTrigger;
    // 플라잉 애니메이션이 끝났는지 여복
    public UnionDelegateBool funcIsLoopingFlyAnimClip;
    // 턴어라운드 애니메이션 종료 여부
    public UnionDelegateBool funcIsLoopEndTurnAnim;
    // 아이들 애니메이션 재생 여부
    public UnionDelegateBool funcIsLoopingIdle;
    // 현재 애니메이션 번호
    public int animNumber;
    // 속도의 블록
    private float blockVelocity
    {
        get
        {
            // State code 0 gives full speed; otherwise the walker moves at 30 percent, e.g. an
            // accelerate value of 4 becomes 1.2.
            if (refInforms.getStateCodeArray[0])
            {
                return 1.0f;
            }
            return 0.3f;
        }
    }
    // 적절한 방향과 속도가 조합된 속도 벡터
    private Vector2 resultVec
    {
        // Horizontal part is speed only, without sign; callers multiply by the target direction
        // sign. Vertical part keeps the current fall speed so gravity is not overwritten.
        get => new Vector2(getIntegMulitiple * speedAccerlate() * blockVelocity, refInforms.getMobRigid.velocity.y);
    }
    // 두 점을 이동하기 위한 직선 A
    private Vector2 lineA
    {
        // lineA and lineB are the two legs of a quadratic Bezier curve; lerping between them with
        // the same ratio traces the arc from mobStartPoint through the raised halfPoint toward
        // playerStartPoint.
        get => Vector2.Lerp(mobStartPoint, halfPoint, multipleDistancePointToPoint);
    }
    // 두 점을 이동하기 위한 직선 B
    private Vector2 lineB
    {
        get => Vector2.Lerp(halfPoint, playerStartPoint, multipleDistancePointToPoint);
    }

    // 거리 비율
    private float multipleDistancePointToPoint;
    // 나가는 방향이 적용된 시작 지점
    private Vector2 playerStartPoint;
    // 첫 출발 지점
    private Vector2 mobStartPoint;
    // 두 점의 중간 지점
    private Vector2 halfPoint;

    // 턴 기다리기
    private CustomWaitUntil waitUntilTurnEnd = new CustomWaitUntil();
    // 유휴 기다리기
    private CustomWaitUntil waitUntilIdle = new CustomWaitUntil();
    // 비행 기다리기
    private CustomWaitUntil waitUntilFlyingEnd = new CustomWaitUntil();

    /// <summary>
    /// Clears delegates and waiters on destroy so the coroutine no longer holds references to
    /// animation callbacks.
    /// </summary>
    private void RunDuringDestroy()
    {
        funcJumpAnimTrigger = null;
        funcLandAnimTrigger = null;
        funcIsLoopingFlyAnimClip = null;
        funcIsLoopEndTurnAnim = null;
        waitUntilFlyingEnd = null;
        waitUntilTurnEnd = null;

        speedAccerlate = null;

        jumpAnimRunFunc = null;
        turnAnimRunFunc = null;
        mobMoveClearFunc = null;
    }

    public MotionsScrapHeavy(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        refInforms.funcsRunWhenDeathStart += StopMobCurMovement;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator UniformVelocityMovement()
    {
        // Two frames pass before the waiters are bound, so that the animation delegates can be
        // assigned first.
        yield return null;
        yield return null;
        float randomDirDelayTime = 0;

        CustomWaitUntil.AssighCondition(waitUntilTurnEnd, () =>
        {
            return funcIsLoopEndTurnAnim();
        });

        CustomWaitUntil.AssighCondition(waitUntilFlyingEnd, () =>
        {
            return funcIsLoopingFlyAnimClip();
        });

        CustomWaitUntil.AssighCondition(waitUntilIdle, () =>
        {
            return funcIsLoopingIdle();
        });

        multipleDistancePointToPoint = 0;
        Vector2 forTargetVec = Vector2.zero;

        while (true)
        {
            // 현재 스탠드 상태가 아니라면
            if (!refInforms.v_curStand)
            {
                // 정해진 방향으로 내려올 수 있도록
                refInforms.getMobRigid.velocity = new Vector2(Mathf.Sign(forTargetVec.x), resultVec.y);
                yield return null;
                continue;
            }

            // 랜덤 회전 애니메이션 용
            int randomNumber = Random.Range(0, 8);
            // 명확하게 방향전환을 했을 때 로직
            int curHozizonalView = (int)refInforms.v_curViewX;

            // 방향 전환 (선입력 없이는 못가는 문제)
            if (refInforms.p_dirView != curHozizonalView && curHozizonalView != 0)
            {
                // 턴어라운드 애니메이션 실행
                animNumber = 0;
                refInforms.funcPlayTurnAnim();
                // Horizontal motion stops during the turn so the walker does not slide while the
                // animation plays.
                refInforms.getMobRigid.velocity = new Vector2(0, refInforms.getMobRigid.velocity.y);

                // 턴어라운드 끝나기 까지 기다림
                yield return waitUntilTurnEnd;

                // 유휴 되어 있는지 여부 확인
                yield return waitUntilIdle;
            }

            // 전환이 끝나면 움직이는 방향으로 향함
            else
            {
                // 무작위로 움직이는 시간이 3초가 지나면 이동 동기 모드로 바꾸기
                if (randomDirDelayTime > 3f && refInforms.connectedPathFindScript != null && !refInforms.p_enableTrack)
                {
                    refInforms.p_moveState = MobMoveStateGroup.Random;
                    randomDirDelayTime = 0;
                }

                switch (refInforms.p_moveState)
                {
                    // 추적 모드 상태일 때
                    case MobMoveStateGroup.General:

                        // 방향은 목표 방향만
                        forTargetVec = (refInforms.getCurTargetPosition - refInforms.getCurPosition).normalized;

                        // 특정 거리 이상 떨어지면 이동 시키기
                        float vaule = 0.8f;

                        // The 0.8 horizontal dead zone keeps the walker from jittering back and
                        // forth when it is already under the target.
                        if (Mathf.Abs(refInforms.getCurTargetPosition.x - refInforms.getCurPosition.x) > vaule)
                        {
                            refInforms.getMobRigid.velocity = new Vector2(resultVec.x * Mathf.Sign(forTargetVec.x), resultVec.y);
                            animNumber = 1;
                        }

                        // 특정 거리 이하면 제동 시키기
                        else
                        {
                            animNumber = 0;
                            // Inside the dead zone horizontal speed decays by 80 percent each
                            // frame rather than stopping at once.
                            refInforms.getMobRigid.velocity = new Vector2(refInforms.getMobRigid.velocity.x * 0.2f, resultVec.y);
                        }

                        if (!refInforms.p_enableTrack)
                            randomDirDelayTime += Time.deltaTime;
                    break;

                    // 점프 상태일 때
                    case MobMoveStateGroup.Jump:
                        // 점프 애니메이션 호출
                        funcJumpAnimTrigger();

                        // 중심에서 약간 벗어나게 하여 되돌아오게 만들기
                        playerStartPoint = landpoint + Vector2.right * Random.Range(-0.5f, 0.5f);

                        // 플레이어 너무 가까우면 충돌해서 끼이니까 -- 적어도 0.5는 벗어나게 하기
                        playerStartPoint.y += 0.5f;

                        // 몹의 현재 위치를 시작점으로
                        mobStartPoint = refInforms.getCurPosition;

                        // 시작점부터 플레이어까지 방향
                        Vector2 dirToPlayer = (playerStartPoint - mobStartPoint).normalized;

                        // 시작점과 플레이어의 중간 지점
                        halfPoint = Vector2.Lerp(playerStartPoint, mobStartPoint, 0.5f);

                        // The arc peak sits 10 units above the higher of the two endpoints, so the
                        // jump always rises above both the start and the landing point.
                        if (playerStartPoint.y > mobStartPoint.y)
                        {
                            halfPoint.y = playerStartPoint.y + 10f;
                        }
                        else
                        {
                            halfPoint.y = mobStartPoint.y + 10f;
                        }

                        // 점프가 끝나기를 기다림
                        yield return waitUntilFlyingEnd;

                        // 접지 할수있게 만들기
                        refInforms.getMobObject.layer = getLayerNumberInforms.nonColAllForGrnd;
                        // 중력 제거 하기
                        refInforms.getMobRigid.gravityScale = 0f;

                        // 두 점의 거리 계산
                        float distanceBetweenLandPoint = Vector2.Distance(playerStartPoint, mobStartPoint);

                        // 이동하기
                        while (multipleDistancePointToPoint < 1)
                        {
                            // The ratio grows by deltaTime, so the whole arc takes about one
                            // second whatever the distance.
                            multipleDistancePointToPoint += Time.deltaTime * 5 / 5;
                            float angleValue = Mathf.Lerp(0, 125f, multipleDistancePointToPoint);

                            refInforms.getMobRigid.MovePosition(Vector2.Lerp(lineA, lineB, multipleDistancePointToPoint));
                            yield return null;
                        }

                        // Collision layer and gravity are restored only after the ratio reaches 1,
                        // and the ratio is reset so the next jump starts from the beginning of the
                        // curve.
                        refInforms.getMobObject.layer = getLayerNumberInforms.landable;

                        multipleDistancePointToPoint = 0;

                        // 중력 되돌려 놓기
                        refInforms.getMobRigid.gravityScale = 1f;
                        // 착지 애니메이션 supprot 함수 호출
                        funcLandAnimTrigger();

                        // 상태는 멈춤 상태로 전환
                        refInforms.p_moveState = MobMoveStateGroup.Stop;
                    break;

                    // 움직이길 용인하지 않음
                    case MobMoveStateGroup.Stop:
                        refInforms.getMobRigid.velocity = new Vector2(0, resultVec.y);
                        animNumber = 0;
                        break;

                    // 무작위 동선
                    case MobMoveStateGroup.Random:
                        // 이동 점
                        if (refInforms.connectedPathFindScript != null)
                        {
                            // Integer Random.Range(-2, 2) yields -2 to 1, so the offset is -2.5
                            // for three of four results and +2.5 for one.
                            float plusVaule = Random.Range(-2, 2);
                            Vector2 pathBasedTargetMovePoint = refInforms.v_locatedPoint;
                            pathBasedTargetMovePoint.x = pathBasedTargetMovePoint.x +
                                (plusVaule < 0 ? -2.5f : 2.5f);

                            Vector2 result = pathBasedTargetMovePoint - (Vector2)refInforms.connectedPathFindScript.transform.position;

                            // The new x is kept only when it lies inside the path object's box,
                            // taken as half its local scale around its position; otherwise the old
                            // point stays.
                            if (
                                Mathf.Abs(result.x) < refInforms.connectedPathFindScript.transform.localScale.x * 0.5 &&
                                Mathf.Abs(result.y) < refInforms.connectedPathFindScript.transform.localScale.y * 0.5)
                            {
                                refInforms.v_locatedPoint.x = pathBasedTargetMovePoint.x;
                            }

                            refInforms.p_moveState = MobMoveStateGroup.General;
                        }

                        break;
                }
                yield return null;
            }
        }
    }

    public IEnumerator AccelerationMovement()
    {
        yield break;
    }

    /// <summary>
    /// Runs on death start: clears any tilt on z and restores gravity so the body can fall.
    /// </summary>
    public void StopMobCurMovement()
    {
        refInforms.getMobObject.transform.eulerAngles = new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y, 0);
        refInforms.getMobRigid.gravityScale = 1f;
    }
    
    public int GetAnimNumber()
    {
        return animNumber;
    }
}
