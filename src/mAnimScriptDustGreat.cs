/*
 * Connects a large dust enemy's Animator to its motion and attack logic by handing delegates into
 * them. Awake registers one update callback, which calls funcsTransferToCtrlr at curIndex. The
 * first update runs initialization: it wires clip checks into every HitPatternDustGreatTp1 action
 * and a MotionsDustGreat move, and registers death and enable hooks. It then advances curIndex, so
 * later updates run the empty per-frame slot. The motion stores a collision point through
 * SetExplodeMuzzlePoint, and the attack pattern reads it back through GetExplodeMuzzlePoint. Two
 * parameterless FuncEvent methods, not called within the class, turn the body and rotate the ring
 * particle effect.
 */
using UnityEngine;

public class mAnimScriptDustGreat : MonoBehaviour
{

    public MonsterController MobController;

    /// <summary>
    /// Slot 0 holds initialization and slot 1 the per-frame update; curIndex picks the slot on
    /// every update.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr =
        new UnionFactorRead.UnionDelegateVoid[2];

    [SerializeField] private GameObject muzzleForChopExplode;

    [SerializeField]
    private ParticleSystem efcParticleForRing;

    private MobMoveCollect mobMove;

    private MobAllRefObjectsCollect refInforms;

    private Animator MobAnimator;

    private MobAttackCollect[] GreatDustAttacks;

    private RuntimeAnimatorController runtimeAnimator;

    /// <summary>
    /// Starts at 0 and is incremented once, at the end of initialization, so initialization runs
    /// only on the first update.
    /// </summary>
    private int curIndex;

    /// <summary>
    /// Accumulates frame time during death and drives the growing spin; MonRotationClear resets it
    /// to 0.
    /// </summary>
    private float rotationZValue;

    private Vector2 pointForExplosion;

    // int Parameter
    private const string PARAMETER_INTTYPE = "AnimNumber";

    // bool Parameter
    private const string PARAMETER_BOOLTYPE_01 = "IsHitGround";
    private const string PARAMETER_BOOLTYPE_02 = "ReadyForColision";
    private const string PARAMETER_BOOLTYPE_03 = "ReadyForDash";
    private const string PARAMETER_BOOLTYPE_04 = "ReadyForTurn";
    private const string PARAMETER_BOOLTYPE_05 = "ReadyForDeath";

    public const string CLIP_TURN = "GreatDustTurnClip";

    public const string CLIP_DEATH = "GreatDustDeathClip";
    public const string CLIP_DASH_START = "GreatDustDashStartClip";
    public const string CLIP_DASH_END = "GreatDustDashEndClip";
    public const string CLIP_IDLE = "GreatDustIdleClip";

    // ----------------------------------------------------------
    private void Awake()
    {
        // TransferFuncs
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        MobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        // The collector's update event only ever calls this one method, so which work runs depends
        // entirely on curIndex.
        funcsTransferToCtrlr[curIndex]();
    }

    // TransferFuncs
    private void TransferFuncsForInitialzation()
    {
        MobAnimator = transform.GetComponent<Animator>();
        runtimeAnimator = MobAnimator.runtimeAnimatorController;
        refInforms = MobController.refCollector;

        mobMove = MobController.refCollector.getMobMove;
        GreatDustAttacks = MobController.mobActions;
        for (int i = 0; i != GreatDustAttacks.Length; i++)
        {
            if (GreatDustAttacks[i] is HitPatternDustGreatTp1)
            {
                HitPatternDustGreatTp1 hit = GreatDustAttacks[i] as HitPatternDustGreatTp1;
                hit.isOverDashEndAnim = IsOverLoopDashEndAnim;
                hit.isOverDashStartAnim = IsOverLoopDashStartAnim;
                hit.isOverDashAnim = IsOverLoopDashAnim;
                hit.funcGetExplodeMuzzlePoint = GetExplodeMuzzlePoint;
            }
        }

        // When the move is not MotionsDustGreat, none of the motion delegates are set, and only
        // the attack and death wiring applies.
        if (mobMove is MotionsDustGreat)
        {
            MotionsDustGreat motions = mobMove as MotionsDustGreat;

            motions.funcPlayDashStartAnim = PlayDashAttackClip;
            motions.funcPlayTurnAnim = PlayTurnAnim;
            motions.funcIsOverTurndAnim = IsLoopOverTurnAnim;
            motions.funcIsOverDashStartAnim = IsOverLoopDashStartAnim;
            motions.funcIsLoopingIdle = IsLoopingClip;
            motions.funcSetStopDash = StopDashClip;
            motions.funcSetPointForCol = SetExplodeMuzzlePoint;
        }

        MobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsOverLoopDeathAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += MonRotationClear;
        // Moves dispatch to the empty update slot; nothing here resets curIndex, so re-enabling
        // does not repeat this wiring.
        curIndex++;
    }

