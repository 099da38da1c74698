/*
 * Drives the plain scrap monster's Animator with the staged scheme used by the other scrap
 * scripts. On the first update tick it wires the attack start and end check into the first
 * HitPatternScrapPlain. It adds turn and idle checks to the MotionsScrapPlain movement's delegates
 * and registers death and turn hooks on refCollector. After that, each tick picks one of three
 * states (idle, moving, airborne), with airborne winning, and writes it to the AnimNumber
 * parameter. An animation event flips the facing at the end of the turn clip.
 */
using UnityEngine;

public class mAnimScriptScrapPlain : MonoBehaviour
{
    public MonsterController mobController;
    /// <summary>
    /// Temporary holder during the search. After the loop it holds the matched attack, or the last
    /// entry if none matched.
    /// </summary>
    private MobAttackCollect MobAttackCollector;
    #region Delegate Section

    private delegate bool AnimStateFunc();
    /// <summary>
    /// Slot 0 is initialization and slot 1 the per-tick update, chosen by curIndex.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    #endregion

    private Animator mobAnimator;
    /// <summary>
    /// Slot 0 is idle, 1 is moving and 2 is airborne. The index is the animation number written to
    /// the Animator.
    /// </summary>
    private AnimStateFunc[] AnimStates = new AnimStateFunc[3];
    private int curIndex;

    private int animNumber;

    private MobAllRefObjectsCollect refInforms;

    #region Parameter Section
    private const string PARAMETER_INTTYPE = "AnimNumber";
    private const string PARAMETER_BOOLTYPE_01 = "curAttackable";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_03 = "readyForTurn";
    #endregion

    #region AnimClip Section
    private const string CLIP_ATTACK = "PlainScrapsAttackClip";
    private const string CLIP_DEATH = "PlainScrapsDeathClip";
    private const string CLIP_TURN = "PlainScrapsTurnClip";
    private const string CLIP_IDLE = "PlainScrapsIdleClip";
    #endregion
    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();

        // Overwrites the inspector reference with the parent's MonsterController, so this object
        // needs a parent that has one. Awake subscribed on the inspector-assigned controller,
        // before this reassignment.
        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = transform.parent.GetComponent<MonsterController>().refCollector;

        // Stops at the first HitPatternScrapPlain, so any later plain attacks get no animation
        // hooks.
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            MobAttackCollector = mobController.mobActions[i];
            if (MobAttackCollector is HitPatternScrapPlain)
            {
                MobAttackCollector.animFunc = PlayAttackAnim;
                (MobAttackCollector as HitPatternScrapPlain).isAttackAnimOver = IsAttackAnimOver;
                break;
            }
        }

        for (int i = 0; i < AnimStates.Length; i++)
        {
            switch (i)
            {
                case 0:
                    AnimStates[i] = IsKeeping; break;
                case 1:
                    AnimStates[i] = IsMoving; break;
                case 2:
                    AnimStates[i] = isInAir; break;
            }
        }

        // The as-cast yields null if mobMove is not a MotionsScrapPlain, so the following lines
        // require that movement type.
        MotionsScrapPlain tmpscrapmove = mobController.mobMove as MotionsScrapPlain;
        // Delegate.Combine appends to whatever the delegate already holds. When a bool multicast
        // delegate is invoked, the caller receives the last handler's result.
        tmpscrapmove.funcIsLoopOverTurn = (UnionFactorRead.UnionDelegateBool)System.Delegate.Combine(tmpscrapmove.funcIsLoopOverTurn,
            new UnionFactorRead.UnionDelegateBool(IsTurnAnimOver));
        tmpscrapmove.funcIsLoopingIdle = (UnionFactorRead.UnionDelegateBool)System.Delegate.Combine(tmpscrapmove.funcIsLoopingIdle,
            new UnionFactorRead.UnionDelegateBool(IsLoopingIdle));

        refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
        // Uses +=, so PlayTurnAnim is added after any turn handler that is already present.
        refInforms.funcPlayTurnAnim += PlayTurnAnim;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        // Because the idle and moving checks are opposites, a state is always found and animNumber
        // is refreshed every tick.
        StateVarianceDetector();
        mobAnimator.SetInteger(PARAMETER_INTTYPE, animNumber);
    }

    private bool isInAir()
    {
        // v_curStand false is taken to mean airborne.
        return !refInforms.v_curStand;
    }

    private bool IsKeeping()
    {
        // A 0.5 dead zone on horizontal speed: x = 0.3 reads as idle, and x = -0.7 reads as moving
        // because the absolute value is used.
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.5f;
    }
    private bool IsMoving()
    {
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) >= 0.5f;
    }
    private bool StateVarianceDetector()
    {
        // Scans from the highest index down, so airborne takes priority. Falling with x = 3 gives
        // 2, not 1.
        for(int i = AnimStates.Length - 1; i > - 1; i--)
        {
            if (AnimStates[i]())
            {
                animNumber = i;
                return true;
            }
        }

        return false;
    }

    private void PlayAttackAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    private void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }
    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    /// <summary>
    /// Past 80% of the attack clip, it clears curAttackable and reports the attack as finished.
    /// </summary>
    private bool IsAttackAnimOver()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Past 90% of the death clip, it clears readyForDeath. It leaves the controller in place.
    /// </summary>
    private bool IsDeathAnimOver()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Past 99% of the turn clip, it clears readyForTurn so the turn is not entered again.
    /// </summary>
    private bool IsTurnAnimOver()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
                return true;
            }
        }
        return false;
    }
    private bool IsLoopingIdle()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_IDLE))
        {
            return true;
        }
        return false;
    }

    #region Call Back Functions from AnimClip
    /// <summary>
    /// Animation event at the end of the turn. With dirView -1, SetDirView receives -1 for the
    /// parent object, and dirView then becomes 1.
    /// </summary>
    private void FuncEventTurnAnimOver()
    {
        int _curDir = -mobController.dirView;
        UnionFactorsEdit.SetDirView(mobController.dirView, gameObject.transform.parent.gameObject);
        mobController.dirView = _curDir;
    }

    private void FuncEventPlaceDamageBox()
    {
    }
    #endregion
}
