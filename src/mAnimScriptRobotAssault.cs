/*
 * Animates an assault robot monster by choosing a movement state on each update and by lending
 * animation callbacks to its attack pattern, its MotionsRobotAssault mover and the controller's
 * shared collector. Awake subscribes a two-slot dispatcher to the collector's update list: the
 * first call wires every delegate, and each later call runs TransferFuncsForUpdate. That step
 * picks the first true entry of AnimStates (in air, moving, otherwise keeping) and writes its
 * index and a fall flag to the animator. Animation events in the turn and shot clips call back in
 * to flip facing and to fire bullets.
 */
using UnityEngine;
using System;

public class mAnimScriptRobotAssault : MonoBehaviour
{
    public MonsterController mobController;

    // Connection to another refcls
    private Animator mobAnimator;
    private MobMoveCollect mobMove;
    private MobAllRefObjectsCollect refinforms;
    [SerializeField]
    private GameObject muzzleObject;

    /// <summary>
    /// StateVarianceDetector checks these in index order, so the index is both the priority and the
    /// AnimNumber value: 0 in air, 1 moving, 2 keeping.
    /// </summary>
    UnionFactorRead.UnionDelegateBool[] AnimStates = new UnionFactorRead.UnionDelegateBool[3];

    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    private int curIndex = 0;

    // Data
    private int AnimNumber;
    /// <summary>
    /// Holds FireBullet of the last HitPatternRobotAssault found in mobActions and stays null if
    /// none is found; both shot-clip events invoke it.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid connectedFireDefaultFunc;
        
        #region Animation-Parameters

        // Animation var
        const string PARAMETER_INTTYPE_01 = "AnimNumber";
        const string PARAMETER_INTTYPE_02 = "QuarterNumber";

        const string PARAMETER_TRIGGERTYPE = "JumpTrigger";
    
        const string PARAMETER_BOOLTYPE_02 = "checkStand";
        const string PARAMETER_BOOLTYPE_03 = "checkFall";
        const string PARAMETER_BOOLTYPE_04 = "checkAttack";
        const string PARAMETER_BOOLTYPE_05 = "readyForTurn";
        const string PARAMETER_BOOLTYPE_06 = "readyDeath";

