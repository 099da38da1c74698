/*
 * Raises a spawned shield in front of a guard robot when an incoming collider is judged to be
 * heading at it. InspectCol, run for colliders in sight, sets shieldReaction from CalculationAngle
 * and a line check. CheckCondition needs that flag plus a 2 s cooldown counted by isReady.
 * AttackRun stops the robot, turns off knockback and plays the guard animation, then waits for
 * RunActiveShield to spawn the shield. It holds the shield while it has hp, lies between robot and
 * player, the robot faces the player and time remains, then hurts it, clears the references and
 * waits for idle; ReInitialzation clears the shield on death.
 */
using System.Collections;
using static UnionFactorRead;
using UnityEngine;

internal class HitPatternRobotGuardTp1 : MobAttackCollect, IMobAttackCollect
{
    // main routine code == 1

    private const float MAX_COOLTIME = 2f;
    private const float INI_DURATION = 2f;

    private bool shieldReaction;
    /// <summary>
    /// Grows only while below MAX_COOLTIME, so it stops at the first value at or above 2 s.
    /// </summary>
    private float curCoolTime;
    /// <summary>
    /// Seconds the shield may still be held. It starts at INI_DURATION each pass and can be
    /// extended by AddDuration.
    /// </summary>
    private float curDuration;

    private GameObject shieldObject;

    private MobLevelStatCollect curShieldStat;

    public UnionDelegateVoid funcPlayGuardAnim;
    public UnionDelegateVoid funcStopGuardAnim;

    public UnionDelegateVector2 funcGetPlacePoint;

    public UnionDelegateBool funcIsLoopingIdle;

    private CustomWaitUntil waitEnableShield = new CustomWaitUntil();

    private CustomWaitUntil waitUntilIdleClip = new CustomWaitUntil();

    public HitPatternRobotGuardTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // 생성자
        attackRoutine = AttackRun();

        // Released once RunActiveShield has stored a spawned shield. Because shieldObject is
        // nulled at the end of each pass, the wait re-arms for the next one.
        CustomWaitUntil.AssighCondition(waitEnableShield, () => { return shieldObject != null; });

        CustomWaitUntil.AssighCondition(waitUntilIdleClip, () => { return funcIsLoopingIdle(); });
        
        // Plain assignment, so it replaces any earlier handler for this event.
        refInforms.funcsRunAfterColInSight = InspectCol;

        refInforms.funcsRunWhenDeathStart += ReInitialzation;

        refInforms.funcsRunOnDestroy += RunDuringDestroy;


    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            curDuration = INI_DURATION;
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            refInforms.getMobStat.isInfluencedByKnockBack = false;

            // activate anim
            funcPlayGuardAnim();

            // wait until shield activation
            yield return waitEnableShield;

            // -- 생성하고 curHp 다른 스크립트에서 찾을려고 하는데, 
            // 스크립트는 갱신되었지만, 다른 스크립트가 초기화 되지 않아, 값을 찾을 수 없음
            // 그래서 라인을 스킵했음
            yield return null;
            yield return null;

            // Cached so the hold loop can read the shield's hp and countTp1 every frame.
            curShieldStat = shieldObject.GetComponent<MonsterController>().mobLevelStat;

            // wait until end condition
            while (curShieldStat.curHp > 0
            && CheckPosition() && CheckDir() && CheckDuration())
            {
                curDuration -= Time.deltaTime;
                // The net change per frame is minus deltaTime plus 0 or 1; see AddDuration.
                curDuration += AddDuration();
                yield return null;
            }
            
            // Reached however the hold loop ends, so the shield gets the same hurt whether its hp
            // ran out, the player moved, the robot turned or time expired.
            MobLevelStatCollect.MobHurtFunc(shieldObject, 10000, 1);

            // stop anim
            funcStopGuardAnim();
            
            curShieldStat = null; 
            shieldObject = null;

            // wait until anim finish
            yield return waitUntilIdleClip;

            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        // 수행 완료 후 호출되는 함수, undo 같은 역할
        shieldReaction = false;
        refInforms.p_moveState = MobMoveStateGroup.General;
        refInforms.getMobStat.isInfluencedByKnockBack = true;
        
        curCoolTime = 0;
        
