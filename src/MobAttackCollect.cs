/*
 * Defines mob attack patterns: each class derives from MobAttackCollect for the shared
 * MobAllRefObjectsCollect reference and hook fields, and implements IMobAttackCollect through
 * AttackRun, isSuccess, CheckCondition and isReady. Each constructor stores a fresh AttackRun
 * iterator in attackRoutine, and every class except HitPatternNull adds a RunDuringDestroy to
 * refInforms.funcsRunOnDestroy that nulls its delegates. The Scrap patterns run a cooldown cycle:
 * isReady adds Time.deltaTime to curDelayTime, CheckCondition tests the cooldown together with
 * distance or state, isSuccess resets the timer, and AttackRun ends each pass by writing 0 to
 * p_mainRoutineCode. The heavy patterns take animation timing from delegates filled in by other
 * code and wait on them through CustomWaitUntil objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

/*===========================================
[001].MobAbilityCollect:
몹의 공격력, 관련 이펙트, 사운드 데이터 컬렉트 // 추후 추가 및 개선 예상
============================================*/
public class MobAttackCollect
{
    /// <summary>
    /// The parameterless constructor leaves this null, so derived constructors that touch
    /// refInforms chain to the one-argument base.
    /// </summary>
    public MobAllRefObjectsCollect refInforms;

    // public function
    public UnionDelegateVoid reInitialzationFunc = () => { };
    /// <summary>
    /// Of the patterns here, only HitPatternScrapPlain assigns this, on the first step of its
    /// AttackRun.
    /// </summary>
    public IdamageBox iDamagebox;

    // necessary collect
    public IEnumerator attackRoutine;
    public IEnumerator main;

    public int rountineNumber;
    public int arrayIndex;

    public bool necessaryBlockOthers;

