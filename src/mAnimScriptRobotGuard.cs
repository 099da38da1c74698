/*
 * Keeps the guard robot's Animator in step with its physics and gives its movement and attack
 * objects the callbacks they poll. Awake subscribes a dispatcher to the controller's update list.
 * Its first call wires the delegates, and each later call picks an AnimNumber from three state
 * checks and writes it together with the checkStand and checkFall bools. Attacks raise checkAttack
 * with a QuarterNumber value and poll layer 0 for clip ends, while the FuncEvent methods fire the
 * stored bullet and shield methods and tilt the muzzle's particle emission. Death sets readyDeath,
 * waits for the clip's end, then assigns stiffness.
 */
using UnityEngine;
using static UnionFactorRead;
using static UnionFactorsEdit;
using static UnityEngine.ParticleSystem;

public class mAnimScriptRobotGuard : MonoBehaviour
{
    public MonsterController mobController;
    UnionDelegateBool[] AnimStates = new UnionDelegateBool[3];

    /* ---------
    For Bool Animation Parameter
    naming rule : readyFor
    --------- */
    private const string PARAMETER_INTTYPE_01 = "AnimNumber";
    private const string PARAMETER_INTTYPE_02 = "QuarterNumber";
    private const string PARAMETER_TRIGGERTYPE = "JumpTrigger";
    private const string PARAMETER_BOOLTYPE_02 = "checkStand";
    private const string PARAMETER_BOOLTYPE_03 = "checkFall";
    private const string PARAMETER_BOOLTYPE_04 = "checkAttack";
    private const string PARAMETER_BOOLTYPE_05 = "readyForGuard";
    private const string PARAMETER_BOOLTYPE_07 = "readyForTurn";
    private const string PARAMETER_BOOLTYPE_08 = "readyDeath";
    private const string PARAMETER_BOOLTYPE_09 = "readyForPush";
    private const string Clip_Turn = "ClipGuardRobotTurn";
    private const string Clip_Idle = "ClipGuardRobotIdle";
    private const string Clip_Death = "ClipGuardRobotDeath";
    private const string Clip_Land = "ClipGuardRobotLand";
    private const string Clip_Attack = "ClipGuardRobotShot";
    private const string Clip_AngleAttack = "ClipGuardRobotShotAngle";
    private const string Clip_ShieldWall = "ClipGuardRobotGuard";
    /// <summary>
    /// Zero vertical velocity counts as falling, so a robot resting on the ground reports true.
    /// Example: y = 0 gives true, y = 2.5 gives false.
    /// </summary>
    private bool isFalling
    {
        get
        {
            if (refinforms.getMobRigid.velocity.y < 0 || refinforms.getMobRigid.velocity.y == 0)
            {
                return true;
            }
            return false;
        }
    }

    /* ---------
   Before setting
  --------- */
    [SerializeField]
    private GameObject muzzleForAtck;
    [SerializeField]
    private GameObject muzzleForShield;

    private Animator mobAnimator;
    private MobAttackCollect[] RobotAttack;
    private MobMoveCollect mobMove;
    private MobAllRefObjectsCollect refinforms;

    //다이나믹 셋팅
    UnionDelegateVoid connectedFuncForDamageBox;
    UnionDelegateVoid connectedFuncForShieldOB;

    /// <summary>
    /// Set by StateVarianceDetector: 0 in the air, 1 when moving, 2 otherwise.
    /// </summary>
    private int AnimNumber;
    int curIndex = 0;

