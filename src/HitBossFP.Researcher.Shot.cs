/*
 * Drives a close-range shot for the researcher boss on a 2.5-second cooldown. isReady charges
 * curCooltime, and CheckCondition requires the full charge, the player within 2 units horizontally
 * and a current HP not at minHpPermitted; isSuccess resets the charge. AttackRun plays the fire
 * animation, waits for its loop, ends it, waits for idle and resets the main routine code.
 * FireBullet is public and separate from the routine; it packs damage, speed, muzzle point and
 * player position into one projectile request.
 */
using System.Collections;
using UnityEngine;

internal class HitBossFPResearcherShot : MobAttackCollect, IMobAttackCollect
{
    private const float PROJECTILE_DAMAGE = 15.0f;
    private const float MAX_COOLTIME = 2.5f;
    private const float PROJECTILE_SPEED = 15.0f;

    private float curCooltime = 0.0f;

    private CustomWaitUntil waitLoopStartForFireAnim = new CustomWaitUntil();
    private CustomWaitUntil waitLoopStartForIdleAnim = new CustomWaitUntil();

    public UnionFactorRead.UnionDelegateBool isLoopingIdleAnim;
    public UnionFactorRead.UnionDelegateBool isLoopingFireAnim;
    public UnionFactorRead.UnionDelegateVoid runFireAnim;
    public UnionFactorRead.UnionDelegateVoid runAnimOver;
    public UnionFactorRead.UnionDelegateVector2 funcGetMuzzlePoint;

    public HitBossFPResearcherShot(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();
        CustomWaitUntil.AssighCondition(waitLoopStartForFireAnim, () => isLoopingFireAnim());
        CustomWaitUntil.AssighCondition(waitLoopStartForIdleAnim, () => isLoopingIdleAnim());

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            runFireAnim();
            yield return waitLoopStartForFireAnim;
            runAnimOver();
            // The routine does not hand control back until the idle animation loops again.
            yield return waitLoopStartForIdleAnim;
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }

    public bool isSuccess()
    {
        curCooltime = 0.0f;
        return true;
    }

    public bool CheckCondition()
    {
        float playerPosX = Mathf.Abs(
            UnionFactorRead.player.transform.position.x - refInforms.getCurPosition.x);

        float minHp = refInforms.getMobStat.minHpPermitted;

        // The two comparisons amount to >=, so a charge stopped at 2.5 or slightly above passes.
        if (curCooltime > MAX_COOLTIME || curCooltime == MAX_COOLTIME)
        {
            // A horizontal gap of 1.5 passes, while exactly 2 fails, as does anything farther.
            if (playerPosX < 2f && refInforms.getCurHP != minHp)
            {
                return true;
            }
        }

        return false;
    }

    public bool isReady()
    {
        if (curCooltime < MAX_COOLTIME) curCooltime += Time.deltaTime;

        return false;
    }

    public void FireBullet()
    {
        Vector2 dirBullet = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        dirBullet.Normalize();

        // The projectile starts at the point the muzzle delegate returns and is aimed at the
        // player's position read at fire time.
        StrMobExtrnPrjc strPrjc = new StrMobExtrnPrjc
        {
            code = 16100101,  // 몬스터 투사체 발사 코드
            damage = PROJECTILE_DAMAGE,  // 데미지
            Speed = PROJECTILE_SPEED,  // 투사체의 속도
            startPoint = funcGetMuzzlePoint(),  // muzzle의 위치
            targetPoint = UnionFactorRead.getPlayerPosition,  // 타켓의 위치
        };

        MonsterPrjctManager.ShotPrjc(strPrjc.code, strPrjc);  // 투사체 발사
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        runAnimOver = null;
        runFireAnim = null;
        isLoopingIdleAnim = null;
        isLoopingFireAnim = null;
        waitLoopStartForFireAnim = null;
        waitLoopStartForIdleAnim = null;
    }
}
