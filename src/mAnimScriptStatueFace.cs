/*
 * Animates the monster owned by mobCtrlr, tracking its movement state in an integer parameter and
 * playing two attack types. The first funcsRunUpdate call fills a three-entry table of state tests
 * (in air, moving, standing still) and wires play and end-check delegates into
 * HitPatternStatueFaceTp1 and HitPatternStatueFaceTp2 actions. It then registers enable and death
 * callbacks and switches to the update slot. From then on, each update picks the first true state
 * test and writes its index to AnimNumber. Attacks set readyForAttack and AtckNumber, and the
 * attack and death end checks clear their own parameters once the clip passes 0.99 of its length.
 * The death check also detaches the controller, which the enable callback restores.
 */
using UnityEngine;

public class mAnimScriptStatueFace : MonoBehaviour
{
    public MonsterController mobCtrlr;

    const string PARAMETER_INTTYPE_01 = "AnimNumber";
    const string PARAMETER_INTTYPE_02 = "AtckNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    const string PARAMETER_BOOLTYPE_02 = "readyForDeath";

    public const string CLIP_ATTACK_Tp1 = "ClipAtckTp1StatueFace";
    public const string CLIP_ATTACK_Tp2 = "ClipAtckTp2StatueFace";
    const string CLIP_DEATH = "ClipDeathStatueFace";

    RuntimeAnimatorController runtimeAnimtr;
    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    
    UnionFactorRead.UnionDelegateVoid funcEnableForAtckTp1DamageBox;
    UnionFactorRead.UnionDelegateVoid funcEnableForAtckTp2DamageBox;

    void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    int curIndex;
    /// <summary>
    /// Index of the first true state test, 0 in air, 1 moving, 2 standing still, written to
    /// AnimNumber on each update.
    /// </summary>
    int animNumber;
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    /// <summary>
    /// Order matters: StateVarianceDetector stops at the first true entry, so the in-air test at
    /// index 0 overrides the two grounded tests.
    /// </summary>
    UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[3];
    void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;

        mobAnimtr = GetComponent<Animator>();
        runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

        for (int i = 0; i < funcsAnimState.Length; i++)
        {
            switch (i)
            {
                // Only index 2 reaches default, since 0 and 1 have their own cases; case order in
                // a C# switch does not affect matching.
                default:
                    funcsAnimState[i] = IsKeeping;
                    break;

                case 0:
                    funcsAnimState[i] = isInAir;
                    break;
                case 1:
                    funcsAnimState[i] = IsMoving;
                    break;
            }
        }

        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitPatternStatueFaceTp1)
            {
                HitPatternStatueFaceTp1 monAct = mobCtrlr.mobActions[i] as HitPatternStatueFaceTp1;

                monAct.animFunc = PlayAttackTp1Anim;
                monAct.funcCheckIsAnimOver = IsLoopOverAttack;

                funcEnableForAtckTp1DamageBox = monAct.FireAttack;
            }
            else if (mobCtrlr.mobActions[i] is HitPatternStatueFaceTp2)
            {
                var monAct = mobCtrlr.mobActions[i] as HitPatternStatueFaceTp2;

                monAct.animFunc = PlayAttackTp2Anim;
                monAct.funcCheckIsAnimOver = IsLoopOverAttack;
                
                // Tp2's event calls FireBullet, while Tp1's calls FireAttack.
                funcEnableForAtckTp2DamageBox = monAct.FireBullet;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++;
    }

    void TransferFuncsForUpdate()
    {
        // The result is ignored because one of the three tests is always true: IsMoving and
        // IsKeeping are exact opposites. Example: grounded with velocity.x 0.5 makes isInAir false
        // and IsMoving true, so AnimNumber becomes 1.
        StateVarianceDetector();
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, animNumber);
    }

    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }

    bool isInAir()
    {
        return !refInforms.v_curStand;
    }

    bool IsKeeping()
    {
        // Exact float comparison: any nonzero horizontal speed, however small, counts as moving.
        return refInforms.getMobRigid.velocity.x == 0f;
    }

    bool IsMoving()
    {
        return !(refInforms.getMobRigid.velocity.x == 0f);
    }

    bool StateVarianceDetector()
    {
        // Scans from the lowest index up, so a lower index wins when several are true.
        // Airborne always gives 0.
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

    void PlayAttackTp1Anim()
    {
        // The bool and the number are set together; StopAttackAnim resets both, with AtckNumber
        // going back to 0.
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 1);
    }

    void PlayAttackTp2Anim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 2);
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

    void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 0);
    }

    bool IsLoopOverAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // The end check clears the attack parameters itself, for example at normalizedTime
                // 0.995 on the named clip, before returning true.
                StopAttackAnim();
                return true;
            }
        }

        return false;
    }

    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                // Detaches the controller and clears readyForDeath before reporting true;
                // TransferFuncsForEnable reattaches the cached controller.
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    void FuncEventAttackTp1()
    {
        funcEnableForAtckTp1DamageBox();
    }

    void FuncEventAttackTp2()
    {
        funcEnableForAtckTp2DamageBox();
    }
}