    UnionDelegateVoid[] funcsTransferToCtrlr = new UnionDelegateVoid[2];
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex].Invoke();
    }
    void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        RobotAttack = new MobAttackCollect[mobController.mobActions.Length];
        refinforms = mobController.refCollector;
        mobMove = mobController.mobMove;

        // Attacks are matched by concrete type. With two attacks of one type, the later one's
        // FireBullet or RunActiveShield replaces the earlier one's.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            RobotAttack = mobController.mobActions;
            if (RobotAttack[i] is HitPatternRobotGuardTp1)
            {
                HitPatternRobotGuardTp1 hitdata = RobotAttack[i] as HitPatternRobotGuardTp1;
                hitdata.funcPlayGuardAnim = PlayGuardAnim;
                hitdata.funcStopGuardAnim += StopGuardAnim;
                hitdata.funcGetPlacePoint = GetMuzzlePointForShield;
                hitdata.funcIsLoopingIdle = IsLoopingIdleAnim;
                connectedFuncForShieldOB = hitdata.RunActiveShield;
            }
            if (RobotAttack[i] is HitPatternRobotGuardTp2)
            {
                HitPatternRobotGuardTp2 hitdata = RobotAttack[i] as HitPatternRobotGuardTp2;
                hitdata.playAttackAnim = PlayPushAttackAnim;
                hitdata.IsLoopOverAnim = IsLoopOverDefalutAttack;
                hitdata.funcGetMuzzlePoint = GetMuzzlePointForShot;
                connectedFuncForDamageBox = hitdata.FireBullet;
            }
        }
        MotionsRobotGuard robotGuardmove = mobMove as MotionsRobotGuard;
        // jumpAnimRunFunc is set through the base type. The other three callbacks need the
        // MotionsRobotGuard cast, which yields null, and throws on the next line, for any other
        // move type.
        mobMove.jumpAnimRunFunc = playJumpAnim;
        robotGuardmove.funcisLoopingInitialAnim = IsLoopingIdleAnim;
        robotGuardmove.funcIsOffTurnAnim = IsLoopEndTurnClip;
        robotGuardmove.funcisLoopingLandAnim = IsLoopingLandAnim;

        // Slot order sets priority: StateVarianceDetector takes the first check that returns true,
        // so being airborne beats moving, and IsKeeping is the fallback.
        for (int i = 0; i < AnimStates.Length; i++)
        {
            switch (i)
            {
                case 0:
                    AnimStates[i] = isInAir;
                    break;
                case 1:
                    AnimStates[i] = IsMoving;
                    break;
                case 2:
                    AnimStates[i] = IsKeeping;
                    break;
            }
        }
        // Plain assignment replaces any turn callback already stored on the collector, unlike the
        // += subscriptions below.
        refinforms.funcPlayTurnAnim = PlayTurnAnim;
        refinforms.funcsRunWhenDeathStart += () => mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, true);
        refinforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        refinforms.funcsRunAfterDeath += SettingStiff;
        curIndex = 1;
    }
    void TransferFuncsForUpdate()
    {
        // The return value is unused. Because IsKeeping returns true, AnimNumber is set on every
        // call.
        StateVarianceDetector();
        mobAnimator.SetInteger(PARAMETER_INTTYPE_01, AnimNumber);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, isFalling);
    }
    bool StateVarianceDetector()
    {
        // Example: grounded with x velocity 0.8, isInAir fails and IsMoving passes, giving 1.
        // Grounded at 0.3, the loop falls through to IsKeeping and gives 2.
        for (int i = 0; i < AnimStates.Length; i++)
        {
            if (AnimStates[i]())
            {
                AnimNumber = i;
                return true;
            }
        }
        return false;
    }
    bool isInAir()
    {
        // Side effect: checkStand is written here, and because this check sits in slot 0 and is
        // evaluated first, it is written on each update.
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, mobController.refCollector.v_curStand);
        return !(mobController.refCollector.v_curStand);
    }
    bool IsKeeping()
    {
        return true;
    }
    bool IsMoving()
    {
        // The 0.5 dead zone keeps small drifts in either direction from counting as movement.
        return Mathf.Abs(refinforms.getVelocityX) > 0.5f;
    }
    void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, true);
    }
    void playJumpAnim()
    {
        mobAnimator.SetTrigger(PARAMETER_TRIGGERTYPE);
    }
    void PlayGuardAnim()
    {
        // The guard writes QuarterNumber 2 and checkAttack but not readyForPush. The push attack
        // writes its caller's value into the same parameter and sets both bools.
        mobAnimator.SetInteger(PARAMETER_INTTYPE_02, 2);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
    }
    void PlayPushAttackAnim(int _value)
    {
        mobAnimator.SetInteger(PARAMETER_INTTYPE_02, _value);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_09, true);
    }
    void StopGuardAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
    }
    bool IsLoopEndTurnClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
        {
            // readyForTurn is cleared inside this poll once normalizedTime passes 0.92, so the
            // Animator can leave the turn state.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, false);
                return true;
            }
        }
        return false;
    }
    bool IsLoopingIdleAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }
        return false;
    }
    bool IsLoopingLandAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Land))
        {
            return true;
        }
        return false;
    }
    bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // Requires both the clip's end and refinforms.v_curStand. Until the latter holds, the
            // poll keeps returning false.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f
                && refinforms.v_curStand)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, false);
                return true;
            }
        }
        return false;
    }
    bool IsLoopOverDefalutAttack()
    {
        // Either shot clip counts. The inner if is the outer if's only statement, so past 0.96
        // both attack bools are cleared and true is returned.
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Attack)
            || mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AngleAttack))
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.96f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_09, false);
                return true;
            }
        return false;
    }
    Vector2 GetMuzzlePointForShot()
    {
        return muzzleForAtck.transform.position;
    }
    Vector2 GetMuzzlePointForShield()
    {

        return muzzleForShield.transform.position;
    }

    void FuncEventTurnAnimEnd()
    {
        int trueDirView = -mobController.dirView;
        // trueDirView is taken before SetDirView, which receives the unflipped value. Example: a
        // dirView of -1 ends as 1. v_tokenTurn is then raised on the collector.
        SetDirView(mobController.dirView, this.gameObject.transform.parent.gameObject);
        mobController.dirView = trueDirView;

        refinforms.v_tokenTurn = true;
    }
    void FuncEventPushAttackAnim()
    {
        connectedFuncForDamageBox();

        // MainModule is a struct view onto the particle system, so setting startRotation on the
        // local copy still changes the emitter. The straight shot resets it to 0.
        ParticleSystem.MainModule tempPm = muzzleForAtck.GetComponent<ParticleSystem>().main;
        tempPm.startRotation = 0;
    }
    void FuncEventPushAngleAttackAnim()
    {
        connectedFuncForDamageBox();

        ParticleSystem.MainModule tempPm = muzzleForAtck.GetComponent<ParticleSystem>().main;
        // Example: a getSignForRotationY of 1 gives -45, and -1 gives 45.
        tempPm.startRotation = 45 * -refinforms.getSignForRotationY;
    }
    void FuncEventPlaceShield()
    {
        // Throws if no HitPatternRobotGuardTp1 was found, since the delegate is then null.
        connectedFuncForShieldOB();
    }
    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(this.gameObject, this.GetComponent<SpriteRenderer>());
    }


}
