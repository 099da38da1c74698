/*
 * Drives the giant robot's Animator from its monster controller and gives the controller's
 * movement and attack objects the callbacks they use to start, stop and poll clips. Awake
 * subscribes one dispatcher to the controller's per-update list. Its first call wires every
 * delegate and saves the animator controller, and each later call copies the movement's animation
 * number into AnimNumber. Attacks raise IsAttackable plus one skill bool, poll layer 0 for the end
 * of a clip and read muzzle positions, while the FuncEvent methods forward to placement methods
 * taken from those attacks. On death the animator controller is removed, and it is put back when
 * the controller's enable list runs.
 */
using UnityEngine;
using static UnionFactorRead;
using static UnionFactorsEdit;

public class mAnimScriptRobotGiant : MonoBehaviour
{
    public MonsterController mobController;
    /// <summary>
    /// Returned unchanged by GetSpeedRatio, which the movement object reads through its
    /// speedAccerlate delegate.
    /// </summary>
    public float speedAccelerationForAnim;

    /* -----------------
     Inspector On
    ----------------- */
    [SerializeField]
    private GameObject muzzleOBForGrab;
    [SerializeField]
    private GameObject muzzleOBForTrample;
    [SerializeField]
    private GameObject muzzleOBForShield;

    /* ---------
     Before setting
    --------- */
    private Animator mobAnimator;
    private MobAttackCollect[] mobAttacks;
    private MobAllRefObjectsCollect refInforms;
    private MobMoveCollect mobMove;
    private RuntimeAnimatorController runtimeAnimator;
    /* ---------
    Function for events
    --------- */
    UnionDelegateInt getAnimNumber;
    /// <summary>
    /// The Tp1 field is filled from the HitPatternRobotGiantTp2 attack's PlaceDmgBox, and the Tp2
    /// field from the HitPatternRobotGiantTp1 attack's. Each stays null when its attack type is
    /// missing, and the FuncEvent method that calls it then throws.
    /// </summary>
    UnionDelegateVoid funcPlaceDmgBoxTp1;
    UnionDelegateVoid funcPlaceDmgBoxTp2;
    UnionDelegateVoid funcPlaceGrabObject;
    UnionDelegateVoid funcPlaceShieldObject;

    /* ---------
    For Bool Animation Parameter : Type bool
    naming rule : readyFor
    --------- */
    const string PARAMETER_INTTYPE = "AnimNumber";
    const string PARAMETER_BOOLTYPE_04 = "IsAttackable";
    const string PARAMETER_BOOLTYPE_05 = "ReadyChopSkill";
    const string PARAMETER_BOOLTYPE_06 = "ReadyCloseAttack";
    const string PARAMETER_BOOLTYPE_07 = "ReadyForTurn";
    const string PARAMETER_BOOLTYPE_08 = "IsDie";
    const string PARAMETER_BOOLTYPE_09 = "ReadyForShield";
    const string Clip_Turn = "GiantRobotTurnClip";
    const string Clip_Idle = "GiantRobotIdleClip";
    const string Clip_Death = "GiantRobotDeathClip";
    const string Clip_Attack = "GiantRobotChopChargeClip";
    public const string CLIP_CHOP = "GiantRobotChopClip";//use code also
    public const string CLIP_TRAMPLE = "GiantRobotTrampleClip";

    /// <summary>
    /// Index into funcsTransferToCtrlr: 0 until initialization finishes, then 1 for every later
    /// update call.
    /// </summary>
    int curIndex = 0;

    UnionDelegateVoid[] funcsTransferToCtrlr = new UnionDelegateVoid[2];

    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        // mobController and its refCollector must be assigned before Awake, while the move and
        // attack objects are read later, on the first update call.
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    void TransferFuncsCombined()
    {
        // Example: the first call runs TransferFuncsForInitialzation, which sets curIndex to 1, so
        // the second and later calls run TransferFuncsForUpdate.
        funcsTransferToCtrlr[curIndex].Invoke();
    }
    void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();


        // Saved before anything can null it, so TransferFuncsForEnable can restore the same
        // controller after EmptyRunTimeAnimator clears it on death.
        runtimeAnimator = this.mobAnimator.runtimeAnimatorController;

        refInforms = mobController.refCollector;
        mobMove = refInforms.getMobMove;

        /*------------
         register of connecting function
        -------------*/
        MotionsRobotGiant robotGiantMove = mobMove as MotionsRobotGiant;
        robotGiantMove.speedAccerlate = GetSpeedRatio;
        robotGiantMove.isOverTurnAnim = IsLoopOverTurnAnim;
        robotGiantMove.playTurnAnim = PlayTurnAnim;
        getAnimNumber = robotGiantMove.GetNumberForAnim;

