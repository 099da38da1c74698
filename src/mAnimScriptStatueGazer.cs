/*
 * Links a statue monster's Animator to its attack pattern and to the shared monster controller.
 * The collector's first update call caches the Animator and its controller. It also hands the
 * attack pattern callbacks to start and stop the attack, check clip completion, and read the
 * muzzle point and ray progress value. Every later call switches tracking on once the player comes
 * near. Death playback detaches the controller when its clip ends, and enabling restores it.
 */
using UnityEngine;

public class mAnimScriptStatueGazer : MonoBehaviour
{
    public MonsterController mobCtrlr;
    /// <summary>
    /// Returned unchanged to the attack pattern through GetValueRayProgr.
    /// </summary>
    public float valueRayPrgr = 0.1f;
    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    RuntimeAnimatorController runtimeAnimtr;

    [SerializeField] GameObject muzzleObj;

    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    UnionFactorRead.UnionDelegateVoid funcEnableForAtckPrjc;
    int curIndex;
    const string PARAMETER_INTTYPE_01 = "AtckNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";

    public const string CLIP_ATTACK  = "ClipAttackStatueGazer";
    public const string CLIP_DEATH = "ClipDeathStatueGazer";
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
            runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

            // If more than one HitPatternStatueGazer is present, funcEnableForAtckPrjc keeps the
            // FireBullet of the last one.
            for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
            {
                if (mobCtrlr.mobActions[i] is HitPatternStatueGazer)
                {
                    var atckClass = mobCtrlr.mobActions[i] as HitPatternStatueGazer;
                    atckClass.funcStopAttackAnim = StopAttackAnim;
                    atckClass.funcCheckLoopAttack = IsLoopOverAttack;
                    atckClass.funcGetMuzzlePoint = GetMuzzlePoint;
                    atckClass.funcGetValuePrgr = GetValueRayProgr;
                    atckClass.animFunc = PlayAttackAnim;

                    funcEnableForAtckPrjc = atckClass.FireBullet;
                }
            }

            refInforms.funcsRunEnable += TransferFuncsForEnable;
            refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
            refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
            curIndex++;
        }
    }
    void TransferFuncsForUpdate()
    {
        {
            // Tracking is latched: once p_enableTrack is set, nothing here clears it, and the
            // distance check stops running.
            if (refInforms.p_enableTrack)
            {
                return;
            }
            // Casting to Vector2 drops z, and comparing the squared length with 81 means within 9
            // units. For example, an offset of (6, 6) gives 72 and starts tracking, while (6, 7)
            // gives 85 and does not.
            if(((Vector2)(UnionFactorRead.player.transform.position - transform.position)).sqrMagnitude < 81)
            {
                refInforms.p_enableTrack = true;               
            }
        }        
    }
    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }
    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }

    void StopAttackAnim()
    {        
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }
    void PlayAttackAnim()
    {        
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 1);
    }
    void PlayDeathAnim()
    {

            mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);

    }
    void StopDeathAnim()
    {
        // Detaching the controller keeps the mob from animating until TransferFuncsForEnable
        // restores the cached one.
        mobAnimtr.runtimeAnimatorController = null;
            mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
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
    /// <summary>
    /// Only reports completion of the named clip; resetting AtckNumber is left to the
    /// StopAttackAnim callback.
    /// </summary>
    bool IsLoopOverAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }
    bool IsLoopStartAttack(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The position is relative to the muzzle's parent, and the Vector2 conversion drops z.
    /// </summary>
    Vector2 GetMuzzlePoint()
    {
        return muzzleObj.transform.localPosition;
    }
    float GetValueRayProgr()
    {
        return valueRayPrgr;
    }
    /// <summary>
    /// Fires through the FireBullet captured at setup; if no HitPatternStatueGazer matched, the
    /// delegate is null and this throws.
    /// </summary>
    void FuncEventShotRay()
    {
        funcEnableForAtckPrjc();
    }
}
