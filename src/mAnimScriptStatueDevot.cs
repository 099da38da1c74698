/*
 * Animates the monster owned by mobCtrlr, whose single attack uses a line renderer and two effect
 * sounds. The first funcsRunUpdate call caches the Animator and its controller and gives each
 * HitPatternStatueDevot its play, stop and state-check delegates. It also passes the LineRenderer
 * on lineObj and the emitter position, and registers enable and death callbacks; later calls reach
 * an empty update slot. The death check here only reports the end of the clip. Detaching the
 * controller and stopping sounds is done by StopDeathAnim, registered separately on
 * funcsRunAfterDeath.
 */
using UnityEngine;

public class mAnimScriptStatueDevot : MonoBehaviour
{
    public MonsterController mobCtrlr;

    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_02 = "readyForAtck";

    public const string CLIP_IDLE = "ClipStatueDevotAtckIdle";
    public const string CLIP_ATTACK_Loop = "ClipStatueDevotAtckRoop";
    public const string CLIP_ATTACK_Start = "ClipStatueDevotAtckStart";
    public const string CLIP_DEATH = "ClipStatueDevotAtckDeath";
    
    /// <summary>
    /// Its LineRenderer goes to the attack action, and emitterObj's position is the line's start
    /// point through GetEmitterPoint.
    /// </summary>
    [SerializeField] GameObject lineObj;
    [SerializeField] GameObject emitterObj;
    [SerializeField] AudioSourceController scriptForEfcSoundTp1;
    [SerializeField] AudioSourceController scriptForEfcSoundTp2;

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
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;

        mobAnimtr = GetComponent<Animator>();
        // Cached so TransferFuncsForEnable can reattach it after StopDeathAnim sets the controller
        // to null.
        runtimeAnimtr = mobAnimtr.runtimeAnimatorController;

        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitPatternStatueDevot)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitPatternStatueDevot;

                mobAct.animFunc = PlayAttackAnim;

                mobAct.funcCheckIsAnimOver = IsLoopingAttack;
                mobAct.funcStopAttackAnim = StopAttackAnim;

                mobAct.lineRenderer = lineObj.transform.GetComponent<LineRenderer>();
                mobAct.funcGetVectorLineStartPoint = GetEmitterPoint;
            }
        }

        refInforms.funcsRunEnable += TransferFuncsForEnable;

        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        // Teardown sits in its own funcsRunAfterDeath callback, so IsLoopOverDeath only reads
        // animator state.
        refInforms.funcsRunAfterDeath += StopDeathAnim;

        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeath;

        // Moves dispatch to slot 1 so setup runs once; a further increment would index past the
        // two-slot array.
        curIndex++;
    }

    void TransferFuncsForUpdate()
    {

    }

    void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    void TransferFuncsForEnable()
    {
        mobAnimtr.runtimeAnimatorController = runtimeAnimtr;
    }

    void PlayAttackAnim()
    {
        // Both effect sounds start together with readyForAtck; they are stopped in
        // FuncEventLoopOverAtck and StopDeathAnim.
        scriptForEfcSoundTp1.PlayAudio(false);
        scriptForEfcSoundTp2.PlayAudio(false);

        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }

    void StopDeathAnim()
    {
        scriptForEfcSoundTp1.StopAudio();
        scriptForEfcSoundTp2.StopAudio();

        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    bool IsLoopingAttack(string _clipName)
    {
        // True for the whole time the given clip is the current base-layer state, with no
        // normalized-time test, unlike the death check.
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
            return true;

        return false;
    }

    bool IsLoopOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            // Past 0.99 the death clip is in its final hundredth or has looped, so 0.995 and 1.3
            // both return true, while 0.6 does not.
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                return true;
        }

        return false;
    }

    public GameObject GetLineObject()
    {
        return lineObj;
    }

    public Vector2 GetEmitterPoint()
    {
        return emitterObj.transform.position;
    }

    void FuncEventAttackTp1()
    {
        funcEnableForAtckTp1DamageBox();
    }

    void FuncEventAttackTp2()
    {
        funcEnableForAtckTp2DamageBox();
    }

    void FuncEventLoopOverAtck()
    {
        // Stops both effect sounds without touching readyForAtck; that flag is cleared only
        // through StopAttackAnim.
        scriptForEfcSoundTp1.StopAudio();
        scriptForEfcSoundTp2.StopAudio();
    }
}
