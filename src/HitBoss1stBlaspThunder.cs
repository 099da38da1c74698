/*
 * Drives a thunder attack on a four-second cooldown, with the animation picked from where the
 * target stands horizontally. isReady charges curCooltime, CheckCondition needs the full charge
 * and funcCheckIsRight, and isSuccess clears the charge. Each pass of AttackRun first calls
 * SelectAttackType, then plays that animation, waits until it loops, stops it and sets the main
 * routine code back to 0. InitiazForAtck copies the panel's thunder objects, keeps each one's
 * DisableBullet in funcsDisableBullet and sets their damage and knockback.
 */
using System.Collections;
using UnityEngine;

internal class HitBoss1stBlaspThunder : MobAttackCollect, IMobAttackCollect
{
    private const float DAMAGE = 60f;
    private const float MAX_COOLTIME = 4.0f;
    private const float KNOCKBACK_POWER = 3f;

    private float curCooltime = 0.0f;

    // 외부 참조자
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsRight;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    private GameObject[] objectsProjectile;

    private Transform pathPanelBullet;
    private Transform pathForStorage;
    private BulletPannelBlasp scriptPanel;

    public int attackAnimNumber;

    /// <summary>
    /// Holds five slots, and InitiazForAtck fills one slot per entry of the panel's thunders array,
    /// so that array's length must stay within five.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid[] funcsDisableBullet = new UnionFactorRead.UnionDelegateVoid[5];

    private CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();

    public HitBoss1stBlaspThunder(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        refInforms.funcsRunInitialz += InitiazForAtck;
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            // 공격 분기 설정
            SelectAttackType();

            // 애니메이션 실행
            funcAttackAnim(attackAnimNumber);
            // The wait's condition reads attackAnimNumber when it is evaluated, so it checks the
            // animation that SelectAttackType just chose.
            yield return waitLoopOverAttack;

            // 애니메이션 멈추기
            funcStopAttackAnim();

            // 메인 루틴을 0으로 옮겨 원위치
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
        if (curCooltime >= MAX_COOLTIME && funcCheckIsRight())
        {
            return true;
        }
        else { return false; }
    }

    public bool isReady()
    {
        // Charging stops at the limit, possibly one frame past it, and resumes only after
        // isSuccess resets the value to 0.
        if (curCooltime < MAX_COOLTIME)
            curCooltime += Time.deltaTime;

        return false;
    }

    private void InitiazForAtck()
    {
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        pathForStorage = GameObject.Find("AllMobprojectiles").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        objectsProjectile = new GameObject[scriptPanel.thunders.Length];

        for (int i = 0; i < objectsProjectile.Length; i++)
        {
            objectsProjectile[i] = scriptPanel.thunders[i];
            funcsDisableBullet[i] =
                objectsProjectile[i].GetComponent<BulletBoxBlaspThunder>().DisableBullet;

            // 충돌체 속성 변경
            objectsProjectile[i].GetComponent<IdamageBox>().damage = DAMAGE;
            objectsProjectile[i].GetComponent<IdamageBox>().knockBack = KNOCKBACK_POWER;
        }

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => funcIsLoopAnim(attackAnimNumber));
    }

    private void SelectAttackType()
    {
        Vector2 dirHit = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        Vector2 xvector = Vector2.down * 5f;

        // Since xvector is (0, -5), this equals 5 * dirHit.x, the horizontal offset scaled by
        // five.
        float resultDot = (xvector.x * dirHit.y) - (dirHit.x * xvector.y);  // z값이 바로 도출됨. cross 공식.
        float anlge = Mathf.Abs(resultDot);  // 스칼라 크기 도출

        // Offsets within 2.4 units either way give magnitudes below 12 and pick animation 7. An
        // offset of 3 gives 15 and picks 5, while -3 gives -15 and picks 6.
        if (anlge < 12f) { attackAnimNumber = 7; }
        else
        {
            if (resultDot >= 0) { attackAnimNumber = 5; }
            if (resultDot < 0) { attackAnimNumber = 6; }
        }
    }

    private void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        funcIsLoopAnim = null;
        funcCheckIsRight = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
        objectsProjectile = null;
        pathPanelBullet = null;
        pathForStorage = null;
        scriptPanel = null;
    }
}
