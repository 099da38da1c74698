/*
 * Runs a melee slam using one reusable damage box. The constructor instantiates the box as a child
 * of the mob and hides it. PlaceDmgBox moves and shows it, while CheckCondition refuses to start
 * while it is still active. AttackRun stops the mob, plays the attack and waits until the named
 * clip's loop is over before restoring movement. The cooldown is 5 seconds, reset by isSuccess,
 * with a 5-unit range check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class HitPatternStatueCrackTp2 : MobAttackCollect, IMobAttackCollect {

    private const float DAMAGE = 30;
    private const float MAX_COOLTIME = 5;
    private const float KNOCKBACK_POWER = 5;
    private float curDelayTime;
    private CustomWaitForSeconds delay = new CustomWaitForSeconds();
    private GameObject dmgBox;
    public UnionFactorRead.UnionDelegateVoid funcStopAtckAnim;
    public UnionFactorRead.UnionDelegateBool<string> funcIsLoopOverAtckAnim;

    public HitPatternStatueCrackTp2(MobAllRefObjectsCollect _ref) : base(_ref) {
        CustomWaitForSeconds.AssighDelayTime(delay, 0.25f);
        attackRoutine = AttackRun();
        // The box is parented to the mob object, so it is created once per pattern.
        dmgBox = Object.Instantiate(UnionFactorRead.dmgObjMobDictionary[UnionFactorRead.getMobDmgClone.dmgObStatueCrackTp2.AssetGUID], refInforms.getMobObject.transform);
        dmgBox.SetActive(false);
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun() {
        // Set before the loop, on the first MoveNext only, so damage uses basicPower as it was
        // when the routine first ran. For example, 30 × 1.2 = 36.
        dmgBox.GetComponent<IdamageBox>().damage = DAMAGE * refInforms.getMobStat.basicPower;
        dmgBox.GetComponent<IdamageBox>().knockBack = KNOCKBACK_POWER;
        while (true) {
            refInforms.p_moveState = MobMoveStateGroup.Stop;
            animFunc();
            yield return new WaitUntil(() => funcIsLoopOverAtckAnim("ClipStatueCrackAtckTp2"));
            funcStopAtckAnim();
            refInforms.p_moveState = MobMoveStateGroup.General;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess() {
        curDelayTime = 0;
        return true;
    }

    public bool CheckCondition() {
        // Requires the box to be inactive, so a slam cannot start while the previous box is still
        // showing.
        if (refInforms.p_enableTrack && curDelayTime > MAX_COOLTIME && Vector2.Distance(refInforms.getCurPosition, refInforms.getCurTargetPosition) < 5 && !dmgBox.activeSelf) return true;
        return false;
    }

    public bool isReady() {
        curDelayTime += Time.deltaTime;
        if (MAX_COOLTIME < curDelayTime) return true;

        return false;
    }

    public void PlaceDmgBox(Vector2 _startPoint) {
        dmgBox.transform.position = _startPoint;
        dmgBox.SetActive(true);
    }

    private void RunDuringDestroy() {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        delay = null;
    }
}