        // Anim-Clip
        const string Clip_Turn = "ClipAssaultRobotTurn";
        const string Clip_Idle = "ClipAssaultRobotIdle";
        const string Clip_Death = "ClipAssaultRobotDeath";
        const string Clip_Land = "ClipAssaultRobotLand";
        const string Clip_Attack = "ClipAssaultRobotShot";
        const string Clip_AngleAttack = "ClipAssaultRobotShotAngle";
    #endregion
    #region Pecular-Inform
    // Getter part
        private bool isFalling
        {
            get
            {
                // True when vertical velocity is zero or negative. For example, y = 0 while
                // standing yields true, and only upward velocity yields false.
                if (this.refinforms.getMobRigid.velocity.y < 0 ||
                    this.refinforms.getMobRigid.velocity.y == 0)
                {
                    return true;
                }
                return false;
            }
        }
    #endregion
    #region Custom-Function

    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex].Invoke(); }

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        this.mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsForInitialzation()
    {
        // Reference
        this.mobAnimator = this.transform.GetComponent<Animator>();
        this.refinforms = this.mobController.refCollector;

        this.mobMove = this.mobController.mobMove;

        // Ref -> MobActionPattern -> This
        for (int i = 0; i < this.mobController.mobActions.Length; i++)
        {
            if (this.mobController.mobActions[i] is HitPatternRobotAssault)
            {
                HitPatternRobotAssault temp = this.mobController.mobActions[i] as HitPatternRobotAssault;

                temp.playAttackAnim = PlayDefaultAttackAnim;
                temp.IsAttackAnimOver = IsLoopOverDefalutAttack;
                temp.funcGetMuuzlePoint = GetMuzzlePoint;

                // Each matching action overwrites this, so when several match, the last one's
                // FireBullet is kept.
                this.connectedFireDefaultFunc = temp.FireBullet;
            }
             
        }
        // Ref -> Move -> this
        var tempMover = this.mobMove as MotionsRobotAssault;

        this.mobMove.jumpAnimRunFunc = playJumpAnim;
        tempMover.isLoopingInitialAnim = IsLoopingIdleAnim;
        tempMover.offTurnAnim = IsLoopEndTurnClip;
        tempMover.isLoopingLandAnim = IsLoopingLandAnim;

        // Extra Task or noneTransferd-chain
        for(int i=0; i<this.AnimStates.Length; i++)
        {
            // The switch gives each slot its check; the array length of 3 must match the three
            // cases.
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

        // Reference -> tools -> this
        this.refinforms.funcPlayTurnAnim = delegate () { PlayTurnAnim(); };
        this.refinforms.funcsRunWhenDeathStart += playDeathAnim;
        this.refinforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        // Here SettingStiff runs through funcsRunAfterDeath, while the general robot calls it from
        // inside its own death check.
        this.refinforms.funcsRunAfterDeath += SettingStiff;

        // index+
        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        // Runs first so that the AnimNumber written below belongs to this update. Through isInAir
        // it also refreshes checkStand.
        StateVarianceDetector();

        mobAnimator.SetInteger(PARAMETER_INTTYPE_01, this.AnimNumber);

        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, this.isFalling);
    }

    private bool StateVarianceDetector()
    {
        for (int i = 0; i < AnimStates.Length; i++)
        {
            // IsKeeping always returns true, so once the array is filled the loop always ends with
            // AnimNumber set to 0, 1 or 2.
            if (AnimStates[i].Invoke())
            {
                AnimNumber = i;
                return true;
            }
        }
        return false;
    }

    private bool isInAir()
    {
        // checkStand is written even when another state is chosen, because isInAir is the first
        // check and is evaluated on every pass.
        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, mobController.refCollector.v_curStand);

        return !(mobController.refCollector.v_curStand);
    }

    private bool IsKeeping() { return true; }

    /// <summary>
    /// The threshold is 0.1. A horizontal velocity of -0.3 gives 0.3, which counts as moving unless
    /// the mob is in the air.
    /// </summary>
    private bool IsMoving() { return (Mathf.Abs(this.refinforms.getVelocityX) > 0.1f) ? true : false; }

    private void playDeathAnim() { mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, true); }
    
    private void PlayTurnAnim() { mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true); }

    private void playJumpAnim()
    {
        mobAnimator.SetTrigger(PARAMETER_TRIGGERTYPE);
    }

    private void PlayDefaultAttackAnim(int _value)
    {
        this.mobAnimator.SetInteger(PARAMETER_INTTYPE_02, _value);

        this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
    }

    private bool IsLoopEndTurnClip()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
        {
            // Above 0.99 of normalized time the turn is treated as done, and readyForTurn is
            // cleared so the animator can leave the turn state.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
                return true;
            }
        }
        return false;
    }

    private bool IsLoopingIdleAnim()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }
        return false;
    }

    private bool IsLoopingLandAnim()
    {
        if(this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Land))
        {
            return true;
        }
        return false;
    }

    private bool IsLoopOverDeathAnim()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // Needs most of the clip played (above 0.92) and the mob standing, so a mob that dies
            // in mid-air keeps returning false until it lands.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f &&
                this.refinforms.v_curStand)
            {
                this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, false);
                return true;
            }
        }
        return false;
    }

    private bool IsLoopOverDefalutAttack()
    {
        if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Attack) || 
            this.mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AngleAttack))
        {
            // Either shot clip counts. Clearing checkAttack here lets the animator leave the shot
            // state once the pattern polling IsAttackAnimOver sees true.
            if (this.mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                this.mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                return true;
            }
        }
        return false;
    }
    private Vector2 GetMuzzlePoint() { return this.muzzleObject.transform.position; }

    // functools for Anim-Event in Clip --START 

    private void FuncEventTurnAnimEnd() // Event in Anim-Clip("ClipAssaultRobotTurn"),transfer Func
    {
        // The flipped value is taken before the call, so SetDirView receives the old direction.
        // For dirView 1, SetDirView gets 1 and dirView then becomes -1; v_tokenTurn is raised
        // afterwards.
        int temp = -this.mobController.dirView;

        UnionFactorsEdit.SetDirView(this.mobController.dirView, transform.parent.gameObject);

        this.mobController.dirView = temp;

        this.refinforms.v_tokenTurn = true;
    }

    private void FuncEventDefaultAttackAnim() // Var Default Attack --Event in Anim-Clip("ClipAssaultRobotShot")-- 
    {
        connectedFireDefaultFunc(); // FireBullet() in "HitPatternRobotAssault"
    }

    private void FuncEventAngleAttackAnim()   // Var Angle Attack --Event in Anim-Clip("ClipAssaultRobotShotAngle")-- 
    {
        connectedFireDefaultFunc(); // FireBullet() in "HitPatternRobotAssault"
    }
    private void SettingStiff()
    {
        // Looks up this object's SpriteRenderer on each call and passes it, together with the
        // object, to MonsterStiffManager.
        MonsterStiffManager.AssignMobStiff(this.gameObject, this.GetComponent<SpriteRenderer>());
    }
    #endregion
}
