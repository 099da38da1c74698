/*
 * Drives a statue monster's Animator from the shared monster controller. Awake hooks one
 * dispatcher into the collector's per-frame update list. The first update call wires this script's
 * callbacks into the attack patterns, the movement component, and the collector's death and enable
 * hooks. Every later call picks a locomotion index and writes it to the Animator. Attack, turn,
 * jump and death playback start through those callbacks, and the looping checks clear each flag
 * once its clip passes 0.99 normalized time.
 */
using UnityEngine;

public class mAnimScriptStatueFrivo : MonoBehaviour
{
    public MonsterController mobCtrlr;
    [SerializeField] DmgBoxHndlrStatueFrivo scriptForAtck;

    RuntimeAnimatorController runtimeAnimator;

    Animator mobAnimtr;

    MobAllRefObjectsCollect refInforms;

    MotionStatueFrivo mobMove;

    /// <summary>
    /// Slot 0 runs the one-time setup and slot 1 the per-frame step; curIndex chooses which one
    /// TransferFuncsCombined calls.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    /// <summary>
    /// Locomotion predicates checked in index order; the index of the first one that returns true
    /// becomes the AnimNumber parameter.
    /// </summary>
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];

    int curIndex;

    int animNumber;

    const string PARAMETER_INTTYPE = "AnimNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_03 = "readyForJump";
    const string PARAMETER_BOOLTYPE_04 = "readyForTurn";

    const string CLIP_ATTACK = "ClipAttackStatueFrivo";
    const string CLIP_DEATH = "ClipDeathStatueFrivo";
    const string CLIP_TURN = "ClipTurnStatueFrivo";
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // refCollector must already be assigned when Awake runs, because setup is put off until
        // the first update call.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;       
    }
    void TransferFuncsForInitialzation()
    {
        {
            refInforms = mobCtrlr.refCollector;
            mobAnimtr = GetComponent<Animator>();
            runtimeAnimator = mobAnimtr.runtimeAnimatorController;
            // Index order fixes priority: airborne (0) wins over moving (1), and moving wins over
            // standing still (2).
            for (int i = 0; i < funcsAnimState.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        funcsAnimState[i] = isInAir;
                        break;
                    case 1:
                        funcsAnimState[i] = IsMoving;
                        break;
                    case 2:
                        funcsAnimState[i] = IsKeeping;
                        break;
                    default:
                        break;
                }
            }
            // Each HitPatternStatueFrive action gets the attack callbacks; if several match, the
            // damage box keeps the damage of the last one.
            for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
            {
                if (mobCtrlr.mobActions[i] is HitPatternStatueFrive)
                {
                    var atckClass = mobCtrlr.mobActions[i] as HitPatternStatueFrive;
                    atckClass.funcPlayAttackAnim = PlayAttackAnim;
                    atckClass.funcCheckLoopAttack = IsLoopingAttack;

                    scriptForAtck.damage = atckClass.GetDamage();
                }              
            }
            // The move component must be a MotionStatueFrivo; otherwise as yields null and the
            // next line throws.
            mobMove = refInforms.getMobMove as MotionStatueFrivo;
            mobMove.funcPlayJumpAnim = PlayJumpAnim;
            mobMove.funcPlayTurnAnim = PlayTurnAnim;
            mobMove.funcCheckLoopTurnAnim = IsLoopingTurn;

            refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
            refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

            refInforms.funcsRunEnable += TransferFuncsForEnable;
            // Moves the dispatcher from 0 to 1, so this setup runs once and every later update
            // runs TransferFuncsForUpdate.
            curIndex++;
        }
    }
    void TransferFuncsForUpdate()
    {
        // Example: grounded with velocity.x of 2 gives index 1. At exactly ±0.5 while grounded, no
        // predicate holds, so animNumber keeps its previous value.
        StateVarianceDetector();
        mobAnimtr.SetInteger(PARAMETER_INTTYPE, animNumber);
    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    void TransferFuncsForEnable()
    {
        // Restores the controller cached at setup, which StopDeathAnim detaches when the death
        // clip ends.
        mobAnimtr.runtimeAnimatorController = runtimeAnimator;
    }
    bool isInAir()
    {
        return !refInforms.v_curStand;
    }
    bool IsKeeping()
    {
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.5f;
    }
    bool IsMoving()
    {
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.5f;
    }
    bool StateVarianceDetector()
    {
        for (int i = 0; i < funcsAnimState.Length; i++)
        {
            if (funcsAnimState[i]())
            {
                animNumber = i;
                return true;
            }
        }
        return false;
    }
    void PlayJumpAnim(bool _on)
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, _on);
    }
    void PlayAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void PlayTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_04, true);
    }
    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }
    void StopTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_04, false);
    }
    void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }
    /// <summary>
    /// Polled by the attack pattern. Returns true once the attack state on layer 0 passes 0.99
    /// normalized time, and clears readyForAttack in the same call.
    /// </summary>
    bool IsLoopingAttack()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopAttackAnim();
                return true;
            }
        }
        return false;
    }
    bool IsLoopingTurn()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopTurnAnim();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// When the clip ends, readyForDeath is cleared and the controller is detached until
    /// TransferFuncsForEnable reattaches it.
    /// </summary>
    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            {
                if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                {
                    StopDeathAnim();
                    return true;
                }

            }
        }
        return false;
    }
    void FuncEventTurnAnimEnd()
    {       
        // The negated direction is taken first because SetDirView receives the value from before
        // the flip. For example, dirView 1 calls SetDirView(1, parent) and then stores -1.
        var dirValue = -mobCtrlr.dirView;
        UnionFactorsEdit.SetDirView(mobCtrlr.dirView, transform.parent.gameObject);
        mobCtrlr.dirView = dirValue;
    }
    /// <summary>
    /// Only a yaw of exactly 180 degrees counts as facing +1; any other angle yields -1.
    /// </summary>
    float getCurViewDir => refInforms.getMobObject.transform.eulerAngles.y == 180f ? 1 : -1;
    void FuncEventJumping()
    {
        // The leap target sits 2.5 to 3 units ahead along the facing. For example, yaw 180 at (10,
        // 0) with a roll of 2.7 gives (12.7, 0). It is written before RunLeapInit runs and before
        // leapAble is raised.
        refInforms.p_vecTub = refInforms.getCurPosition + Vector2.right * Random.Range(2.5f, 3f) * Mathf.Sign(getCurViewDir);
        mobMove.RunLeapInit();
        mobMove.leapAble = true;
    }



}
