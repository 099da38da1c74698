/*
 * Animates a rolling statue monster and ties its roll state to combat stats. After the collector's
 * first update call performs setup, each later call writes a locomotion index to the Animator.
 * While the running clip plays, it also marks the mob as rolling with 0.6 resistance. The move
 * component drives the run flag through PlayRunAnim, which turns knockback off while running. A
 * hurt callback launches a projectile when the mob is hit mid-roll, and death detaches the
 * controller when its clip ends.
 */
using UnityEngine;

public class mAnimScriptStatueRollor : MonoBehaviour
{
    public MonsterController mobCtrlr;
    [SerializeField] DmgBoxHndlrStatueRollor scriptForAttack;

    RuntimeAnimatorController runtimeAnimator;

    Animator mobAnimtr;

    MobAllRefObjectsCollect refInforms;


    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];

    int curIndex;

    int animNumber;

    /// <summary>
    /// Passed to the move component through GetSpeedRatio.
    /// </summary>
    public float speedRatio;
    /// <summary>
    /// Set on each update from the current clip, so RunDuringHurt sees the state of the most recent
    /// update.
    /// </summary>
    bool isRoll;

    const string PARAMETER_INTTYPE = "AnimNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForMove";
    const string PARAMETER_BOOLTYPE_02 = "readyForDeath";

    const string CLIP_DEATH = "ClipDeathStatueRollor";
    const string CLIP_RUN = "ClipRunningStatueRollor";
    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;       
    }
    void TransferFuncsForInitialzation()
    {
        {
            refInforms = mobCtrlr.refCollector;
            mobAnimtr = GetComponent<Animator>();
            runtimeAnimator = mobAnimtr.runtimeAnimatorController;
            // Priority is airborne (0), then any nonzero horizontal velocity (1), then exactly
            // zero (2). Because 1 and 2 are complementary, some index always matches.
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
            // mobMove must be a MotionStatueRollor; otherwise as gives null and the assignment
            // throws.
            var mobMove = mobCtrlr.mobMove as MotionStatueRollor;
            mobMove.funcSetRunAnim = PlayRunAnim;
            mobMove.funcGetSpeedRatio = GetSpeedRatio;
            
            refInforms.funcsRunEnable += TransferFuncsForEnable;
            refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
            refInforms.funcsRunWhenHurtStart += RunDuringHurt;
            refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

            // Contact damage scales with the stat; for example, basicPower 2 gives 50.
            scriptForAttack.GetComponent<IdamageBox>().damage = refInforms.getMobStat.basicPower * 25f;
            curIndex++;
        }
    }
    void TransferFuncsForUpdate()
    {
        StateVarianceDetector();
        mobAnimtr.SetInteger(PARAMETER_INTTYPE, animNumber);
        // curResistance is rewritten on every update, to 0.6 or 0, so it follows the running clip
        // frame by frame.
        if (IsLoopingRunning())
        {
            isRoll = true;
            refInforms.getMobStat.curResistance = 0.6f;
        }
        else {
            isRoll = false;
            refInforms.getMobStat.curResistance = 0f;
        }

    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimator;
    }
    bool isInAir()
    {
        return !refInforms.v_curStand;
    }
    bool IsKeeping()
    {
        return refInforms.getMobRigid.velocity.x == 0f;
    }
    bool IsMoving()
    {
        return !(refInforms.getMobRigid.velocity.x == 0f);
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
    /// <summary>
    /// Knockback is the inverse of the run flag: off while running, and back on when the flag
    /// clears.
    /// </summary>
    void PlayRunAnim(bool _value)
    {
        if (_value)
        {
            refInforms.getMobStat.isInfluencedByKnockBack = false;
        }
        else
        {
            refInforms.getMobStat.isInfluencedByKnockBack = true;
        }
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, _value);
    }
    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }
    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }
    float GetSpeedRatio()
    {
        return speedRatio;
    }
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
    bool IsLoopingRunning()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_RUN))
        {
            return true;
        }
        return false;
    }
    void RunDuringHurt()
    {
        if (isRoll)
        {
           // Spawns at the current position raised by the collider height, aimed up plus a random
           // share of the horizontal velocity. For example, a velocity x of 4 and a roll of 0.5
           // gives direction (2, 1). Damage is 5 times basicPower.
           StrMobExtrnPrjc mobPrjcInform = new StrMobExtrnPrjc() { startPoint = refInforms.getCurPosition + Vector2.up* refInforms.getColliderHeight, dirForPunch = Vector2.up + (new Vector2(refInforms.getVelocityX, 0f)* UnityEngine.Random.Range(-1f,1f)), damage = 5f * refInforms.getMobStat.basicPower, code = 1108201 };
            MonsterPrjctManager.ShotPrjc(mobPrjcInform.code , mobPrjcInform);
        }
    }

}
