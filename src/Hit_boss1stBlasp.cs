/*
 * Defines the attacks of a two-phase boss, one class per attack, each derived from
 * MobAttackCollect and built the same way. Each constructor stores the AttackRun coroutine in
 * attackRoutine, binds a wait object to the animation-loop check for the current attackAnimNumber,
 * and adds a cleanup method to refInforms.funcsRunOnDestroy. isReady advances the cooldown,
 * CheckCondition reports whether the attack may start, and isSuccess restarts the cooldown. The
 * coroutine plays an animation, waits for its loop check, stops it and sets
 * refInforms.p_mainRoutineCode back to 0. Public methods such as EnableAllBullets, DropWreckages
 * or ShotRayForDmg are not called inside these classes, and the public delegate fields must be
 * assigned from outside before the coroutine or CheckCondition runs, because invoking a null
 * delegate throws.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UnionFactorRead;

/// <summary>
/// Attack that plays animation 8 or 9 and controls six wreckage objects. It can start only after a
/// 6-second cooldown, when the right-side check passes and the target is within 2.4 units
/// horizontally (see CheckDistance).
/// </summary>
internal class HitBoss1stBlaspDropTp2 : MobAttackCollect, IMobAttackCollect
{
    /// <summary>
    /// Seconds of accumulated Time.deltaTime needed before CheckCondition can succeed; isReady
    /// counts curCooltime up to it and isSuccess sets it back to 0.
    /// </summary>
    float MAX_COOLTIME = 6;
    float curCooltime;
    /// <summary>
    /// Completes when funcIsLoopOverAttackAnim returns true for the current attackAnimNumber; the
    /// condition is bound once in the constructor.
    /// </summary>
    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    /// <summary>
    /// Assigned from outside; all four must be set before AttackRun or CheckCondition runs.
    /// </summary>
    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopOverAttackAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsRight;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;

    /// <summary>
    /// Slots filled from outside; InitWreckages reads every slot, so each must hold an object
    /// carrying BulletBoxBlaspWreckage.
    /// </summary>
    public GameObject[] bulletsBox = new GameObject[6];
    public BulletBoxBlaspWreckage[] bulletScripts = new BulletBoxBlaspWreckage[6];

    public HitBoss1stBlaspDropTp2(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        // Creating the iterator runs none of its body; the loop starts only when the coroutine is
        // first advanced.
        attackRoutine = AttackRun();

        // The lambda reads the attackAnimNumber field each time it is evaluated, so it checks the
        // number picked later by SelectAttackType, not the value at construction.
        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopOverAttackAnim(attackAnimNumber); });

        // Runs RunDuringDestroy along with the mob's other destroy callbacks, so the references
        // held here are cleared at the same time.
        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Endless loop, one pass per use of the attack: pick an animation, play it, wait for its loop
    /// check, stop it, reset the routine code, then yield one frame before the next pass.
    /// </summary>
    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            // The routine code is reset only after the animation is stopped, and the yield that
            // follows leaves one frame before SelectAttackType runs again.
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    /// <summary>
    /// Declared with new, so it hides rather than overrides the base member; because the class
    /// lists IMobAttackCollect itself, calls through that interface bind to this member if the
    /// interface declares it. It restarts the cooldown from zero and always returns true.
    /// </summary>
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }

    public new bool CheckCondition()
    {
        // && short-circuits, so funcCheckIsRight and CheckDistance are not evaluated until the 6
        // seconds have accumulated.
        if (curCooltime >= MAX_COOLTIME && funcCheckIsRight())
        {
            if (CheckDistance())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Adds the frame time only while below MAX_COOLTIME, so the counter stops growing once it
    /// reaches the limit. It always returns false.
    /// </summary>
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Caches each slot's wreckage component at the same index in bulletScripts; it must run before
    /// either Activation method, since both read bulletScripts.
    /// </summary>
    public void InitWreckages()
    {
        for(int i = 0; i < bulletsBox.Length; i++)
        {
            bulletScripts[i] = bulletsBox[i].GetComponent<BulletBoxBlaspWreckage>();
        }
    }

    /// <summary>
    /// Every wreckage gets type 1 and a restarted limit timer before its object is switched on.
    /// </summary>
    public void ActivationDropWreckages()
    {
        for (int i = 0; i < bulletsBox.Length; i++)
        {
            bulletScripts[i].type = 1;
            bulletScripts[i].InitLimitTime();
            bulletsBox[i].SetActive(true);
        }
    }
    /// <summary>
    /// Restarts the timer before switching to type 2 and, unlike the drop variant, leaves each
    /// object's active state as it is.
    /// </summary>
    public void ActivationRiseWreckages()
    {
        for (int i = 0; i < bulletsBox.Length; i++)
        {
            bulletScripts[i].InitLimitTime();
            bulletScripts[i].type = 2;
        }
    }

    /// <summary>
    /// Returns true when the target lies within 2.4 units of the boss horizontally, whatever the
    /// vertical offset.
    /// </summary>
    bool CheckDistance()
    {
        Vector2 targetVector = refInforms.getCurTargetPosition - refInforms.getCurPosition;
        Vector2 baseVector = Vector2.down * 5;
        // The 2D cross product of (0,-5) and the offset reduces to 5 * targetVector.x, so the test
        // is |x| < 2.4. For example, an offset of (2, -8) gives 10 and passes, while (3, 1) gives
        // 15 and fails.
        float incider = baseVector.x * targetVector.y - targetVector.x * baseVector.y;
        if (Mathf.Abs(incider) < 12)
        {
            return true;
        }
        return false;
    }

    void SelectAttackType()
    {
        // Range(-0.5, 0.5) > 0 splits about evenly; an exact 0 falls to animation 9.
        if (Random.Range(-0.5f, 0.5f) > 0)
        {
            attackAnimNumber = 8;
        }
        else
        {
            attackAnimNumber = 9;
        }
    }

    /// <summary>
    /// Clears this attack's delegates, the base-class delegate fields and the wreckage array, so
    /// those objects are no longer reachable through this attack.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;
        bulletsBox = null;

        funcIsLoopOverAttackAnim = null;
        funcCheckIsRight = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
/// <summary>
/// Ring-shot attack that plays animation 12 or 13 after a 2-second cooldown when the left-side
/// check passes. At construction it precomputes 30 points around the boss, which the Enable methods
/// use to fire projectiles inward or outward.
/// </summary>
internal class HitBoss1stBlaspHoleShot : MobAttackCollect, IMobAttackCollect
{
    const int UP = 1;
    const int DOWN = 2;

    /// <summary>
    /// Copied into every projectile descriptor built by the Enable methods.
    /// </summary>
    float PROJECTILE_DAMAGE = 50f;
    float PROJECTILE_Speed = 5f;

    float MAX_COOLTIME = 2;
    float curCooltime;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsLeft;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    /// <summary>
    /// Static, so one flag is shared by every instance of this class; the Enable methods set it,
    /// DisableAllBullet clears it, and getIsEnableAllBullet exposes it.
    /// </summary>
    static bool onOffAllBullet = false;
    public static bool getIsEnableAllBullet { get { return onOffAllBullet; } }
    int allBulletCount = 30;

    List<Vector2> listStartPoint = new List<Vector2>();
    List<Vector2> listOutPoint = new List<Vector2>();
    List<Vector2> listInnerPoint = new List<Vector2>();

    /// <summary>
    /// Set to UP or DOWN by SelectAttackType and sent as punchPower with every projectile.
    /// </summary>
    int shotCode;

    public HitBoss1stBlaspHoleShot(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        // Integer division: 360 / 30 gives 12 degrees per point. A count that does not divide 360
        // would leave a gap; for example, 7 points give 51 degrees and cover only 357.
        int unitAng = 360 / allBulletCount;
        float startAng = unitAng;
        float curAng = 0;
        for (int i = 0; i < allBulletCount; i++)
        {
            // The angle is advanced before use, so the points sit at 12, 24, … 360 degrees rather
            // than starting at 0.
            curAng += startAng;
            float xCos = Mathf.Cos(curAng * Mathf.Deg2Rad);
            float yCos = Mathf.Sin(curAng * Mathf.Deg2Rad);
            Vector2 testXY = new Vector2(xCos, yCos);
            // The vector from Cos and Sin already has length 1, so this scales it to a ring of
            // radius 20.
            Vector2 testPoint = testXY.normalized * 20;

            // The boss position is read once here, so the ring stays where the boss stood at
            // construction. Start points are 3.2 units up and out-points 5.2 units up around the
            // same ring, while every inner point is the single centre 5.2 units above the boss.
            listStartPoint.Add(refInforms.getCurPosition + Vector2.up * 3.2f + testPoint);
            listOutPoint.Add(refInforms.getCurPosition + Vector2.up * (3.2f + 2f) + testPoint);
            listInnerPoint.Add(refInforms.getCurPosition + Vector2.up * (3.2f + 2f));
        }

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    /// <summary>
    /// Same play, wait and stop cycle as the other attacks; no projectiles are fired from this
    /// loop.
    /// </summary>
    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }
    /// <summary>
    /// Requires the 2-second cooldown and a true funcCheckIsLeft; there is no distance test here.
    /// </summary>
    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME && funcCheckIsLeft())
        {
            return true;
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Only clears the shared flag; projectiles already handed to MonsterPrjctManager are not
    /// touched by this method.
    /// </summary>
    public void DisableAllBullet()
    {
        onOffAllBullet = false;
    }
    /// <summary>
    /// Fires all 30 projectiles from the outer ring toward the common centre, each carrying the
    /// current shotCode.
    /// </summary>
    public void EnableAllBullets()
    {
        onOffAllBullet = true;
        for (int i = 0; i < allBulletCount; i++)
        {
            StrMobExtrnPrjc prj = new StrMobExtrnPrjc();
            prj.damage = PROJECTILE_DAMAGE;
            // The same code value is stored in the descriptor and passed as the key to ShotPrjc.
            prj.code = 16100301;
            prj.punchPower = shotCode;
            prj.startPoint = listOutPoint[i];
            prj.targetPoint = listInnerPoint[i];
            prj.Speed = PROJECTILE_Speed;

            MonsterPrjctManager.ShotPrjc(prj.code, prj);
        }
    }
    /// <summary>
    /// Fires one third of the ring outward from the centre: 1 uses points 0–9 (12°–120°), 2 uses
    /// 10–19 (132°–240°), and 3 uses 20–29 (252°–360°). Any other value fires nothing but still
    /// sets the shared flag. The fixed index ranges rely on the lists holding 30 points.
    /// </summary>
    public void EnablePartBullets(int _number)
    {
        onOffAllBullet = true;

        if (_number == 1)
        {
            for (int i = 0; i < 10; i++)
            {
                StrMobExtrnPrjc prj = new StrMobExtrnPrjc();
                prj.damage = PROJECTILE_DAMAGE;
                prj.code = 16100301;
                prj.punchPower = shotCode;
                prj.startPoint = listInnerPoint[i];
                prj.targetPoint = listOutPoint[i];
                prj.Speed = PROJECTILE_Speed;

                MonsterPrjctManager.ShotPrjc(prj.code, prj);
            }
        }
        else if(_number == 2)
        {
            for (int i = 10; i < 20; i++)
            {
                StrMobExtrnPrjc prj = new StrMobExtrnPrjc();
                prj.damage = PROJECTILE_DAMAGE;
                prj.code = 16100301;
                prj.punchPower = shotCode;
                prj.startPoint = listInnerPoint[i];
                prj.targetPoint = listOutPoint[i];
                prj.Speed = PROJECTILE_Speed;

                MonsterPrjctManager.ShotPrjc(prj.code, prj);
            }
        }
        else if (_number == 3)
        {
            for (int i = 20; i < 30; i++)
            {
                StrMobExtrnPrjc prj = new StrMobExtrnPrjc();
                prj.damage = PROJECTILE_DAMAGE;
                prj.code = 16100301;
                prj.punchPower = shotCode;
                prj.startPoint = listInnerPoint[i];
                prj.targetPoint = listOutPoint[i];
                prj.Speed = PROJECTILE_Speed;

                MonsterPrjctManager.ShotPrjc(prj.code, prj);
            }
        }


    }

    void SelectAttackType()
    {
        // Range(-0.1, 0.1) > 0 picks 12 about half the time; an exact 0 goes to 13.
        if (Random.Range(-0.1f, 0.1f) > 0)
        {
            attackAnimNumber = 12;
        }
        else
        {
            attackAnimNumber = 13;
        }

        // Ties the direction code to the animation: 12 gives UP (1) and 13 gives DOWN (2).
        if (attackAnimNumber == 12)
        {
            shotCode = UP;
        }
        else
        {
            shotCode = DOWN;
        }
    }

    /// <summary>
    /// Drops the delegates and the wait object; the point lists and the static flag are left as
    /// they are.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcCheckIsLeft = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
/// <summary>
/// Horizontal laser attack that plays animation 10 or 11 after an 8-second cooldown when the
/// left-side check passes. The four crack damage boxes on the shared boss panel are configured once
/// in the constructor.
/// </summary>
internal class HitBoss1stBlaspHrzLaser : MobAttackCollect, IMobAttackCollect
{
    const float DAMAGE = 3f;
    const float tickDelay = 0.05f;
    const float MAX_COOLTIME = 8;
    float curCooltime;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsLeft;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    public HitBoss1stBlaspHrzLaser(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        //필요 객체 취득
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        // GameObject.Find returns null when no active object has that name, and reading .transform
        // then throws, so the panel must exist and be active when this attack is built.
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        //데미지 설정
        scriptPanel.laserCrack[0].GetComponent<IdamageBox>().damage = DAMAGE;
        // Indices 0 to 3 are written directly, so laserCrack must hold at least four objects, each
        // with an IdamageBox component; each box's damage gets DAMAGE and its knockBack gets
        // tickDelay (0.05).
        scriptPanel.laserCrack[1].GetComponent<IdamageBox>().damage = DAMAGE;
        scriptPanel.laserCrack[2].GetComponent<IdamageBox>().damage = DAMAGE;
        scriptPanel.laserCrack[3].GetComponent<IdamageBox>().damage = DAMAGE;

        scriptPanel.laserCrack[0].GetComponent<IdamageBox>().knockBack = tickDelay;
        scriptPanel.laserCrack[1].GetComponent<IdamageBox>().knockBack = tickDelay;
        scriptPanel.laserCrack[2].GetComponent<IdamageBox>().knockBack = tickDelay;
        scriptPanel.laserCrack[3].GetComponent<IdamageBox>().knockBack = tickDelay;

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }
    /// <summary>
    /// Requires the 8-second cooldown and a true funcCheckIsLeft.
    /// </summary>
    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME && funcCheckIsLeft())
        {
            return true;
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Picks 11 on a positive roll and 10 otherwise, including an exact 0.
    /// </summary>
    void SelectAttackType()
    {
        if (Random.Range(-0.1f, 0.1f) > 0)
        {
            attackAnimNumber = 11;
        }
        else
        {
            attackAnimNumber = 10;
        }
    }

    /// <summary>
    /// Also clears the panel references taken in the constructor.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcCheckIsLeft = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;

        pathPanelBullet = null;
        scriptPanel = null;
    }

}
/// <summary>
/// Vertical laser attack that plays only animation 16, needing a 10-second cooldown and the
/// left-side check; every vtcLaser box gets its damage and knockBack at construction.
/// </summary>
internal class HitBoss1stBlaspVtcLaser : MobAttackCollect, IMobAttackCollect
{
    const float DAMAGE = 3f;

    const float MAX_COOLTIME = 10;
    float curCooltime;
    const float tickDelay = 0.05f;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsLeft;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    public HitBoss1stBlaspVtcLaser(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        //필요 객체 취득
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        //데미지 설정
        for (int i = 0; i < scriptPanel.vtcLaser.Length; i++)
        {
            // Unlike the horizontal laser, this loops over the whole array, so any number of
            // entries is configured. Each entry needs an IdamageBox, since GetComponent returns
            // null when it is missing and the assignment then throws.
            scriptPanel.vtcLaser[i].GetComponent<IdamageBox>().damage = DAMAGE;
            scriptPanel.vtcLaser[i].GetComponent<IdamageBox>().knockBack = tickDelay;
        }

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }
    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME && funcCheckIsLeft())
        {
            return true;
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// There is a single animation, so every pass of AttackRun plays 16.
    /// </summary>
    void SelectAttackType()
    {
        attackAnimNumber = 16;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcCheckIsLeft = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;

        pathPanelBullet = null;
        scriptPanel = null;
    }

}
/// <summary>
/// Attack that plays animation 14 or 15 after a 5-second cooldown when the left-side check passes;
/// this class spawns no projectiles or damage boxes itself.
/// </summary>
internal class HitBoss1stBlaspCamSteal : MobAttackCollect, IMobAttackCollect
{
    float MAX_COOLTIME = 5f;
    float curCooltime;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateBool funcCheckIsLeft;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    public HitBoss1stBlaspCamSteal(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }
    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME && funcCheckIsLeft())
        {
            return true;
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }


    /// <summary>
    /// Picks 15 on a positive roll and 14 otherwise, including an exact 0.
    /// </summary>
    void SelectAttackType()
    {
        if (Random.Range(-0.1f, 0.1f) > 0)
        {
            attackAnimNumber = 15;
        }
        else
        {
            attackAnimNumber = 14;
        }
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcCheckIsLeft = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;
    }
}
/// <summary>
/// Shock attack that plays animation 1 after a 10-second cooldown with no side check. Its raycast
/// helper deals 70 damage to the player on a hit.
/// </summary>
internal class HitBoss2stBlaspShock : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 70f;
    float MAX_COOLTIME = 10f;
    float curCooltime;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    public HitBoss2stBlaspShock(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        //필요 객체 취득
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }
    /// <summary>
    /// Only the cooldown gates this attack; there is no side or distance check.
    /// </summary>
    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME)
        {
            return true;
        }

        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Casts from stndrdPoint toward _objPoint over twice their distance. For example, points 3
    /// units apart give a 6-unit ray, so a player up to 3 units beyond _objPoint is still hit.
    /// </summary>
    public void ShotRayForDmg(Vector2 stndrdPoint, Vector2 _objPoint)
    {
        // Draws a debug line of the same length in the editor view, kept for 10 seconds.
        Debug.DrawRay(stndrdPoint, (_objPoint - stndrdPoint).normalized * Vector2.Distance(stndrdPoint, _objPoint) * 2, Color.green, 10.0f);

        // 1 << layer builds a mask with only the player layer bit set, so colliders on other
        // layers neither stop nor register the ray.
        RaycastHit2D hit = Physics2D.Raycast(stndrdPoint, (_objPoint - stndrdPoint).normalized, Vector2.Distance(stndrdPoint, _objPoint) * 2,
                    1 << getLayerNumberInforms.forPlayer);
        if (hit)
        {
            // Damage is applied through the base class's player object and its HitSensor, not to
            // the collider that the ray hit.
            player.GetComponent<HitSensor>().Hit(DAMAGE, 0, true);
        }
    }

    void SelectAttackType()
    {
        attackAnimNumber = 1;
    }
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;

        pathPanelBullet = null;
        scriptPanel = null;
    }
}
/// <summary>
/// One-time burst attack that plays animation 3 once the boss falls below 40 % of its base HP. The
/// constructor sets the burst laser's damage and the grab box's knockBack on the shared panel.
/// </summary>
internal class HitBoss2stBlaspBurst : MobAttackCollect, IMobAttackCollect
{
    float DAMAGE = 10000;
    const float GRAB_POWER = 2;
    float MAX_COOLTIME = 1;
    float curCooltime;
    /// <summary>
    /// Becomes true after the first completed animation wait; from then on CheckCondition returns
    /// false for this instance.
    /// </summary>
    bool isExecutedOnce;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    GameObject dmgBox;
    GameObject grbBox;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    public HitBoss2stBlaspBurst(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        //필요 객체 취득
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();
        dmgBox = scriptPanel.burstLaser;
        grbBox = scriptPanel.grabBlackHall;

        // The grab box's knockBack gets GRAB_POWER (2) and the laser box's damage gets DAMAGE
        // (10000).
        grbBox.GetComponent<IdamageBox>().knockBack = GRAB_POWER;

        dmgBox.GetComponent<IdamageBox>().damage = DAMAGE;

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;
            // Set only after the wait ends, so while the first run is still in progress
            // CheckCondition can still return true.
            isExecutedOnce = true;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }

    /// <summary>
    /// Ignores the cooldown. It returns true only before the first completed run and while curHp
    /// &lt; 0.4 * getNatureHP; for example, with a base HP of 1000, 399 passes and 400 does not.
    /// </summary>
    public new bool CheckCondition()
    {
        if (isExecutedOnce == false)
        {
            if (refInforms.getMobStat.curHp < refInforms.getMobStat.getNatureHP * 0.4f)
            {
                return true;
            }
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    void SelectAttackType()
    {
        attackAnimNumber = 3;
    }

    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;

        pathPanelBullet = null;
        scriptPanel = null;

        dmgBox = null;
    }
}
/// <summary>
/// Shake attack that plays animation 4 or 5 after a 1-second cooldown. It keeps a pool of 12
/// wreckage clones that DropWreckages switches on three at a time.
/// </summary>
internal class HitBoss2stBlaspShake : MobAttackCollect, IMobAttackCollect
{
    float MAX_COOLTIME = 1;
    float curCooltime;

    CustomWaitUntil waitLoopOverAttack = new CustomWaitUntil();
    public int attackAnimNumber;
    /// <summary>
    /// Index of the next clone DropWreckages activates; it advances by 3 per call and wraps to 0.
    /// </summary>
    int pivot;

    public UnionFactorRead.UnionDelegateBool<int> funcIsLoopAnim;
    public UnionFactorRead.UnionDelegateVoid<int> funcAttackAnim;
    public UnionFactorRead.UnionDelegateVoid funcStopAttackAnim;

    Transform pathPanelBullet;
    BulletPannelBlasp scriptPanel;

    GameObject[] wrkgs;
    Transform pathForStorage;
    BulletBoxBlaspWreckage[] wrkgScripts;

    public HitBoss2stBlaspShake(MobAllRefObjectsCollect _ref) : base(_ref)
    {
        attackRoutine = AttackRun();

        //필요 객체 취득
        pathPanelBullet = GameObject.Find("BulletPannelForBoss").transform;
        scriptPanel = pathPanelBullet.GetComponent<BulletPannelBlasp>();

        //필요 객체 생성
        pathForStorage = GameObject.Find("AllMobprojectiles").transform;
        // A pool size of 12, a multiple of 3, keeps DropWreckages inside the array: calls use 0–2,
        // 3–5, 6–8 and 9–11, then pivot reaches 12 and resets. A size not divisible by 3 would
        // index past the end.
        wrkgs = new GameObject[12];
        wrkgScripts = new BulletBoxBlaspWreckage[12];
        for (int i = 0; i < wrkgs.Length; i++)
        {
            // The int overload of Random.Range excludes 3, so each clone copies one of
            // cloneWreckages[0], [1] or [2], parented under the storage transform.
            wrkgs[i] = GameObject.Instantiate(
                scriptPanel.cloneWreckages[Random.Range(0, 3)],
                pathForStorage);
            wrkgScripts[i] = wrkgs[i].transform.GetComponent<BulletBoxBlaspWreckage>();
            // Each clone is allowed ground collision and placed at the world origin until it is
            // dropped.
            wrkgScripts[i].isAllowedColGround = true;
            wrkgs[i].transform.position = Vector2.zero;
        }

        CustomWaitUntil.AssighCondition(waitLoopOverAttack, () => { return funcIsLoopAnim(attackAnimNumber); });

        refInforms.funcsRunOnDestroy += RunDuringDestroy;
    }

    public IEnumerator AttackRun()
    {
        while (true)
        {
            SelectAttackType();

            funcAttackAnim(attackAnimNumber);
            yield return waitLoopOverAttack;

            funcStopAttackAnim();
            refInforms.p_mainRoutineCode = 0;
            yield return null;
        }
    }
    public new bool isSuccess()
    {
        curCooltime = 0;
        return true;
    }

    public new bool CheckCondition()
    {
        if (curCooltime >= MAX_COOLTIME)
        {
            return true;
        }
        return false;
    }
    public new bool isReady()
    {
        if (curCooltime < MAX_COOLTIME)
        {
            curCooltime += Time.deltaTime;
        }
        return false;
    }

    /// <summary>
    /// Takes three consecutive pool slots, post-incrementing pivot each time: with pivot at 9 it
    /// activates 9, 10 and 11 and leaves pivot at 12.
    /// </summary>
    public void DropWreckages()
    {
        int a = pivot++;
        int b = pivot++;
        int c = pivot++;

        wrkgs[a].SetActive(true);
        wrkgs[b].SetActive(true);
        wrkgs[c].SetActive(true);

        // The wrap test runs after the increments, so pivot is back at 0 before the next call
        // reads it.
        if (pivot >= wrkgs.Length)
        {
            pivot = 0;
        }
    }

    void SelectAttackType()
    {
        // Picks 4 on a negative roll and 5 otherwise, including an exact 0.
        if (Random.Range(-1f, 1f) < 0)
        {
            attackAnimNumber = 4;
        }
        else
        {
            attackAnimNumber = 5;
        }
    }

    /// <summary>
    /// Clears the delegates, the panel and storage references, and the pool arrays and their
    /// scripts.
    /// </summary>
    void RunDuringDestroy()
    {
        damageBoxAvailableFunc = null;
        reInitialzationFunc = null;
        animFunc = null;

        funcIsLoopAnim = null;
        funcStopAttackAnim = null;
        funcAttackAnim = null;
        waitLoopOverAttack = null;

        pathForStorage = null;
        pathPanelBullet = null;
        wrkgs = null;
        scriptPanel = null;
        wrkgScripts = null;
    }
}
