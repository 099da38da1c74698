/*
 * Animates a security-robot monster by choosing a movement state on each update and by lending
 * shot, turn, idle and muzzle callbacks to its HitPatternRobotGeneral patterns and
 * MotionsRobotGeneral mover. Death-clip completion is reported to the controller's shared
 * collector. Awake subscribes a two-slot dispatcher to the collector's update list: its first call
 * wires everything and caches the animator controller, and each later call runs the state update.
 * When the death clip ends on ground, the object goes to MonsterStiffManager and the animator
 * controller is removed until the enable hook restores it. Animation events fire projectiles and
 * flip facing.
 */
using UnityEngine;
using System;

public class mAnimScriptRobotGeneral : MonoBehaviour
{
    public MonsterController mobController;

    // Connection to another refcls
    private Animator mobAnimator;
    /// <summary>
    /// Separate array holding the same elements as mobActions, filled during initialization.
    /// </summary>
    private MobAttackCollect[] RobotAttack;
    private MobMoveCollect mobMove;
    /// <summary>
    /// Cached before any death can null the animator's controller, so TransferFuncsForEnable has
    /// something to put back.
    /// </summary>
    private RuntimeAnimatorController runtimeAnimator;
    private MobAllRefObjectsCollect refinforms;
    [SerializeField]    // muzzleObject
    private GameObject muzzleObject;

    UnionFactorRead.UnionDelegateBool[] AnimStates = new UnionFactorRead.UnionDelegateBool[3];
    
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    private int curIndex = 0;


    // Data
    private int AnimNumber;
    /// <summary>
    /// Read from the attack pattern during initialization and invoked by FuncEventShotProjectiles.
    /// It is null until a matching pattern is found.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid connectedProjectilesFunc;

        #region Animation-var

        // Animation var 
        const string PARAMETER_INTTYPE = "AnimNumber";

        const string PARAMETER_TRIGGERTYPE = "JumpTrigger";

        const string PARAMETER_BOOLTYPE_01 = "curHitted";
        const string PARAMETER_BOOLTYPE_02 = "curGround";
        const string PARAMETER_BOOLTYPE_04 = "curAttackable";
        const string PARAMETER_BOOLTYPE_05 = "readyDefalutAttack";
        const string PARAMETER_BOOLTYPE_06 = "readyCrossAttack";
        const string PARAMETER_BOOLTYPE_07 = "readyForTurn";
        const string PARAMETER_BOOLTYPE_08 = "readyDeath";