    // for Pick
    public UnionDelegateVoid damageBoxAvailableFunc;
    /// <summary>
    /// Has no default, so a pattern that calls it, such as HitPatternScrapPlain, needs it assigned
    /// before its AttackRun first steps.
    /// </summary>
    public UnionDelegateVoid animFunc;
    // for Ready
    public static void CoolTimeUpdate(IMobAttackCollect _action)
    {
        // The bool result is discarded; the call is made only for isReady's effect of advancing
        // the cooldown timer.
        _action.isReady();
    }
    public MobAttackCollect(MobAllRefObjectsCollect _ref)
    {
        refInforms = _ref;
    }
    public MobAttackCollect() { }
    public static void AttackResourceClear(MobAttackCollect _Attack) //// It should be called when pattern code is changed. 
    {
        // Invokes the empty default lambda unless replaced; once a pattern's RunDuringDestroy has
        // set it to null, this call throws.
        _Attack.reInitialzationFunc();
    }
    public static IEnumerator GetMobAttackRoutine(IMobAttackCollect _mobAttack) // IF THERE IS LOOP SYSTEM 현재 몹 어택 루틴을 일원화해서 가져옵니다.
    {
        // Each call starts a new iterator with its own loop state, separate from the one stored in
        // attackRoutine.
        return _mobAttack.AttackRun();
    }
}
/// <summary>
/// CheckCondition and isReady both return false, so this pattern never qualifies; its loop yields
/// first and then resets the routine code on every step.
/// </summary>
class HitPatternNull : MobAttackCollect, IMobAttackCollect
{
    public HitPatternNull(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
    }
    public IEnumerator AttackRun()
    {
        while (true)
        {
            yield return null;
            refInforms.p_mainRoutineCode = 0;
        }
    }
    public bool isSuccess() { return true; }
    public bool CheckCondition() { return false; }
    public bool isReady() { return false; }
}
class OpenLoopBlock : MobAttackCollect, IMobAttackCollect
{
    #region _LOOP_TYPE__
    //Data_Group_3
    public OpenLoopBlock(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Hooking before or after building attackRoutine makes no difference, because an iterator
        // body does not run until MoveNext is first called.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
        attackRoutine = AttackRun();
    }
    public int attackActionCode() { return 0; } // 0
    public IEnumerator AttackRun()
    {
        while (true)
        {
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess() { return true; }
    /// <summary>
    /// Returning true is the only difference from CloseLoopBlock, whose CheckCondition returns
    /// false.
    /// </summary>
    public bool CheckCondition() { return true; }
    public bool isReady() { return false; }
    //Data_Group_4
    private void RunDuringDestroy()
    {
        // Nulling these drops the delegate references when the mob is destroyed; calling the
        // nulled hooks afterwards would throw.
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
    #endregion
}
class CloseLoopBlock : MobAttackCollect, IMobAttackCollect
{
    #region _LOOP_TYPE__
    //Data_Group_3
    public CloseLoopBlock(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public int attackActionCode() { return 0; } // 0
    public IEnumerator AttackRun()
    {
        while (true)
        {
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess() { return true; }
    public bool CheckCondition() { return false; }
    public bool isReady() { return false; }
    //Data_Group_4
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }

    #endregion

}
#region ----scrap----
/// <summary>
/// Light contact hit: 3 times basicPower applied straight through the player's HitSensor every 0.33
/// seconds, with no damage box.
/// </summary>
class HitPatternScrapLight : MobAttackCollect, IMobAttackCollect
{
    float curDelayTime;
    float updateDelayTime
    {
        get { return curDelayTime; }
        set
        {
            // Writes are ignored once curDelayTime is above 0.43; since isReady only adds while
            // the value is at most 0.33, it ends just past 0.33, e.g. 0.32 plus 0.02 gives 0.34,
            // and then stops growing.
            if (curDelayTime < MAX_COOLTIME + 0.1f)
                curDelayTime = value;
        }
    }
    float DAMAGE = 3f;
    float MAX_COOLTIME = 0.33f;
    public HitPatternScrapLight(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            HitSensor hitSensot;
            // TryGetComponent skips the hit when playerCol has no HitSensor; with basicPower 2 the
            // damage is 6.
            if (playerCol.TryGetComponent(out hitSensot)) hitSensot.Hit(DAMAGE * refInforms.getMobStat.basicPower, 0, true);
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        curDelayTime = 0;
        return true;
    }
    public bool CheckCondition()
    {
        // Mob minus player, so a positive x means the mob stands to the player's right.
        Vector2 disTub = refInforms.getCurPosition - (Vector2)refInforms.getPlayerObject.transform.position;
        // Both limits scale with the player collider's half-height: with extents.y 1, |dx| must be
        // under 0.5 and |dy| under 0.8, and the offset is stored in p_vecTub before returning
        // true.
        if ((playerCol.bounds.extents.y * 0.5f) > Mathf.Abs(disTub.x))
        {
            if (playerCol.bounds.extents.y * 0.8f > Mathf.Abs(disTub.y) && curDelayTime > MAX_COOLTIME)
            {
                refInforms.p_vecTub = disTub;
                return true;
            }
        }
        return false;
    }
    public bool isReady() 
    { 
        if( updateDelayTime < MAX_COOLTIME || updateDelayTime == MAX_COOLTIME)
        {
            updateDelayTime += Time.deltaTime;
        }
        // Always false; readiness is judged in CheckCondition through curDelayTime instead.
        return false;
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
    }
}
class HitPatternScrapPlain : MobAttackCollect, IMobAttackCollect
{
    float curDelayTime;
    float DAMAGE = 10f;
    float MAX_COOLTIME = 1f;
    float KNOCKBACK_POWER = 5f;

    bool isReadyForAttack;

    GameObject damageBox;

    public UnionDelegateBool isAttackAnimOver = () => { return true; };

    CustomWaitUntil waitAnimOver = new CustomWaitUntil();
    public HitPatternScrapPlain(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun()
    {
        // Runs once per iterator, before the loop: the damage box is child 0 of child 0 of the mob
        // object, and the lookup throws if that hierarchy is missing. Damage is 10 times
        // basicPower with knock-back 5.
        damageBox = refInforms.getMobObject.transform.GetChild(0).GetChild(0).gameObject;
        iDamagebox = damageBox.transform.GetComponent<IdamageBox>();
        iDamagebox.damage = DAMAGE * refInforms.getMobStat.basicPower;
        iDamagebox.knockBack  = KNOCKBACK_POWER;

        // The lambda reads isAttackAnimOver at wait time, so the delegate can be reassigned after
        // this point and still take effect.
        CustomWaitUntil.AssighCondition(waitAnimOver, () => { return isAttackAnimOver(); });

        while (true)
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animFunc();
            // The mob is held in Stop until the attack animation reports it is over, then released
            // to General.
            yield return waitAnimOver;
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        curDelayTime = 0;
        return true;
    }
    public bool CheckCondition()
    {
        // Requires being within 0.6 units of the player and isReadyForAttack, which only isReady
        // sets.
        if (Vector2.Distance(refInforms.getCurPosition, (Vector2)refInforms.getPlayerObject.transform.position) < 0.6f && isReadyForAttack)
            return true;
        return false;
    }
    public bool isReady()
    {
        // Past 1 second the timer stops growing and keeps returning true; after isSuccess resets
        // it, the flag stays true until the next isReady call, so isReady has to run before the
        // next CheckCondition.
        if (curDelayTime > MAX_COOLTIME)
        {
            isReadyForAttack = true;
            return isReadyForAttack;
        }
        curDelayTime += Time.deltaTime;
        isReadyForAttack = false;
        return isReadyForAttack;
    }
    public void PlaceDamageBox()
    {
        // damageBox is only found inside AttackRun, so this must not run before the iterator's
        // first step.
        damageBox.SetActive(true);
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        isAttackAnimOver = null;
        waitAnimOver = null;
    }
}
/// <summary>
/// Heavy swing: 20 times basicPower with knock-back 8, usable every 2 seconds when the tracked
/// target is within 1.5 units.
/// </summary>
class HitPatternScrapHeavyTp1 : MobAttackCollect, IMobAttackCollect
{
    float curDelayTime;
    float DAMAGE = 20f;
    float MAX_COOLTIME = 2f;
    float KNOCKBACK_POWER = 8f;

    public UnionDelegateVoid StartAttackAnim;
    public UnionDelegateBool isEndAttackAnim;

    public UnionDelegateVector2 funcGetAtckPoint;

    CustomWaitUntil waitForAnimEnd = new CustomWaitUntil();

    public HitPatternScrapHeavyTp1(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        // The condition is a lambda, so isEndAttackAnim may be assigned after construction as long
        // as it is set before the first wait.
        CustomWaitUntil.AssighCondition(waitForAnimEnd, () => { return isEndAttackAnim(); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun()
    {
        while (true)
        {
            StartAttackAnim();
            yield return waitForAnimEnd;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        curDelayTime = 0;
        return true;
    }
    public bool CheckCondition()
    {
        // With tracking on, getNormToTaget measures the distance to the player's position.
        if (refInforms.p_enableTrack
            && refInforms.getNormToTaget < 1.5f
            && curDelayTime > MAX_COOLTIME)
        {
            return true;
        }
        return false;
    }
    public bool isReady()
    {
        if (curDelayTime > MAX_COOLTIME) { return true; }
        curDelayTime += Time.deltaTime;
        return false;
    }
    public void PlaceDamageBox()
    {
        // The projectile carries 20 times basicPower, knock-back 8, a 0.1-second duration and a
        // start point taken from funcGetAtckPoint, which must be assigned; its code is passed both
        // as the key and inside the struct.
        StrMobExtrnPrjc mobPrjc = new StrMobExtrnPrjc()
        {
            code = 1100301,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            duration = 0.1f,
            punchPower = KNOCKBACK_POWER,
            startPoint = funcGetAtckPoint(),
        };
        MonsterPrjctManager.ShotPrjc(mobPrjc.code, mobPrjc);
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        StartAttackAnim = null;
        isEndAttackAnim = null;
        waitForAnimEnd = null;
        funcGetAtckPoint = null;
    }
}
class HitPatternScrapHeavyTp2 : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 40f;
    float MAX_COOLTIME = 5f;
    float KNOCKBACK_POWER = 10f;

    CustomWaitUntil waitForAnimStart = new CustomWaitUntil();
    CustomWaitUntil waitForAnimOver = new CustomWaitUntil();

    float curDelayTime;


    // offer func
    public UnionDelegateBool offerFuncIsOverAnim;
    public UnionDelegateBool offerFuncIsStartAnim;

    public UnionDelegateVector2 funcGetAtckPoint;
    public HitPatternScrapHeavyTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitForAnimStart, () => { return offerFuncIsStartAnim(); });
        CustomWaitUntil.AssighCondition(waitForAnimOver, () => { return offerFuncIsOverAnim(); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun()
    {
        while (true)
        {
            // After the start animation begins, the player's position becomes the landing point
            // and the mob switches to Jump until the animation ends.
            yield return waitForAnimStart;
            refInforms.p_vecTub = player.transform.position;
            refInforms.p_moveState = MobMoveStateGroup.Jump;
            yield return waitForAnimOver;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        // Besides resetting the timer, this puts the move state back to General, undoing the Stop
        // set in CheckCondition.
        refInforms.p_moveState = MobMoveStateGroup.General;
        curDelayTime = 0;
        return true;
    }
    public bool CheckCondition()
    {
        // A narrow window around 5 seconds: isReady stops adding at 5, so the value sits between 5
        // and 5 plus one frame, e.g. 4.98 plus 0.03 gives 5.01, which passes. It also needs
        // tracking, playerScriptForLayer.isDown and the first state flag, and it sets Stop as a
        // side effect before returning true.
        if (Mathf.Abs(curDelayTime - MAX_COOLTIME) < 0.1f
            && refInforms.p_enableTrack && playerScriptForLayer.isDown
            && refInforms.getStateCodeArray[0])
        {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            return true;
        }
        return false;
    }
    public bool isReady()
    {
        if (curDelayTime < MAX_COOLTIME)
        {
            curDelayTime += Time.deltaTime;
            return false;
        }
        return true;
    }
    public void PlaceDamageBox()
    {
        StrMobExtrnPrjc mobPrjc = new StrMobExtrnPrjc()
        {
            code = 1100302,
            damage = DAMAGE * refInforms.getMobStat.basicPower,
            duration = 0.1f,
            punchPower = KNOCKBACK_POWER,
            startPoint = funcGetAtckPoint(),
        };
        MonsterPrjctManager.ShotPrjc(mobPrjc.code, mobPrjc);
    }
    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        waitForAnimStart = null;
        waitForAnimOver = null;
        offerFuncIsOverAnim = null;
        offerFuncIsStartAnim = null;
        funcGetAtckPoint = null;
    }
}
class HitPatternScrapHeavyTp3 : MobAttackCollect, IMobAttackCollect
{
    #region _LOOP_TYPE_TP3_

    /// <summary>
    /// Set to 1.8 seconds in the constructor.
    /// </summary>
    CustomWaitForSeconds wait = new CustomWaitForSeconds();
    CustomWaitUntil waitUntilAnimStart = new CustomWaitUntil();
    CustomWaitUntil waitUntilAnimOver = new CustomWaitUntil();

    public UnionDelegateBool isStartRoarAnim;
    public UnionDelegateBool isEndRoarAnim;

    float curDelayTime;
    float maxDelayTime = 5f;
    bool isUsedOnce;

    public HitPatternScrapHeavyTp3(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitForSeconds.AssighDelayTime(wait, 1.8f);
        CustomWaitUntil.AssighCondition(waitUntilAnimStart, () => { return isStartRoarAnim(); });
        CustomWaitUntil.AssighCondition(waitUntilAnimOver, () => { return isEndRoarAnim(); });
        refInforms.funcsRunAfterDeath += RunWhenMobIsDied;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }
    public IEnumerator AttackRun()
    {
        while (true)
        {
            // The mob stays in Stop through the whole roar, from the start check to the end check.
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            yield return waitUntilAnimStart;
            yield return waitUntilAnimOver;

            // Three spawns with the same code, all at one point 0.5 units to the right in world x
            // whatever the facing; each is marked as seeing the player so it starts tracking at
            // once.
            GameObject spwanOb1 = MonsterCreatureManager.Spawn(100, (Vector2)refInforms.getMobObject.transform.position + new Vector2(0.5f, 0));
            GameObject spwanOb2 = MonsterCreatureManager.Spawn(100, (Vector2)refInforms.getMobObject.transform.position + new Vector2(0.5f, 0));
            GameObject spwanOb3 = MonsterCreatureManager.Spawn(100, (Vector2)refInforms.getMobObject.transform.position + new Vector2(0.5f, 0));
            spwanOb1.GetComponent<MonsterController>().isPlayerInSight = true;
            spwanOb2.GetComponent<MonsterController>().isPlayerInSight = true;
            spwanOb3.GetComponent<MonsterController>().isPlayerInSight = true;

            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public bool isSuccess()
    {
        // Marks the roar as used, so CheckCondition keeps failing until RunWhenMobIsDied clears
        // the flag.
        isUsedOnce = true;
        curDelayTime = 0;
        return true;
    }
    public bool CheckCondition()
    {
        // Triggers once when HP falls below 30 percent of getNatureHP, e.g. a nature HP of 200
        // gives a limit of 60, and only after 5 seconds of cooldown.
        if (!isUsedOnce && refInforms.getCurHP < refInforms.getMobStat.getNatureHP * 0.3f && curDelayTime > maxDelayTime) return true;
        return false;
    }
    public bool isReady()
    {
        if (curDelayTime > maxDelayTime) return true;
        curDelayTime += Time.deltaTime;
        return false;
    }

    void RunWhenMobIsDied()
    {
        // Hooked into funcsRunAfterDeath, so the roar can trigger again after a death.
        isUsedOnce = false;
    }
    #endregion

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        // Nulls the waits and roar checks along with the shared hooks when the mob is destroyed.
        wait = null;
        isStartRoarAnim = null;
        isEndRoarAnim = null;
        waitUntilAnimStart = null;
        waitUntilAnimOver = null;
    }
}
#endregion
