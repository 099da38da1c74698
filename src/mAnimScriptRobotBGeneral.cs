/*
 * Connects the general robot's Animator to the parent MonsterController, covering jump, fall,
 * turn, two attack variants, knockback recovery and death. Setup runs once through the update
 * dispatcher. It hands jump, idle and turn-end callbacks to the movement object, and attack start,
 * an attack-over check, the muzzle point and the projectile function to each
 * HitPatternRobotBGeneral. It also hands turn, death and knockback hooks to the reference
 * collector. After setup, each update picks an animation number from a prioritised list of state
 * checks and sends it, with the falling flag, to the Animator.
 */
using UnityEngine;

public class mAnimScriptRobotBGeneral : MonoBehaviour
{
    public MonsterController mobController;

    [SerializeField] private GameObject muzzleObj;
    //Main Obj
    private Animator mobAnimator;
    private MobMoveCollect mobMove;
    private MobAllRefObjectsCollect refinforms;

    private UnionFactorRead.UnionDelegateVoid connectedProjectilesFunc;//Attack을 Trigger 하기위한 매개자 함수
    /// <summary>
    /// Checks in priority order; the index of the first one that returns true becomes animNumber.
    /// </summary>
    private UnionFactorRead.UnionDelegateBool[] AnimStates = new UnionFactorRead.UnionDelegateBool[3];
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    //Parameter Name
    private const string PARAMETER_INTTYPE = "AnimNumber";
    private const string PARAMETER_TRIGGERTYPE = "JumpTrigger";
    private const string PARAMETER_BOOLTYPE_01 = "curHitted";
    private const string PARAMETER_BOOLTYPE_02 = "curGround";
    private const string PARAMETER_BOOLTYPE_03 = "curFalling";
    private const string PARAMETER_BOOLTYPE_04 = "readyForAttack";
    private const string PARAMETER_BOOLTYPE_05 = "readyDefaultAttack";
    private const string PARAMETER_BOOLTYPE_06 = "readyAngleAttack";
    private const string PARAMETER_BOOLTYPE_07 = "readyForTurn";
    private const string PARAMETER_BOOLTYPE_08 = "readyDeath";

    //Clip Name
    private const string Clip_Turn = "ClipBGeneralRobotTurn";
    private const string Clip_Idle = "ClipBGeneralRobotIdle";
    private const string Clip_Death = "ClipBGeneralRobotDeath";
    private const string Clip_Attack = "ClipBGeneralRobotShot";
    private const string Clip_AngleAttack = "ClipBGeneralRobotShotAngle";
    
    //Local Var
    private int animNumber;
    private int curIndex;
    
    // Property
    private bool isFalling
    {
        get
        {
            // Zero vertical velocity counts as falling too, so a robot at rest reports true.
            if (refinforms.getMobRigid.velocity.y < 0 || refinforms.getMobRigid.velocity.y == 0)
            {
                return true;
            }
            return false;
        }
    }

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
        //Base Comp Initialzation    
        mobAnimator = transform.GetComponent<Animator>();
        refinforms = mobController.refCollector;

        //Event Function 
        mobMove = mobController.mobMove;
        // The movement object must be a MotionsRobotGeneral for the two cast assignments below; an
        // as-cast of another type yields null and throws on assignment.
        mobMove.jumpAnimRunFunc = RunJumpAnim;
        (mobMove as MotionsRobotGeneral).isLoopStartInitialAnim = IsLoopStartIdleAnim;
        (mobMove as MotionsRobotGeneral).offTurnAnim = IsLoopEndTurnClip;