        mobAttacks = mobController.mobActions;
        // Attacks are matched by concrete type. If two attacks share a type, the later one's
        // placement method replaces the earlier one's.
        for (int i = 0; i < mobAttacks.Length; i++)
        {
            if (mobAttacks[i] is HitPatternRobotGiantTp1)
            {
                HitPatternRobotGiantTp1 hitData = mobAttacks[i] as HitPatternRobotGiantTp1;
                hitData.funcIsLoopingIdle = IsLoopIdleAnim;
                hitData.funcPlayChopAtck = PlayChopAnim;
                hitData.funcStopChopAtck = StopChopAnim;
                hitData.funcIsLoopOverAtck = IsLoopOverClip;
                hitData.funcGetMuzzleForGrab = GetMuzzlePointForGrab;
                funcPlaceGrabObject = hitData.PlaceGrabBox;
                funcPlaceDmgBoxTp2 = hitData.PlaceDmgBox;
            }
            else if (mobAttacks[i] is HitPatternRobotGiantTp2)
            {
                HitPatternRobotGiantTp2 hitData = mobAttacks[i] as HitPatternRobotGiantTp2;
                hitData.funcPlayAtckClip = PlayTrampleAnim;
                hitData.funcStopAtckClip = StopTrampleAnim;
                hitData.funcIsLoopingIdle = IsLoopIdleAnim;
                hitData.funcIsLoopOverAtck = IsLoopOverClip;
                hitData.funcGetDmgBoxPoint = GetMuzzlePointForTrample;
                funcPlaceDmgBoxTp1 = hitData.PlaceDmgBox;
            }
            else if (mobAttacks[i] is HitPatternRobotGiantTp3)
            {
                HitPatternRobotGiantTp3 hitData = mobAttacks[i] as HitPatternRobotGiantTp3;
                hitData.funcPlayClip = PlayShieldAnim;
                hitData.funcStopClip = StopShieldAnim;
                hitData.funcGetPlacePoint = GetMuzzlePointForShield;
                hitData.funcIsLoopingIdle = IsLoopIdleAnim;
                funcPlaceShieldObject = hitData.PlaceShield;
            }
        }

        // Death flow: PlayDeathAnim starts the clip, IsLoopOverDeathAnim is polled for its end,
        // and EmptyRunTimeAnimator runs afterwards.
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refInforms.funcsRunAfterDeath += EmptyRunTimeAnimator;
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        curIndex = 1;
    }
    void TransferFuncsForUpdate()
    {
        mobAnimator.SetInteger(PARAMETER_INTTYPE, getAnimNumber());
    }
    void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    void PlayChopAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);

    }
    void StopChopAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
    }
    void PlayTrampleAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, true);
    }
    void StopTrampleAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, false);
    }
    void PlayShieldAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_09, true);

    }
    void StopShieldAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_09, false);
    }
    void EmptyRunTimeAnimator()
    {
        mobAnimator.runtimeAnimatorController = null;
    }
    /// <summary>
    /// The integer part of normalizedTime counts completed loops, so 0.5 is halfway through the
    /// first pass and any value above 0.99, such as 1.3 on a looping clip, counts as finished. A
    /// state with another name returns false whatever its time.
    /// </summary>
    bool IsLoopOverClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }
    void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, true);
    }
    void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, true);
        // Play jumps straight to the named state on the default layer instead of waiting for the
        // IsDie transition. The literal matches Clip_Death.
        mobAnimator.Play("GiantRobotDeathClip");
    }
    bool IsLoopIdleAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }
        return false;
    }
    bool IsLoopOverTurnAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                // ReadyForTurn is cleared inside the poll once normalizedTime passes 0.95, so
                // another turn needs a new PlayTurnAnim call.
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, false);
                return true;
            }
        }
        return false;
    }

    bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // Both the clip end and refInforms.v_curStand must hold. While v_curStand is false,
            // the poll keeps returning false even after the clip has finished.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f
                && refInforms.v_curStand)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, false);

                RunAssignStiff();
                return true;
            }
        }
        return false;
    }
    Vector2 GetMuzzlePointForGrab()
    {
        return muzzleOBForGrab.transform.position;
    }
    Vector2 GetMuzzlePointForTrample()
    {
        return muzzleOBForTrample.transform.position;
    }
    Vector2 GetMuzzlePointForShield()
    {
        return muzzleOBForShield.transform.position;
    }
    float GetSpeedRatio()
    {
        return speedAccelerationForAnim;
    }

    void FuncEventTurnAnimOver()
    {
        // The negated direction is computed before SetDirView, which still receives the old value.
        // Example: dirView 1 gives trueDirView -1, a localPosition of (0.4, 1) becomes (-0.4, 1),
        // and dirView ends as -1.
        int trueDirView = -mobController.dirView;
        SetDirView(mobController.dirView, this.gameObject.transform.parent.gameObject);

        transform.localPosition = new Vector2(-transform.localPosition.x, transform.localPosition.y);

        mobController.dirView = trueDirView;
    }
    /// <summary>
    /// Not called within this class. It throws if no HitPatternRobotGiantTp1 was found during
    /// initialization.
    /// </summary>
    void FuncEventPlaceGrabOB()
    {
        funcPlaceGrabObject();
    }
    void FuncEventPlaceDmgBoxTp1()
    {
        funcPlaceDmgBoxTp1();
    }
    void FuncEventPlaceDmgBoxTp2()
    {
        funcPlaceDmgBoxTp2();
    }
    void FuncEventPlaceShield()
    {
        funcPlaceShieldObject();
    }
    void RunAssignStiff()
    {
        MonsterStiffManager.AssignMobStiff(this.gameObject, this.GetComponent<SpriteRenderer>());
    }
}
