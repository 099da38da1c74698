/*
 * Turns the mob into a shielded form on any of three triggers: a player bullet aimed at its body,
 * being hurt, or the player coming within 0.8 units. InspectCol is assigned to
 * funcsRunAfterColInSight; it checks line of sight and aim and sets shieldReaction. The hurt-start
 * callback sets isHurt. AttackRun holds the mob in place with the conversion animation and applies
 * the buff while the attack loop plays. It ends once score is below zero and the clip loops over.
 * ReturnStatOrigin restores stats and flags on success and at death start.
 */
using System.Collections;
using UnityEngine;
using static UnionFactorRead;

class HitPatternScrapTransmog : MobAttackCollect, IMobAttackCollect
{
    public const float SHIELD_DAMAGE = 1f;
    public const float SHIELD_KNOCKBACK = 4f;

    bool shieldReaction;
    bool isHurt;
    /// <summary>
    /// Time left in the shielded form. CheckCondition sets it to 1, each hit while it is under 2
    /// adds 1, and otherwise each frame subtracts its frame time.
    /// </summary>
    float score;
    CustomWaitUntil waitForLoopingIdleAnim = new CustomWaitUntil();
    CustomWaitUntil waitForLoopOverClip = new CustomWaitUntil();
    public UnionDelegateVoid funcPlayConvertAnim;
    public UnionDelegateVoid funcStopConvertAnim;
    public UnionDelegateBool funcIsLoopingIdleAnim;
    public UnionDelegateBool funcIsLoopingAttackAnim;
    public UnionDelegateBool funcIsLoopOverClip;

    public HitPatternScrapTransmog(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // Plain assignment, so this replaces any handler already attached instead of adding to it.
        refInforms.funcsRunAfterColInSight = InspectCol;
        refInforms.funcsRunWhenHurtStart += ActiveDetectionIsHitted;
        refInforms.funcsRunWhenDeathStart += ReturnStatOrigin;

        CustomWaitUntil.AssighCondition(waitForLoopingIdleAnim,
            () => funcIsLoopingIdleAnim());
        CustomWaitUntil.AssighCondition(waitForLoopOverClip,
            () => funcIsLoopOverClip() || funcIsLoopingIdleAnim());

        //provide func to refInforms
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            funcPlayConvertAnim();

            //충격시 맞음이 참이고, score가 2가 미만일 때
            if (isHurt && score < 2)
            {
                score += 1;
                isHurt = false;
            }

            //쉴드 활성화 될 때
            if (funcIsLoopingAttackAnim())
                RunBuffDuringTransmog();

            // Entered with score 1 and no further hits, the form lasts at least about 1 s and ends
            // on the first loop-over after score goes negative. A hit at score 1.5 raises it to
            // 2.5, and later hits are ignored until it falls under 2.
            if (funcIsLoopOverClip() && score < 0)
            {
                score = 0;
                funcStopConvertAnim();
                yield return waitForLoopOverClip;
                refInforms.p_mainRoutineCode = 0;
            }
            else
                score -= Time.deltaTime;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        ReturnStatOrigin();
        return true;
    }

    public bool CheckCondition()
    {
        if (!refInforms.p_enableTrack)
            return false;

        // Any trigger also resets the timer and consumes the pending hit, so AttackRun does not
        // count it again.
        if (shieldReaction || isHurt || refInforms.getNormToPlayer < 0.8f)
        {
            score = 1;
            isHurt = false;
            return true;
        }
        else
            return false;
    }

    public bool isReady()
    {
        return false;
    }

    public void RunBuffDuringTransmog()
    {
        refInforms.getMobStat.curResistance = 0.7f;
        refInforms.getMobStat.curKnockBackCount = 0;
    }

    public float GetDamageValue()
    {
        return SHIELD_DAMAGE * refInforms.getMobStat.basicPower;
    }

    public float GetknockBackValue()
    {
        return SHIELD_KNOCKBACK;
    }

    void InspectCol(Collider2D _col)
    {
        // 1. 충돌체가 플레이어 총알일 것
        // 2. 충돌체의 각도 내 몬스터의 몸체부분이 x축 짧만큼 바라보는 방항일 것
        float dist = Vector2.Distance(refInforms.getCurPosition, _col.transform.position);
        // Only the landable layer is cast against, so no hit (or a hit on the mob itself) means nothing
        // landable lies between shot and mob.
        RaycastHit2D ray = Physics2D.Raycast(_col.transform.position, (refInforms.getCurPosition - (Vector2)_col.transform.position).normalized,
            dist, 1 << getLayerNumberInforms.landable);

        if (_col.transform.gameObject.layer == getLayerNumberInforms.bulletForPlayer)
            if (ray.collider == null || ray.transform.gameObject == refInforms.getMobObject)
            {
                CalculationAngle(_col.transform.position, _col.transform.rotation.eulerAngles);
                return;
            }
        // Reached for non-bullets and for blocked shots, since a clear shot returns early.
        // CalculationAngle only ever sets the flag true, so a clear shot that misses the cone
        // leaves the previous value.
        shieldReaction = false;
    }

    void CalculationAngle(Vector2 _position, Vector3 _rotation)
    {
        float targetHalfLength = refInforms.getColliderHeight;

        Vector2 dirToBoss = (refInforms.getCurPosition - _position).normalized;
        Vector2 upperPoint = (refInforms.getCurPosition + new Vector2(0, targetHalfLength + 0.1f) - _position).normalized;
        Vector2 lowerPoint = (refInforms.getCurPosition - new Vector2(0, targetHalfLength) - _position).normalized;

        Debug.DrawRay(_position, dirToBoss, Color.green, 5f);
        Debug.DrawRay(_position, upperPoint, Color.white, 5f);
        Debug.DrawRay(_position, lowerPoint, Color.white, 5f);
        float upperAngle = Vector2.Angle(dirToBoss, upperPoint);
        float lowerAngle = Vector2.Angle(dirToBoss, lowerPoint);

        // Takes the bullet's heading from its z rotation as a unit vector, e.g. 10° gives (0.985,
        // 0.174).
        Vector2 shotPoint = new Vector2(Mathf.Cos(_rotation.z * Mathf.Deg2Rad), Mathf.Sin(_rotation.z * Mathf.Deg2Rad));
        float nomalAngle = Vector2.Angle(dirToBoss, shotPoint);

        // A shot above the center line must fall inside the upper angle, and one below it inside
        // the lower angle. With the bullet at (0,0), the mob at (4,0) and height 1, the limits are
        // 15.4° upward and 14.0° downward, so a 10° shot triggers the shield. A shot exactly along
        // the center line matches neither branch.
        if (shotPoint.y - dirToBoss.y > 0 && upperAngle > nomalAngle)
            shieldReaction = true;
        else if (shotPoint.y - dirToBoss.y < 0 && lowerAngle > nomalAngle)
            shieldReaction = true;
    }

    void ActiveDetectionIsHitted()
    {
        isHurt = true;
    }

    void ReturnStatOrigin()
    {
        refInforms.p_moveState = MobMoveStateGroup.General;
        refInforms.getMobStat.curResistance = 0;
        refInforms.getMobStat.curKnockBackCount = 5;
        isHurt = false;
        shieldReaction = false;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcPlayConvertAnim = null;
        funcStopConvertAnim = null;
        funcIsLoopingIdleAnim = null;
        funcIsLoopOverClip = null;
        waitForLoopingIdleAnim = null;
    }
}
