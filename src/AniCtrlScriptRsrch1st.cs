/*
 * Animates the first-phase researcher boss and connects its attack scripts to a shared boss
 * Animator, alongside separate propeller, body and ground Animators. Awake subscribes
 * initialization and per-update handlers to the monster controller's collector. Initialization
 * gives each matching action callbacks that set the AnimNumber parameter and poll the current
 * state, and it registers the hurt, death and attack-gating hooks. The attack gate canplayAttack
 * is opened by the idle methods and closed by RunAttackOver, and the collector reads it through
 * checkAttackable. StartIntro begins the fight, and the start of death moves to the next phase and
 * hides the HP bar.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AniCtrlScriptRsrch1st : MonoBehaviour
{
    /// <summary>
    /// AnimNumber values set in this class are 0 for none, 1 to 5 for attack types one to five, 6
    /// for rest, 7 for attack type six and 10 for the next phase.
    /// </summary>
    private readonly string PARAMETER_INTTYPE = "AnimNumber";
    private readonly string PARAMETER_BOOLTYPE_01 = "IsDeath";
    private readonly string PARAMETER_BOOLTYPE_02 = "readyForAttack";
    private readonly string PARAMETER_BOOLTYPE_03 = "IsReady";
    private readonly string ProPellerAnimtor_BOOLTYPE_01 = "IsRotate";
    private readonly string mainBodyAnimtor_BOOLTYPE_01 = "IsDown";
    private readonly string groundAnimtor_BOOLTYPE_01 = "IsDown";

    private readonly string Clip_Rest = "ClipRest";
    private readonly string Clip_Idle = "ClipIdle";
    private readonly string Clip_Death = "ClipDeath";

    private readonly string Clip_AttackType_01 = "ClipAttackType01";
    private readonly string Clip_AttackType_02 = "ClipAttackType02";
    private readonly string Clip_AttackType_03 = "ClipAttackType03";
    private readonly string Clip_AttackType_04 = "ClipAttackType04";
    private readonly string Clip_AttackType_05 = "ClipAttackType05";
    private readonly string Clip_AttackType_06 = "ClipAttackType06";
    public MonsterController mobController;

    [SerializeField] private GameObject muzzle;
    [SerializeField] private Animator propellerAnimtor;
    [SerializeField] private Animator mainBodyAnimtor;
    [SerializeField] private Animator groundAnimtor;

    /// <summary>
    /// Public switches that are copied every update into the propeller and ground Animators.
    /// </summary>
    public bool IsPropellerRotation = false;
    public bool IsMovingFlatform = false;
    // function
    public UnionFactorRead.UnionDelegateVoid funcFireBullet;
    public UnionFactorRead.UnionDelegateVoid funcEditBullet;

    [SerializeField] private GameObject objForHeathUI;
    private BossHealthUI scriptForHeathUI;
    [SerializeField] private Animator bossAnimator;
    [SerializeField] private AudioSourceController audioScriptForPunch;

    [Header("BGM")]
    [SerializeField] private AssetReference mainBGM_TP1;
    [SerializeField] private AssetReference environmentBGM_TP1;
    [SerializeField] private AssetReference mainBGM_TP2;
    [SerializeField] private AssetReference environmentBGM_TP2;
    /// <summary>
    /// Returns a fresh value in [-1, 1] on every read, so two reads give two independent
    /// components.
    /// </summary>
    private float getRandomFigure
    {
        get
        {
            return Random.Range(-1f, 1f);
        }
    }

    /// <summary>
    /// Raised by RunRestClip and cleared by FuncEventStopRestClip; the rest action reads it through
    /// funcTokenConnected.
    /// </summary>
    private bool tokenRestClip;
    /// <summary>
    /// Attack gate: set by FuncEventDuringIdle and FuncEventEndIdle, cleared by RunAttackOver.
    /// </summary>
    private bool canplayAttack;

    private void Awake()
    {
        mobController.refCollector.funcsRunInitialz += delegate { TransferFuncsForInitialzation(); };
        mobController.refCollector.funcsRunUpdate += delegate { TransferFuncsForUpdate(); };
    }

    /// <summary>
    /// Taken from the rest action's GetFigureCure. FuncEventPunchPlayer adds its result to HP, so a
    /// rest action must be among the actions.
    /// </summary>
    private UnionFactorRead.UnionDelegateFloat funcGetFigureForCure;
    private void TransferFuncsForInitialzation()
    {
        // Ref
        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        // Each action type receives delegates that call back into this class. The drop action's
        // third type maps to RunAttackType06, which sets AnimNumber 7, because 6 is used by the
        // rest clip.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitBossFPResearcherRest)
            {
                var script = mobController.mobActions[i] as HitBossFPResearcherRest;
                script.funcTokenConnected = delegate { return tokenRestClip; };
                script.funcIsLoopingIdleAnim = delegate { return IsLoopingIdleClip(); };
                script.funcIsLoopingRestAnim = delegate { return IsLoopingRestClip(); };
                script.funcUpdateBossHpUI = delegate { UpdateBossHpForScreenUI(); };
                script.funcRunAnim = delegate { RunRestClip(); };
                script.funcRunOverAnim = delegate { RunAttackOver(); };

                funcGetFigureForCure = script.GetFigureCure;
            }
            else if (mobController.mobActions[i] is HitBossFPResearcherDrop)
            {
                var script = mobController.mobActions[i] as HitBossFPResearcherDrop;
                script.runDropType1 = delegate { RunAttackType01(); };
                script.runDropType2 = delegate { RunAttackType02(); };
                script.runDropType3 = delegate { RunAttackType06(); };
                script.isLoopingIdleAnim = delegate { return IsLoopingIdleClip(); };
                script.isLoopingDropAnim = delegate { return IsLoopingDropAttackClip(); };
                script.runAnimOver = delegate { RunAttackOver(); };
            }
            else if (mobController.mobActions[i] is HitBossFPResearcherLazer)
            {
                var script = mobController.mobActions[i] as HitBossFPResearcherLazer;
                script.runFireAnim = delegate { RunAttackType03(); };
                script.runAnimOver = delegate { RunAttackOver(); };
                script.isLoopingFireAnim = delegate { return IsLoopingLazerAttackClip(); };
                script.isLoopingIdleAnim = delegate { return IsLoopingIdleClip(); };
            }
            else if (mobController.mobActions[i] is HitBossFPResearcherBurst)
            {
                var script = mobController.mobActions[i] as HitBossFPResearcherBurst;
                script.runFireAnim = delegate { RunAttackType04(); };
                script.runAnimOver = delegate { RunAttackOver(); };
                script.isLoopingFireAnim = delegate { return IsLoopingBurstAttackClip(); };
                script.isLoopingIdleAnim = delegate { return IsLoopingIdleClip(); };
            }
            else if (mobController.mobActions[i] is HitBossFPResearcherShot)
            {
                var script = mobController.mobActions[i] as HitBossFPResearcherShot;
                script.runFireAnim = delegate { RunAttackType05(); };
                script.runAnimOver = delegate { RunAttackOver(); };
                script.isLoopingFireAnim = delegate { return IsLoopingShotAttackClip(); };
                script.isLoopingIdleAnim = delegate { return IsLoopingIdleClip(); };
                script.funcGetMuzzlePoint = delegate { return GetPointMuzzle(); };

                funcFireBullet = script.FireBullet;
            }
        }

        // Replaces the collector's check and execute arrays with one slot. The check reports
        // canplayAttack, and the execute delegate does nothing.
        mobController.refCollector.CombineStateCheckFuncs = new UnionFactorRead.UnionDelegateBool[1];
        mobController.refCollector.CombineStateExecuteFuncs = new UnionFactorRead.UnionDelegateVoid[1];
        mobController.refCollector.CombineStateCheckFuncs[0] += delegate { return checkAttackable(); };
        mobController.refCollector.CombineStateExecuteFuncs[0] += delegate
        {
        };

        mobController.refCollector.funcsRunWhenHurtStart += delegate { RunEffectDuringHurt(); };
        // These run in subscription order at death start: first AnimNumber 10 with IsDeath and the
        // body's IsDown, then the battle UI and HP bar are hidden and the BGM is faded.
        mobController.refCollector.funcsRunWhenDeathStart += delegate { RunNextPase(); };
        mobController.refCollector.funcsRunWhenDeathStart += delegate { DisableBossHpForScreenUI(); };
        mobController.refCollector.funcsIsLoopOverDeathClip += delegate { return IsLoopOverDeathAnim(); };
    }

    /// <summary>
    /// Reapplies the two public flags on every tick, so setting the fields is enough to switch the
    /// propeller and ground animations.
    /// </summary>
    private void TransferFuncsForUpdate()
    {
        propellerAnimtor.SetBool(ProPellerAnimtor_BOOLTYPE_01, IsPropellerRotation);
        groundAnimtor.SetBool(groundAnimtor_BOOLTYPE_01, IsMovingFlatform);
    }

    private void UpdateBossHpForScreenUI()
    {
        // 900 matches the HP that EnableBossHpForScreenUI sets, so the bar starts full.
        scriptForHeathUI.HealthRefresh(mobController.refCollector.getMobStat.curHp, 900f);
    }

    /// <summary>
    /// Called from StartIntro. It resets HP to 900 before the first refresh and subscribes a
    /// refresh to the start of each hurt.
    /// </summary>
    private void EnableBossHpForScreenUI()
    {
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
        scriptForHeathUI.OnOffUI(true);

        mobController.refCollector.getMobStat.curHp = 900f;
        UpdateBossHpForScreenUI();
        mobController.refCollector.funcsRunWhenHurtStart += delegate { UpdateBossHpForScreenUI(); };
    }
    private void DisableBossHpForScreenUI()
    {
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(false, true);
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);

        scriptForHeathUI.OnOffUI(false);
    }
    private bool IsLoopingIdleClip() // Wait Clip
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle) == true)
        {
            return true;
        }
        return false;
    }
    private bool IsLoopingRestClip()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Rest) == true)
        {
            return true;
        }
        return false;
    }
    private bool IsLoopingDropAttackClip()
    {
        // Covers the three states started by runDropType1 to runDropType3.
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_01) == true
            || bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_02) == true
            || bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_06) == true)
        {
            return true;
        }
        return false;
    }
    private bool IsLoopingLazerAttackClip()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_03) == true)
        {
            return true;
        }
        return false;
    }
    private bool IsLoopingBurstAttackClip()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_04) == true)
        {
            return true;
        }
        return false;
    }
    private bool IsLoopingShotAttackClip()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_05) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Once the death state passes 99% of its length, this switches to the second BGM pair and sets
    /// HP to -1 before returning true.
    /// </summary>
    private bool IsLoopOverDeathAnim()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // 클립이 다 끝났는지 확인 방법.
            if (bossAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM_TP2, environmentBGM_TP2);
                mobController.refCollector.getMobStat.curHp = -1f;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Also raises tokenRestClip, which stays up until FuncEventStopRestClip clears it.
    /// </summary>
    private void RunRestClip()
    {
        tokenRestClip = true;
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 6);
    }
    private void RunAttackType01()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 1);
    }
    private void RunAttackType02()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 2);
    }
    private void RunAttackType03()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 3);
    }
    private void RunAttackType04()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 4);
    }
    private void RunAttackType05()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 5);
    }
    private void RunAttackType06()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 7);
    }
    /// <summary>
    /// Starts the move to the next phase: AnimNumber 10, IsDeath on the boss and IsDown on the main
    /// body Animator.
    /// </summary>
    private void RunNextPase()
    {
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 10);
        bossAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
        mainBodyAnimtor.SetBool(mainBodyAnimtor_BOOLTYPE_01, true);
    }
    /// <summary>
    /// Public entry that starts the fight by showing the HP bar at 900, switching to the first BGM
    /// pair and raising IsReady.
    /// </summary>
    public void StartIntro()
    {
        EnableBossHpForScreenUI();
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM_TP1, environmentBGM_TP1);
        bossAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }
    /// <summary>
    /// Places an external effect in a random direction from the boss, 1.01 to 2.01 units away, for
    /// half a second. If both random components are near zero, Unity's normalization yields a zero
    /// vector and the effect appears on the boss.
    /// </summary>
    private void RunEffectDuringHurt()
    {
        Vector2 randomVector;
        StrMobExtrnEfc efc = new StrMobExtrnEfc();
        randomVector = new Vector2(getRandomFigure, getRandomFigure).normalized;

        efc.code = 10100101;
        efc.point = mobController.refCollector.getCurPosition + randomVector * Random.Range(1.01f, 2.01f);
        efc.duration = 0.5f;
        MonsterEffectManager.RunExternalEfc(efc.code, efc);
    }
    /// <summary>
    /// Closes the attack gate, returns AnimNumber to 0 and lowers readyForAttack.
    /// </summary>
    private void RunAttackOver()
    {
        canplayAttack = false;
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 0);
        bossAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
    }
    private bool checkAttackable()
    {
        if (canplayAttack == true)
        {
            return true;
        }
        return false;
    }
    private Vector2 GetPointMuzzle()
    {
        return muzzle.transform.position;
    }
    /// <summary>
    /// Returns _point.x times the first basis vector plus _point.y times the second. With unit,
    /// perpendicular basis vectors, the length of _point is kept.
    /// </summary>
    private Vector2 TransferBasis(Vector2 _basisTp1, Vector2 _basisTp2, Vector2 _point) // you should do normalization when use this method
    {
        float trans_x = _basisTp1.x * _point.x + _basisTp2.x * _point.y;
        float trans_y = _basisTp1.y * _point.x + _basisTp2.y * _point.y;

        return new Vector2(trans_x, trans_y);
    }
    /// <summary>
    /// Ends the rest by clearing tokenRestClip and resetting AnimNumber to 0.
    /// </summary>
    private void FuncEventStopRestClip()
    {
        tokenRestClip = false;
        bossAnimator.SetInteger(PARAMETER_INTTYPE, 0);
    }
    /// <summary>
    /// Opens the attack gate with a chance of about one half and never closes it here. In either
    /// case readyForAttack takes the current gate value.
    /// </summary>
    private void FuncEventDuringIdle()
    {
        float randomNumber = Random.Range(0f, 1f);
        if (randomNumber > 0.5f)
        {
            canplayAttack = true;
        }
        bossAnimator.SetBool(PARAMETER_BOOLTYPE_02, canplayAttack);
    }
    /// <summary>
    /// Forces the gate open, so readyForAttack is true at the end of idle whatever the earlier
    /// rolls were.
    /// </summary>
    private void FuncEventEndIdle()
    {
        canplayAttack = true;
        bossAnimator.SetBool(PARAMETER_BOOLTYPE_02, canplayAttack);
    }
    /// <summary>
    /// Needs a shot action, because funcFireBullet is assigned only from it.
    /// </summary>
    private void FuncEventFire()
    {
        funcFireBullet();
    }
    private void FuncEventPunchPlayer()
    {
        audioScriptForPunch.PlayAudio(true);
        Vector2 thePointOfDir = (Vector2)UnionFactorRead.player.transform.position - (Vector2)transform.position;
        thePointOfDir = thePointOfDir.normalized;
        // Example: a direction of (0.6, 0.8) has signs (+,+), so TransferBasis returns up*0.6 +
        // right*0.8 = (0.8, 0.6). A direction of (-0.6, 0.8) gives (-0.8, 0.6). Each axis keeps
        // its sign while the magnitudes swap, and Mathf.Sign returns 1 for zero.
        thePointOfDir = TransferBasis(Vector2.up * Mathf.Sign(thePointOfDir.y), Vector2.right * Mathf.Sign(thePointOfDir.x), new Vector2(Mathf.Abs(thePointOfDir.x), Mathf.Abs(thePointOfDir.y)));
        // Heals the boss by the rest action's cure figure on every punch while HP has not reached
        // zero.
        if (!mobController.refCollector.isMobHpZero)
        {
            mobController.refCollector.getMobStat.curHp += funcGetFigureForCure();
        }

        HitSensor hitSensor;
        // Knockback applies only when the player's collider carries a HitSensor whose type is
        // Player, with strength 12 along the swapped direction.
        if (UnionFactorRead.playerCol.TryGetComponent<HitSensor>(out hitSensor) && hitSensor.objectType == ObjectType.Player)
        {
            hitSensor.KnockBack(thePointOfDir, 12f);
        }
    }
}
