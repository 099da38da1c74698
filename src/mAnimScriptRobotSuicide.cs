/*
 * Drives the suicide robot's Animator. After a wiring step deferred to the first update, each
 * update sets AnimNumber to 1 when the rigidbody has any horizontal velocity and to 0 otherwise.
 * The movement object gets turn callbacks and name-based clip polls, and the attack's explosion
 * method is kept for FuncEventRunAttack. At death the attack clip is played directly, the body is
 * kicked upward and its rotation is freed. When that clip ends the animator controller is removed,
 * and the enable list restores both the controller and the upright, rotation-frozen body.
 */
using UnityEngine;

using static UnionFactorRead;

public class mAnimScriptRobotSuicide : MonoBehaviour
{

    public MonsterController mobController;
    delegate bool AnimStateFunc();
    AnimStateFunc[] AnimStates = new AnimStateFunc[2];

    /* ---------
 For Bool Animation Parameter
 naming rule : readyFor
 --------- */
    private const string PARAMETER_INTTYPE_01 = "AnimNumber";
    private const string PARAMETER_BOOLTYPE_01 = "readyForTurn";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    public const string Clip_Turn = "SuicideRobotTurnClip";
    public const string Clip_Attack = "SuicideRobotAttackClip";
    public const string Clip_Idle = "SuicideRobotIdleClip";
    /* ---------
 Before setting
 --------- */
    private RuntimeAnimatorController runtimeAnimator;
    private Animator mobAnimator;
    private int AnimNumber;
    int curIndex = 0;

    UnionDelegateVoid[] funcsTransferToCtrlr = new UnionDelegateVoid[2];
    UnionDelegateVoid funcRunAtck;
    private MobAllRefObjectsCollect refInforms;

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
        // Replaces the reference used in Awake with the MonsterController on the parent. The
        // collector and move object read below come from that parent controller.
        mobController = transform.parent.GetComponent<MonsterController>();
        refInforms = mobController.refCollector;

        // Captured before IsLoopOverDeathAnim can null it, so TransferFuncsForEnable has a
        // controller to restore.
        this.runtimeAnimator = this.mobAnimator.runtimeAnimatorController;

        MotionsRobotSuicide robotSuicidMove = mobController.mobMove as MotionsRobotSuicide;
        robotSuicidMove.funcPlayTurnAnim = PlayTurnAnim;
        robotSuicidMove.funcStopTurnAnim = StopTurnAnim;
        robotSuicidMove.funcIsLoopClip = IsLoopClip;
        robotSuicidMove.funcIsLoopOverTurn = IsLoopOverClip;
        for (int i = 0; i < mobController.mobActions.Length; i++)
        {
            if(mobController.mobActions[i] is HitPatternRobotSuicid)
            {
                HitPatternRobotSuicid hitData = mobController.mobActions[i] as HitPatternRobotSuicid;
                funcRunAtck = hitData.RunExplosion;
            }
        }
        for (int i = 0; i < AnimStates.Length; i++)
        {

            switch (i)
            {
                case 0:
                    AnimStates[i] = IsKeeping;
                    break;
                case 1:
                    AnimStates[i] = IsRunning;
                    break;
            }
        }
        mobController.refCollector.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsRunWhenDeathStart += playDeathAnim;
        // Subscription order puts playDeathAnim before FreeRotation in the death list.
        refInforms.funcsRunWhenDeathStart += FreeRotation;
        refInforms.funcsRunEnable += InitizRotation;
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
        curIndex = 1;
    }
    void TransferFuncsForUpdate()
    {
        StateVarianceDetector();
        mobAnimator.SetInteger(PARAMETER_INTTYPE_01, AnimNumber);
    }
    void TransferFuncsForEnable()
    {
        mobAnimator.runtimeAnimatorController = runtimeAnimator;
    }
    bool IsKeeping()
    {
        // Exact float comparisons make the two checks complementary, so a velocity of 0.001
        // already counts as running.
        return refInforms.getMobRigid.velocity.x == 0;
    }
    bool IsRunning()
    {
        return refInforms.getMobRigid.velocity.x != 0;
    }
    bool StateVarianceDetector()
    {
        // Iterates from the last slot, so IsRunning is tried before IsKeeping. Example: an x
        // velocity of 0 fails IsRunning and gives AnimNumber 0.
        for (int i = AnimStates.Length - 1; i > -1; i--)
        {
            if (AnimStates[i]())
            {
                AnimNumber = i;
                return true;
            }
        }
        return false;
    }

    void playDeathAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, true);
        // The death state is the attack clip itself, played directly on the default layer, and
        // IsLoopOverDeathAnim polls that same clip.
        mobAnimator.Play(Clip_Attack);
    }
    void PlayTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, true);
    }
    void StopTurnAnim()
    {
        mobAnimator.SetBool(PARAMETER_BOOLTYPE_01, false);
    }
    bool IsLoopOverDeathAnim()
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Attack))
        {
            if (mobAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mobAnimator.SetBool(PARAMETER_BOOLTYPE_02, false);
                // Nulling the controller inside the poll stops all animation once the clip passes
                // 0.99, and TransferFuncsForEnable reattaches the saved one.
                mobAnimator.runtimeAnimatorController = null;
                return true;
            }
        }
        return false;
    }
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
    bool IsLoopClip(string _name)
    {
        if (mobAnimator.GetCurrentAnimatorStateInfo(0).IsName(_name))
        {
            return true;
        }
        return false;
    }
    void FreeRotation()
    {
        // An upward impulse of 3 on a body with no constraints lets it tumble. InitizRotation
        // zeroes its angles and freezes rotation again on enable.
        refInforms.getMobRigid.AddForce(UnityEngine.Vector2.up * 3, ForceMode2D.Impulse);
        refInforms.getMobRigid.constraints = RigidbodyConstraints2D.None;
    }
    void InitizRotation()
    {
        refInforms.getMobRigid.transform.eulerAngles = UnityEngine.Vector3.zero;
        refInforms.getMobRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    void FuncEventTurnAnimEnd()
    {
        int trueDirView = -mobController.dirView;
        // trueDirView is taken before SetDirView, which receives the unflipped value, and is
        // stored afterwards.
        UnionFactorsEdit.SetDirView(mobController.dirView, this.transform.parent.gameObject);
        mobController.dirView = trueDirView;
    }
    void FuncEventRunAttack()
    {
        // Null, and so throwing, if no HitPatternRobotSuicid was among the actions.
        funcRunAtck();
    }
}