        return true;
    }

    public bool CheckCondition()
    {
        // 환경을 체크하고, 조건을 만족시키면 true를 반환한다.
        return shieldReaction && curCoolTime >= MAX_COOLTIME;
    }

    public bool isReady()
    {
        // 쿨타임을 체크한다.
        if (curCoolTime < MAX_COOLTIME)
        {
            curCoolTime += Time.deltaTime;
        }
        // Always false; readiness here is expressed only through curCoolTime in CheckCondition.
        return false;
    }

    private void InspectCol(Collider2D _col)
    {
        // -- 중요, 몬스터의 얼굴 방향으로 플레이어가 감지가 되는게 맞는 지 확인하는 함수
        // 총알에 대한 custom collider도 지원하기 위해, 따로 함수로 실행

        if (_col.transform == player.transform)
        {
            // The player's own collider is never treated as an incoming threat, and it also clears
            // any earlier reaction.
            shieldReaction = false;
            return;
        }

        CalculationAngle(_col.transform.position, _col.transform.rotation.eulerAngles);

        if (!shieldReaction)
        {
            return;
        }

        // raycast
        RaycastHit2D rayHit = Physics2D.Linecast(_col.transform.position, refInforms.getCurPosition,
            1 << getLayerNumberInforms.landable);
        // Only colliders on the landable layer count. The reaction survives only if the first such
        // hit on the line from the collider to the robot is the robot itself; a hit on anything
        // else, or no hit at all, clears it.
        if (rayHit.transform?.gameObject == refInforms.getMobObject)
        {
            return;
        }
        
        shieldReaction = false;

    }

    private void CalculationAngle(Vector2 _position, Vector3 _rotation)
    {

        // Despite its name, curToBullet points from the collider to the robot. uppOffset and
        // lowOffset point to spots just above and just below it, and the angles to them are the
        // upper and lower half-widths of an acceptance cone.
        Vector2 curToBullet = (refInforms.getCurPosition - _position).normalized;

        Vector2 uppOffset = (refInforms.getCurPosition + new Vector2(0, refInforms.getColliderHeight + 0.1f) -
                             _position).normalized;
        Vector2 lowOffset = (refInforms.getCurPosition - new Vector2(0, refInforms.getColliderHeight) - _position)
            .normalized;

        Debug.DrawRay(_position, curToBullet, Color.green, 5f);
        Debug.DrawRay(_position, uppOffset, Color.white, 5f);
        Debug.DrawRay(_position, lowOffset, Color.white, 5f);

        // 플레이어 쪽 허용 각도 벡터와의 각도 계산
        float uppLimitAngle = Vector2.Angle(curToBullet, uppOffset);
        float lowLimitAngle = Vector2.Angle(curToBullet, lowOffset);
        // The collider's heading comes from its z rotation; for example, 180° gives (-1, 0).
        Vector2 forwardVector = new Vector2(Mathf.Cos(_rotation.z * Mathf.Deg2Rad), Mathf.Sin(_rotation.z * Mathf.Deg2Rad));
        // A heading that tilts above the direct line counts if it is inside the upper half-cone;
        // one that tilts below counts if it is inside the lower half-cone. A heading with exactly
        // the same y as the direct line falls through to false.
        float forwardAngle = Vector2.Angle(curToBullet, forwardVector);

        // 몬스터의 방어 각도 계산
        if (forwardVector.y - curToBullet.y > 0 && uppLimitAngle > forwardAngle)
        {
            shieldReaction = true;
            return;
        }
        if (forwardVector.y - curToBullet.y < 0 && lowLimitAngle > forwardAngle)
        {
            shieldReaction = true;
            return;
        }
        shieldReaction = false;

    }

    private void ReInitialzation()
    {
        shieldReaction = false;

        // Sets curKnockBackCount to 5 when death starts. Any live shield is hurt so it does not
        // outlast the robot.
        refInforms.getMobStat.curKnockBackCount = 5f;

        if (shieldObject != null)
        {
            MobLevelStatCollect.MobHurtFunc(shieldObject, 10000f, 1);
        }
        curShieldStat = null;
        shieldObject = null;
    }

    public void RunActiveShield()
    {
        // guard complete event 에서 실행할 것이다.
        shieldObject = MonsterCreatureManager.Spawn(-2, funcGetPlacePoint());

        return;
    }

    #region subRoutine
    private bool CheckPosition()
    {
        // Compares horizontal offsets only. Example: with the robot at x 0, the place point at 1.2
        // and the player at 0.8, 1.2 > 0.8 gives false and the hold ends.
        float shieldDist = funcGetPlacePoint().x - refInforms.getCurPosition.x;
        float targetDist = getPlayerPosition.x - refInforms.getCurPosition.x;

        if (Mathf.Abs(shieldDist) > Mathf.Abs(targetDist))
        {
            return false;
        }

        return true;
    }

    private bool CheckDir()
    {
        // The robot must face the side the player is on; if the player crosses to the other side,
        // the hold ends.
        if (refInforms.getSignForRotationY != Mathf.Sign(getPlayerPosition.x - refInforms.getCurPosition.x))
        {
            return false;
        }

        return true;
    }

    private bool CheckDuration()
    {
        if (curDuration > 0)
        {
            return true;
        }

        return false;
    }

    private int AddDuration()
    {
        // Example: curDuration 1.5 with countTp1 2 returns 1 and clears the count, so the duration
        // becomes about 2.5. At 3.2 it returns 0 and leaves countTp1 untouched for a later frame.
        if (curShieldStat.countTp1 == 0 || curDuration > 3f)
        {
            return 0;
        }

        curShieldStat.countTp1 = 0;
        return 1;
    }
    #endregion

    #region dispose field

    void RunDuringDestroy()
    {
        // apply subject
        damageBoxAvailableFunc = null;

        reInitialzationFunc = null;

        animFunc = null;

        funcPlayGuardAnim = null;

        funcStopGuardAnim = null;

        funcGetPlacePoint = null;

        funcIsLoopingIdle = null;

        waitEnableShield = null;

        waitUntilIdleClip = null;

        curShieldStat = null;

        shieldObject = null;
    }
    #endregion
}
