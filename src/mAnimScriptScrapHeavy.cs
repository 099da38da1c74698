/*
 * Drives the heavy scrap monster's Animator from the controller's shared update delegate. Awake
 * registers one dispatcher on refCollector.funcsRunUpdate. The first tick runs a one-time wiring
 * step. That step hands animation starters, clip-progress checks and effect-point getters to the
 * MotionsScrapHeavy movement and to the three heavy attack patterns, then moves curIndex on. Every
 * later tick only copies the movement's animation number into the Animator. The movement and
 * attack code poll the IsLoop checks, and most of those checks clear the bool that started their
 * clip once it passes its threshold.
 */
using UnityEngine;

public class mAnimScriptScrapHeavy : MonoBehaviour
{
    public MonsterController MobController;

    [SerializeField]
    private GameObject efcObAtckTp1;
    [SerializeField]
    private GameObject efcObAtckTp2;
    /// <summary>
    /// Walk-animation multiplier, handed to the movement through GetSpeedFigures and returned by
    /// speed when curAnimNumber is 1.
    /// </summary>
    public float speedAcceelerateForWalkAnim;

    /// <summary>
    /// Maps curAnimNumber to a rate: 0 gives 1, 1 gives speedAcceelerateForWalkAnim, and any other
    /// value falls back to 1.
    /// </summary>
    public float speed
    {
        get
        {
            switch (curAnimNumber)
            {
                case 0:
                    return 1;
                case 1:
                    return speedAcceelerateForWalkAnim;
            }
            return 1;
        }
    }
    private MobMoveCollect mobMove;
    
    private Animator mobAnimator;
    private MobAllRefObjectsCollect refInforms;
    private MobAttackCollect[] greatScrapAttacks;
    private RuntimeAnimatorController runtimeAnimator;

    #region Parameter Section
    /// <summary>
    /// Selects the case used by speed; nothing else in this class reads it.
    /// </summary>
    private int curAnimNumber;
    /// <summary>
    /// These strings must equal the parameter names in the Animator controller, or SetBool,
    /// SetInteger and SetTrigger change nothing.
    /// </summary>
    private const string PARAMETER_INTTYPE = "AnimNumber";
    private const string PARAMETER_TRIGGER = "LandTrigger";
    private const string PARAMETER_BOOLTYPE_01 = "AttackDefault";
    private const string PARAMETER_BOOLTYPE_02 = "AttackRoar";
    private const string PARAMETER_BOOLTYPE_03 = "ReadyForJump";
    private const string PARAMETER_BOOLTYPE_04 = "ReadyForTurn";
    private const string PARAMETER_BOOLTYPE_05 = "ReadyForDeath";
    
    #endregion
    #region AnimClip Section
    /// <summary>
    /// Compared with IsName on base layer 0, so each must match a state name in that layer.
    /// </summary>
    private const string CLIP_IDLE = "HeavyScrapsIdleAnim";
    private const string CLIP_TURN = "HeavyScrapsTurnAnim";
    private const string CLIP_DEATH = "HeavyScrapsDeathAnim";
    private const string CLIP_JUMP_START = "HeavyScrapsFlyStartAnim";
    private const string CLIP_JUMP_END = "HeavyScrapsFlyEndAnim";
    private const string CLIP_ROAR = "HeavyScrapsRoarAnim";
    private const string CLIP_ATTACK = "HeavyScrapsAttackAnim";
    #endregion

    /// <summary>
    /// Index into funcsTransferToCtrlr: 0 until initialization finishes, then 1. Nothing in this
    /// class lowers it, so initialization runs once.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Reads the movement's current animation number on every update tick. It is set only when the
    /// movement is a MotionsScrapHeavy.
    /// </summary>
    private UnionFactorRead.UnionDelegateInt connectedAnimNumber;
    /// <summary>
    /// Damage-box placers taken from the Tp1 and Tp2 attacks, later fired by animation events.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid funcPlaceDmgBoxAtckTp1;
    private UnionFactorRead.UnionDelegateVoid funcPlaceDmgBoxAtckTp2;