        // The switch fills each slot by index, so the array order is the priority order
        // StateVarianceDetector uses.
        for (int i = 0; i < AnimStates.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // isInAir also writes curGround, and since it is checked first, this happens
                    // on every update.
                    AnimStates[i] = isInAir;
                    break;
                case 1:
                    AnimStates[i] = IsMoving;
                    break;
                case 2:
                    // IsKeeping always returns true, so a state is always found; e.g. grounded
                    // with velocity x 0.3 gives 2, and with -0.8 gives 1.
                    AnimStates[i] = IsKeeping;
                    break;
            }
        }// animNumber = 0(Inair) , 1(Moving), 2(Keep)

        for(int i = 0; i < mobController.mobActions.Length; i++)
        {
            if(mobController.mobActions[i] is HitPatternRobotBGeneral)
            {
                HitPatternRobotBGeneral temp = mobController.mobActions[i] as HitPatternRobotBGeneral;
                temp.playAttackAnim = PlayAttackAnim;
                temp.IsAttackAnimOver = IsLoopOverDefalutAttackAnim;
                temp.funcGetMuzzlePoint = GetPointForMuzzle;
                // If several patterns match, the last one's FireBullet is kept; if none match,
                // connectedProjectilesFunc stays null.
                connectedProjectilesFunc = temp.FireBullet; 
            }
        }

        refinforms.funcPlayTurnAnim = PlayTurnAnim;
        refinforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refinforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        // Unlike in the death-clip check of the other robot scripts, stiff assignment here hangs
        // on the after-death hook, and the Animator controller is not cleared.
        refinforms.funcsRunAfterDeath += SettingStiff;
        // The idle-clip check doubles as the knockback-recovery test.
        refinforms.funcRunAfterKnockBack += IsLoopStartIdleAnim;
        curIndex++;
        return;
    }

    private void TransferFuncsForUpdate()
    {
        // The boolean result is ignored; only the animNumber side effect is used.
        StateVarianceDetector();

        mobAnimator.SetInteger(PARAMETER_INTTYPE, animNumber);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, isFalling);
    }
    
    private bool isInAir()
    {   
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, mobController.refCollector.v_curStand);
        return !mobController.refCollector.v_curStand;
    }

    private bool IsKeeping()
    {
        return true;
    }

    private bool IsMoving()
    {
        // Horizontal speed must exceed 0.5 in either direction; exactly 0.5 counts as not moving.
        return Mathf.Abs(refinforms.getVelocityX) > 0.5f;
    }

    private bool StateVarianceDetector()
    {
        for(int i = 0; i < AnimStates.Length; i++) 
        {
            if(AnimStates[i]())
            {
                animNumber = i;
                return true;
            }
        }
        return false;
    }

    private void RunJumpAnim()
    {
        mobAnimator.SetTrigger(PARAMETER_TRIGGERTYPE);
    }

    private void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, true);
    }

    private void PlayDeathAnim()
    {  
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, true); 
    }

    private void PlayAttackAnim(int _number)
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, true);
        // 0 selects the default shot; any other value, e.g. 1 or -1, selects the angled shot.
        if(_number == 0)
        {
            mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, true);
        }
        else
        {
            mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, true);
        }
    }

    private Vector2 GetPointForMuzzle()
    {
        return muzzleObj.transform.position;
    }

    private bool IsLoopEndTurnClip()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Turn))
        {   
            // Above 0.92, e.g. 0.93, the turn counts as over and readyForTurn is cleared.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_07, false);
                return true;
            }
        }
        return false;
    }

    //General Clips Check
    private bool IsLoopStartIdleAnim()
    {
        if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
        {
            return true;
        }
        return false;
    }

    private bool IsLoopOverDeathAnim()
    {
        if(mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // Death also waits for the robot to be standing, so a death that starts in the air
            // stays pending until it lands.
            if(mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f && refinforms.v_curStand)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_08, false);
                return true;
            }
        }
        return false;
    }

    private bool IsLoopOverDefalutAttackAnim()
    {
        // Either attack state qualifies; all three attack bools are cleared together, whichever
        // variant was played.
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Attack) || mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AngleAttack))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.92f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_04, false);
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_06, false);
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_05, false);
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Not called within this class; it forwards to the FireBullet captured during setup.
    /// </summary>
    private void FuncEventProjectilescreation()
    {
        connectedProjectilesFunc();
    }
    private void FuncEventTurnAnimEnd()
    {
        // The old direction is passed to SetDirView and the negation stored afterwards, e.g. -1 is
        // passed, then dirView becomes 1.
        int temp = -mobController.dirView;
        UnionFactorsEdit.SetDirView(mobController.dirView, gameObject.transform.parent.gameObject);
        mobController.dirView = temp;

        // Sets the collector's turn token once the flip is done.
        refinforms.v_tokenTurn = true;
    }

    private void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }
}
