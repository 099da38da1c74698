/*
 * Connects the arson robot's Animator to the parent MonsterController. The movement object gets
 * the speed value, turn stop, a turn-over check and an animation-number setter. The reference
 * collector gets turn start and the death hooks, and each HitPatternRobotArson gets attack start
 * and stop, clip-name checks and the muzzle point. The dispatcher runs setup once and then, each
 * update, pushes the stored animation number into the Animator's integer parameter. When the death
 * clip ends, the stiff is assigned and the Animator's controller cleared; enable restores it.
 */
using UnityEngine;

public class mAnimScriptRobotArson : MonoBehaviour
{
    public MonsterController mobController;
    public float speedFigure;

    [SerializeField] private GameObject muzzleObj;
    [SerializeField] private AudioSourceController scriptForShotEfcSound;

    private Animator mobAnimator;
    private int AnimNumber;
    private int curIndex;
    private MobAllRefObjectsCollect refInforms;
    private RuntimeAnimatorController runtimeAnimator;
   
    //Parameter Name
    private const string PARAMETER_INTTYPE = "AnimNumber";
    private const string PARAMETER_BOOLTYPE_01 = "readyForTurn";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_03 = "readyForAtck";

    //Clip Name
    public const string CLIP_DEATH = "ClipArsonRobotDeath";
    public const string CLIP_TURN = "ClipArsonRobotTurn";
    public const string CLIP_IDLE = "ClipArsonRobotIdle";
    public const string CLIP_ATCK= "ClipArsonRobotAtckLoop";


    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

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
        refInforms = mobController.refCollector;
        runtimeAnimator = mobAnimator.runtimeAnimatorController;

        refInforms.funcsIsLoopOverDeathClip += IsDeathAnimOver;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcPlayTurnAnim = PlayTurnAnim;

        // mobMove must be a MotionsRobotArson: otherwise the as-cast yields null and the next
        // assignment throws.
        MotionsRobotArson motion = mobController.mobMove as MotionsRobotArson;
        motion.funcGetSpeedFigures = GetSpeedFigure;
        motion.funcIsLoopOverTurn = IsLoopOverTurnAnim;
        motion.funcSetAnim = SetAnimnumber;
        motion.funcStopTurnAnim = StopTurnAnim;

        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if (mobController.mobActions[i] is HitPatternRobotArson)
            {
                HitPatternRobotArson temp = mobController.mobActions[i] as HitPatternRobotArson;
                temp.funcPlayAtckClip = PlayAtckAnim;
                temp.funcStopAtckClip = StopAtckAnim;
                // Both checks take a clip name from the caller, so one method serves both the
                // attack-loop and the idle test.
                temp.funcIsLoopAtck = IsLoopingClip;
                temp.funcIsLoopIdle = IsLoopingClip;
                temp.funcGetMuzzlePoint = GetMuzzlePoint;
            }
        }

        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        // Added while the update delegate is being invoked, so it starts running from the next
        // update, alongside the dispatcher, keeping the shot sound at the muzzle.
        mobController.refCollector.funcsRunUpdate += UpdateEfcSoundPosition;
        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        // AnimNumber only changes through SetAnimnumber, which is handed to the movement object;
        // the Animator receives it every update.
        mobAnimator.SetInteger(PARAMETER_INTTYPE, AnimNumber);
    }

    private void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }

    private bool IsLoopOverClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            // Above 0.99 counts as finished, e.g. 0.995 passes and 0.98 does not; the death check
            // relies on this test.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }   

    private bool IsLoopingClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            return true;
        }
        return false;
    }

    private bool IsDeathAnimOver()
    {
        if (IsLoopOverClip(CLIP_DEATH))
        {
            RunAssignStiff();
            // Cleared after the stiff is assigned; TransferFuncsForEnable puts the cached
            // controller back.
            mobAnimator.runtimeAnimatorController = null;
            return true;
        }
        return false;
    }

    private bool IsLoopOverTurnAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            // The turn uses a lower threshold than death, 0.95, so e.g. 0.96 already reports the
            // turn as over.
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                return true;
            }
        }
        return false;
    }

    private void PlayDeathAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    private void PlayAtckAnim()
    {
        scriptForShotEfcSound.PlayAudio(false);
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, true);
    }

    private void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private void StopTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    private void StopAtckAnim()
    {
        scriptForShotEfcSound.StopAudio();
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_03, false);
    }

    private float GetSpeedFigure()
    {
        return speedFigure;
    }

    private void SetAnimnumber(int _value)
    {
        AnimNumber = _value;
    }

    private Vector2 GetMuzzlePoint()
    {
        return muzzleObj.transform.position;
    }

    private void UpdateEfcSoundPosition()
    {
        scriptForShotEfcSound.SetCurrentPoint(GetMuzzlePoint());
    }

    private void FuncEventTurnAnimOver()
    {
        // The negated direction is saved first because SetDirView receives the value before
        // flipping; e.g. dirView 1 is passed as 1, then becomes -1.
        int temp = -mobController.dirView;
        UnionFactorsEdit.SetDirView(mobController.dirView, gameObject.transform.parent.gameObject);
        mobController.dirView = temp;
    }

    private void RunAssignStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
    }

}