    /// <summary>
    /// Slot 0 holds the one-time initialization and slot 1 the per-tick update;
    /// TransferFuncsCombined picks between them by curIndex.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// Awake only fills the table and subscribes. MobController must already be assigned here,
    /// because its refCollector is read at once. Component lookups wait until the first update
    /// tick.
    /// </summary>
    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        MobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsCombined()
    {
        // The first call runs initialization, which raises curIndex, so each later call runs
        // TransferFuncsForUpdate.
        funcsTransferToCtrlr[curIndex]();
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator = transform.GetComponent<Animator>();
        runtimeAnimator = mobAnimator.runtimeAnimatorController;
        refInforms = MobController.refCollector;
        mobMove = MobController.refCollector.getMobMove;
        greatScrapAttacks = MobController.mobActions;
        // connect mob actions
        if(mobMove is MotionsScrapHeavy)
        {
            MotionsScrapHeavy tmpMove = mobMove as MotionsScrapHeavy;
            tmpMove.speedAccerlate = GetSpeedFigures;
            connectedAnimNumber = new UnionFactorRead.UnionDelegateInt(tmpMove.GetAnimNumber);
            tmpMove.funcJumpAnimTrigger = JumpStartAnimRun;
            tmpMove.funcLandAnimTrigger = LandStartAnimRun;
            tmpMove.funcIsLoopingFlyAnimClip = IsLoopOverFlyStartAnimClip;
            tmpMove.funcIsLoopEndTurnAnim = IsLoopingOverTurnClip;
            tmpMove.funcIsLoopingIdle = IsLoopingIdleClip;
        }
        // Matches each attack by its concrete type. If a type appears twice, the later entry's
        // placer overwrites the earlier one. If a type is absent, its placer stays null.
        for (int i = 0; i < greatScrapAttacks.Length; i++)
        {
            if (greatScrapAttacks[i] is HitPatternScrapHeavyTp3)
            {
                HitPatternScrapHeavyTp3 tmpAttack = greatScrapAttacks[i] as HitPatternScrapHeavyTp3;
                tmpAttack.isStartRoarAnim = IsLoopStartRoarAnimClip;
                tmpAttack.isEndRoarAnim = IsLoopOverRoarAnimClip;
            }
            else if (greatScrapAttacks[i] is HitPatternScrapHeavyTp1)
            {
                HitPatternScrapHeavyTp1 tmpAttack = greatScrapAttacks[i] as HitPatternScrapHeavyTp1;
                
                tmpAttack.StartAttackAnim = PlayDefaultAttackAnim;
                tmpAttack.isEndAttackAnim = IsLoopOverDefalutAttackAnimClip;
                tmpAttack.funcGetAtckPoint = GetPointAtckTp1;
                funcPlaceDmgBoxAtckTp1 = tmpAttack.PlaceDamageBox;
            }
            else if (greatScrapAttacks[i] is HitPatternScrapHeavyTp2)
            {
                HitPatternScrapHeavyTp2 tmpAttack = greatScrapAttacks[i] as HitPatternScrapHeavyTp2;

                tmpAttack.offerFuncIsOverAnim = IsLoopOverFlyEndAnimClip;
                // Tp2 treats the idle state as the sign that its start animation has been reached.
                tmpAttack.offerFuncIsStartAnim = IsLoopingIdleClip;
                tmpAttack.funcGetAtckPoint = GetPointAtckTp2;
                funcPlaceDmgBoxAtckTp2 = tmpAttack.PlaceDamageBox;
            }
        }
        // funcPlayTurnAnim and funcsIsLoopOverDeathClip are assigned with =, which replaces any
        // earlier handler. The enable and death-start delegates use +=, which adds to them.
        MobController.refCollector.funcPlayTurnAnim = PlayTurnAnim;
        MobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip = IsLoopOverDeathAnimClip;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // Placed last, so the switch to the update slot happens only after all wiring above has
        // run.
        curIndex++;
    }
    private void TransferFuncsForUpdate()
    {
        // Pushes the movement's chosen number into the integer parameter every tick, so Animator
        // transitions follow the movement state.
        mobAnimator.SetInteger(PARAMETER_INTTYPE, connectedAnimNumber());
    }
    private void TransferFuncsForEnable()
    {
        // Restores the controller cached at initialization, undoing the null set by
        // IsLoopOverDeathAnimClip when the monster is enabled again.
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    private void JumpStartAnimRun()
    {
        // ReadyForJump stays true until IsLoopOverFlyEndAnimClip clears it.
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }
    private void LandStartAnimRun()
    {
        // A trigger rather than a bool, so the Animator consumes it on the transition and it needs
        // no reset.
        mobAnimator.SetTrigger(PARAMETER_TRIGGER);
    }
    private void PlayDefaultAttackAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    
    private void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
    }
    private void PlayDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);
    }

    #region Anim Status Checks

    /// <summary>
    /// True whenever the base layer is in the idle state, with no check on time.
    /// </summary>
    private bool IsLoopingIdleClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_IDLE))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// normalizedTime counts passes through the clip, so 0.5 is halfway through the first pass.
    /// Above 0.99 the turn counts as finished, and ReadyForTurn is cleared so the turn is not
    /// entered again.
    /// </summary>
    private bool IsLoopingOverTurnClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True once the jump-start clip is past 80% of a pass. Unlike the other checks, it leaves
    /// ReadyForJump set.
    /// </summary>
    private bool IsLoopOverFlyStartAnimClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_JUMP_START))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Reports done as soon as the fly-end state is entered, with no time threshold. It clears
    /// ReadyForJump at that moment.
    /// </summary>
    private bool IsLoopOverFlyEndAnimClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_JUMP_END))
        {
            mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Past 90% of the death clip, it clears ReadyForDeath and removes the controller so the
    /// Animator stops driving the object. TransferFuncsForEnable puts the controller back.
    /// </summary>
    private bool IsLoopOverDeathAnimClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Each call sets AttackRoar, so polling this is what starts the roar. It returns true only
    /// once the Animator has actually entered the roar state, which may be some frames later.
    /// </summary>
    private bool IsLoopStartRoarAnimClip()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ROAR))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Past 90% of the roar, it clears AttackRoar so the roar state is not entered again.
    /// </summary>
    private bool IsLoopOverRoarAnimClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ROAR))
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
    /// Same start-and-poll pattern as the roar check, applied to the default attack.
    /// </summary>
    private bool IsLoopStartDefalutAttackAnimClip()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);

        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Past 90% of the attack clip, it clears AttackDefault and reports the attack as finished.
    /// </summary>
    private bool IsLoopOverDefalutAttackAnimClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK))
        {
            if(mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
                return true;
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Handed to the movement as speedAccerlate, so the movement reads the inspector multiplier
    /// directly.
    /// </summary>
    private float GetSpeedFigures()
    {
        return speedAcceelerateForWalkAnim;
    }

    private Vector2 GetPointAtckTp1()
    {
        // The implicit Vector3-to-Vector2 conversion drops z, leaving the effect object's world x
        // and y.
        return efcObAtckTp1.transform.position;
    }
    private Vector2 GetPointAtckTp2()
    {
        return efcObAtckTp2.transform.position;
    }

    #region Call Back Functions from AnimClip
    /// <summary>
    /// Animation event at the end of the turn clip. With dirView 1, _curDir becomes -1, and
    /// SetDirView receives the pre-flip value 1 for the parent object. dirView is then set to -1
    /// and v_tokenTurn is raised on the collector.
    /// </summary>
    private void FuncEventTurnAnimOver()
    {
        int _curDir = - MobController.dirView;
        UnionFactorsEdit.SetDirView(MobController.dirView, gameObject.transform.parent.gameObject);
        MobController.dirView = _curDir;
        refInforms.v_tokenTurn = true;
    }

    private void FuncEventPlaceDamageBox()
    {
        // Animation event that forwards to the Tp1 attack's PlaceDamageBox captured during
        // initialization.
        funcPlaceDmgBoxAtckTp1();
    }

    private void FuncEventPlaceLandDmgBox()
    {
        // Animation event for the landing hit, forwarded to the Tp2 attack's PlaceDamageBox.
        funcPlaceDmgBoxAtckTp2();
    }
    #endregion
}