        // Anim-Clip
        const string Clip_Turn = "SecurityRobotTurn";
        const string Clip_Idle = "SecurityRobotIdle";
        const string Clip_Death = "SecurityRobotDeath";
        const string Clip_Attack = "SecurityRobotAttack";
        const string Clip_AngleAttack = "SecurityRobotAngleAttack";
    #endregion
    #region Custom-Function  
    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex].Invoke(); }

    private void TransferFuncsForInitialzation()
    {
        // Reference
        this.mobAnimator = this.transform.GetComponent<Animator>();
        this.runtimeAnimator = this.mobAnimator.runtimeAnimatorController;

        // Sized from mobActions, so each index lines up with the same entry there.
        this.RobotAttack = new MobAttackCollect[this.mobController.mobActions.Length];
        this.refinforms = this.mobController.refCollector;
        this.mobMove = mobController.mobMove;

        // Ref -> MobActionPattern -> This
        for (int i = 0; i < this.mobController.mobActions.Length; i++)
        {
            this.RobotAttack[i] = mobController.mobActions[i];

            // Default-Projectile Control
            if (this.RobotAttack[i] is HitPatternRobotGeneral)
            {
                HitPatternRobotGeneral tempGeneral = this.RobotAttack[i] as HitPatternRobotGeneral;

                // Every matching pattern receives the callbacks below, but only the last match's
                // delegate is kept here.
                this.connectedProjectilesFunc = tempGeneral.damageBoxAvailableFunc;

                tempGeneral.funcIsAttackAnimOver = IsLoopOverAttackAnim;
                tempGeneral.funcIsIdleAnimLooping = IsLoopStartIdleAnim;
                tempGeneral.funcPlayShotClip = PlayAttackClip;
                tempGeneral.funcStopShotClip = StopAtckClip;
                tempGeneral.funcGetMuzzlePoint = GetMuzzlePoint;
            }
        }

        this.mobMove.jumpAnimRunFunc = RunJumpAnim;

        // Ref -> Move -> this
        var tempMover = this.mobMove as MotionsRobotGeneral;

        tempMover.isLoopStartInitialAnim = IsLoopStartIdleAnim;
        tempMover.offTurnAnim = IsLoopEndTurnClip;

        // Extra Task or noneTransferd-chain
        for (int i = 0; i < this.AnimStates.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // Slot order sets priority for StateVarianceDetector: in air beats moving, and
                    // moving beats the always-true keeping.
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

        // Reference -> tools -> This
        this.refinforms.funcPlayTurnAnim = delegate () { PlayTurnAnim(); };
        this.refinforms.funcPlayHurtAnim = SettingParameterForKnockBack;

        this.mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;

        // Starts the death clip; IsLoopOverDeathAnim clears the same bool once the clip has
        // finished on ground.
        this.refinforms.funcsRunWhenDeathStart += delegate () { this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, true); };
       
        this.refinforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        // Reuses the idle check, so the knockback hook reports whether the idle clip is the
        // current state.
        this.refinforms.funcRunAfterKnockBack += this.IsLoopStartIdleAnim;

        // index+
        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        StateVarianceDetector();

        // The detector above always sets AnimNumber because IsKeeping is true: 0 in air, 1 moving,
        // 2 otherwise.
        this.mobAnimator.SetInteger(PARAMETER_INTTYPE, this.AnimNumber);                      
    }
    private void TransferFuncsForEnable()
    {
        this.mobAnimator.runtimeAnimatorController = this.runtimeAnimator;
    }

    private bool isInAir()
    {
        // curGround is refreshed on every update, because this is the first check in the detector
        // loop.
        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, mobController.refCollector.v_curStand);

        return !(this.mobController.refCollector.v_curStand);
    }

    private bool IsKeeping() { return true; }

    /// <summary>
    /// The threshold is 0.5, higher than the assault robot's 0.1, so a horizontal speed of 0.3
    /// counts as keeping here.
    /// </summary>
    private bool IsMoving() { return (Mathf.Abs(this.refinforms.getVelocityX) > 0.5f) ? true : false; }

    private bool StateVarianceDetector()
    {
        for (int i = 0; i < this.AnimStates.Length; i++)
        {
            if (this.AnimStates[i].Invoke())
            {
                this.AnimNumber = i;
                return true;
            }
        }
        return false;
    }
    private void RunJumpAnim()
    {
        this.mobAnimator.SetTrigger(PARAMETER_TRIGGERTYPE);
    }

    private void PlayAttackClip(int type)
    {
        // Type 0 sets readyDefalutAttack, and any other value, for example 1 or -1, sets
        // readyCrossAttack. Both branches set curAttackable.
        if(type == 0)
        {
            this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
            this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);
        }
        else
        {
            this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, true);
            this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        }
    }

    private void PlayTurnAnim() { this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, true); }

    /// <summary>
    /// Clears all three attack bools, whichever attack type was started.
    /// </summary>
    private void StopAtckClip()
    {
        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, false);
    }

    private bool IsLoopEndTurnClip()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
        {
            // Above 0.92 of normalized time the turn is treated as done, and readyForTurn is
            // cleared.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f)
            {
                this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, false);
                return true;
            }
        }
        return false;
    }

    private bool IsLoopStartIdleAnim()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {

            return true;
        }
        return false;
    }

    private bool IsLoopOverDeathAnim()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // Needs most of the clip played and ground under the collider, so a robot dying in the
            // air keeps returning false.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f && IsAvailableStiff())
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, false);

                // SettingStiff runs before the controller is removed. After that no state plays
                // until the enable hook restores the cached controller.
                SettingStiff();

                this.mobAnimator.runtimeAnimatorController = null;
     
                return true;
            }
        }
        return false;
    }

    private bool IsLoopOverAttackAnim()
    {
        // Unlike the turn and death checks, this clears no bool; StopAtckClip, handed out as
        // funcStopShotClip, does that.
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Attack) ||
            this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AngleAttack))
        {
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {

                return true;
            }
        }
        return false;
    }

    private bool IsAvailableStiff()
    {
        // Casts 0.1 upward from getColliderHeight + 0.05 below position plus collider offset, so
        // the ray covers a band from 0.05 below to 0.05 above that height. For a height of 0.5 it
        // spans 0.55 to 0.45 below. Because << binds tighter than |, each of the two layer numbers
        // sets one bit of the mask.
        if (Physics2D.Raycast(this.refinforms.getCurPosition + this.refinforms.getMonsterCollider.offset +
            Vector2.down * (this.refinforms.getColliderHeight+0.05f), Vector2.up, 0.1f, 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.flatform))
        {
            return true;
        }
        return false;
    }
    private Vector2 GetMuzzlePoint() { return this.muzzleObject.transform.position; }

    // functools for Anim-Event in Clip --START

    // Event in Anim-Clip("SecurityRobotAttack"),transfer Func
    private void FuncEventShotProjectiles()
    {
        this.connectedProjectilesFunc();
    }
    // Event in Anim-Clip("SecurityRobotTurn"), transfer Func
    private void FuncEventTurnAnimEnd()
    {
        // Same order as the assault robot: SetDirView receives the pre-flip direction, for example
        // 1, and then dirView becomes -1 and v_tokenTurn is raised.
        int temp = -this.mobController.dirView;

        UnionFactorsEdit.SetDirView(this.mobController.dirView, this.gameObject.transform.parent.gameObject);

        this.mobController.dirView = temp;

        this.refinforms.v_tokenTurn = true;
    }
    // functools for Anim-Event in Clip --END
    private void SettingParameterForKnockBack(bool _permit) { this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, _permit); }

    private void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(this.gameObject, this.GetComponent<SpriteRenderer>());
    }
    #endregion
}