    // TransferFuncs
    private void TransferFuncsForUpdate()
    {
    }

    // TransferFuncs
    private void TransferFuncsForEnable()
    {
        MobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private void PlayDashAttackClip()
    {
        // Starting a dash clears IsHitGround and sets ReadyForDash; the Animator's own transitions
        // decide which state follows.
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }

    private void PlayTurnAnim()
    {
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
    }

    private bool IsOverLoopDashStartAnim()
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DASH_START))
        {
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Sets ReadyForColision once the start clip passes 0.99, and returns true so the
                // caller can move on to the dash itself.
                MobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
                return true;
            }
        }

        return false;
    }

    private bool IsOverLoopDashEndAnim()
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DASH_END))
        {
            // The dash end uses a looser 0.9 threshold, and it clears both the collision and dash
            // flags when it reports completion.
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                MobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                MobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
                return true;
            }
        }

        return false;
    }

    private bool IsOverLoopDashAnim()
    {
        // Unlike the other checks, this one returns true as soon as the dash-end clip is current,
        // whatever its progress.
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DASH_END))
        {
            return true;
        }

        return false;
    }

    private bool IsOverLoopDeathAnim()
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                MobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
                MobAnimator.runtimeAnimatorController = default(RuntimeAnimatorController);
                return true;
            }
        }

        // Each call that does not see the finished death clip also applies one spin step, so the
        // body keeps rotating until the check returns true.
        MobRotationDuringDeath();
        return false;
    }

    private void PlayDeathAnim()
    {
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);
    }

    private bool IsLoopOverTurnAnim()
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                MobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                return true;
            }
        }

        return false;
    }

    private bool IsLoopOverClip(string _name)
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            if (MobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsLoopingClip(string _name)
    {
        if (MobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            return true;
        }

        return false;
    }

    private void StopDashClip(bool _value)
    {
        MobAnimator.SetBool(PARAMETER_BOOLTYPE_01, _value);
    }

    private void MobRotationDuringDeath()
    {
        // The increment grows with the accumulated time and is added to the current Z angle, so
        // the spin speeds up: at 60 fps, after 1 s each frame adds about 1 degree, or about 60
        // degrees per second.
        rotationZValue += Time.deltaTime;
        refInforms.getMobRigid.gravityScale = 2;
        refInforms.getMobObject.transform.eulerAngles = new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y,
            (rotationZValue + refInforms.getMobObject.transform.eulerAngles.z));
        // The layer is switched while dying, and MonRotationClear sets a different layer after
        // death, along with zero gravity and zero Z rotation.
        refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.nonColAllForGrnd;
    }

    private void MonRotationClear()
    {
        rotationZValue = default(float);
        refInforms.getMobRigid.gravityScale = 0;
        refInforms.getMobObject.transform.eulerAngles = new Vector3(0, refInforms.getMobObject.transform.eulerAngles.y, 0);
        refInforms.getMobObject.layer = UnionFactorRead.getLayerNumberInforms.landDisable;
    }

    private void RotateEfcForRing()
    {
        ParticleSystem.MainModule main = efcParticleForRing.main;
        // The ring's start rotation is the body's Z angle multiplied by the sign from
        // getSignForRotationY.
        float getSngle = refInforms.getMobObject.transform.eulerAngles.z * refInforms.getSignForRotationY;
        main.startRotation = getSngle;
    }
    
    private void SetExplodeMuzzlePoint(Vector2 _point)
    {
        pointForExplosion = _point;
    }

    private Vector2 GetExplodeMuzzlePoint()
    {
        return pointForExplosion;
    }

    private void FuncEventTurnAnimOver()
    {
        // The direction is negated, so 1 becomes -1. SetDirView receives the pre-turn value, and
        // the new value is stored only afterwards.
        int dirIntAfter = 0 - MobController.dirView;
        UnionFactorsEdit.SetDirView(MobController.dirView, transform.parent.gameObject);
        // Mirrors the child's local X, so an offset of 0.3 becomes -0.3 and stays on the same side
        // of the body after the flip.
        transform.localPosition = new Vector2(-transform.localPosition.x, transform.localPosition.y);
        MobController.dirView = dirIntAfter;
        // Raises the turn flag on the shared collector for code that reads refInforms.
        refInforms.v_tokenTurn = true;
    }

    private void FuncEventRotateRingEfc()
    {
        RotateEfcForRing();
    }
}
