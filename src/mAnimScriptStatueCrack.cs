/*
 * Drives the Animator for the monster owned by mobCtrlr, which has two attack types. The first
 * funcsRunUpdate call runs setup: it caches the Animator and its controller, hands play, stop,
 * loop-check and muzzle delegates to HitPatternStatueCrackTp1 and HitPatternStatueCrackTp2
 * actions, and registers enable and death callbacks. Later calls reach an empty update slot. The
 * integer AtckNumber selects the attack and a bool starts death. Death counts as finished only
 * once the death clip is past 0.99 of its length and a downward raycast finds ground. The body is
 * then handed to MonsterStiffManager and the controller detached until the enable callback
 * restores it.
 */
using UnityEngine;

public class mAnimScriptStatueCrack : MonoBehaviour
{
    public MonsterController mobCtrlr;

    const string PARAMETER_INTTYPE_01 = "AtckNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    public const string CLIP_ATTACK_Tp1 = "ClipStatueCrackAtckTp1";
    public const string CLIP_ATTACK_Tp2 = "ClipStatueCrackAtckTp2";
    public const string CLIP_DEATH = "ClipStatueCrackDeath";

    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    RuntimeAnimatorController runtimeAnimtr;

    [SerializeField] GameObject muzzleObj;
    [SerializeField] GameObject muzzleThunderObj;
    /// <summary>
    /// A second renderer object that SettingStiff registers with MonsterStiffManager alongside this
    /// object.
    /// </summary>
    [SerializeField] GameObject objectForLooks;

    UnionFactorRead.UnionDelegateVoid funcEnableForAtckTp1Prjc;
    /// <summary>
    /// Receives the point where the Tp2 damage box is placed; FuncEventAttackTp2 passes muzzleObj's
    /// position.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid<Vector2> funcEnableForAtckTp2DmgBox;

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
        // Cached so TransferFuncsForEnable can reattach it after StopDeathAnim clears it.
        runtimeAnimtr = mobAnimtr.runtimeAnimatorController;
        
        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitPatternStatueCrackTp1)
            {
                var monAct = mobCtrlr.mobActions[i] as HitPatternStatueCrackTp1;

                monAct.animFunc = PlayAttackTp1Anim;

                monAct.funcStopAtckAnim = StopAttackAnim;

                monAct.funcGetMuzzlePoint = GetMuzzlePointForAttackTp1;
                funcEnableForAtckTp1Prjc = monAct.FireBullet;
            }
            // Not an else-if, so each action is tested against both types; for each type the last
            // matching action supplies the stored fire or damage-box delegate.
            if (mobCtrlr.mobActions[i] is HitPatternStatueCrackTp2)
            {
                var monAct = mobCtrlr.mobActions[i] as HitPatternStatueCrackTp2;

                monAct.animFunc = PlayAttackTp2Anim;

                monAct.funcStopAtckAnim = StopAttackAnim;
                monAct.funcIsLoopOverAtckAnim = IsLoopOverAttack;
                funcEnableForAtckTp2DmgBox = monAct.PlaceDmgBox;
            }
        }
        
        refInforms.funcsRunEnable += TransferFuncsForEnable;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        // Switches dispatch to the empty update slot; setup must run once, since a further
        // increment would pass the two-slot array.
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

    void PlayAttackTp1Anim()
    {
        // AtckNumber values: 1 starts attack type 1, 2 starts attack type 2, 0 stops attacking.
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 1);
    }

    void StopAttackAnim()
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }

    void PlayAttackTp2Anim()
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 2);
    }

    void PlayDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    void StopDeathAnim()
    {
        mobAnimtr.runtimeAnimatorController = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    bool IsLoopOverAttack(string _clipName)
    {
        // Only reports the clip end and leaves AtckNumber as it is; StopAttackAnim reaches the
        // actions separately as funcStopAtckAnim.
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                return true;
        }

        return false;
    }

    bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            // Both conditions are required: at normalizedTime 0.995 while still airborne this
            // returns false, so stiffening and controller removal wait until a check finds the
            // body grounded.
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && CheckIsGround())
            {
                // Stiffening is registered while the controller is still attached; StopDeathAnim
                // then detaches it.
                SettingStiff();
                StopDeathAnim();
                
                return true;
            }
        }

        return false;
    }

    void FuncEventAttackTp1()
    {
        funcEnableForAtckTp1Prjc();
    }

    void FuncEventAttackTp2()
    {
        // Tp2 uses muzzleObj, while Tp1 projectiles start at muzzleThunderObj through
        // GetMuzzlePointForAttackTp1.
        funcEnableForAtckTp2DmgBox( muzzleObj.transform.position );
    }

    Vector2 GetMuzzlePointForAttackTp1()
    {
        return muzzleThunderObj.transform.position;
    }

    bool CheckIsGround()
    {
        // Casts down from the collider's offset position shifted left by getColliderWirth. The ray
        // reaches 0.1 beyond getColliderHeight and tests only the forDefalutGround layers.
        bool _innerCheckLeft = Physics2D.Raycast(refInforms.getCurPosition
                                                 + refInforms.getMonsterCollider.offset
                                                 + Vector2.left * refInforms.getColliderWirth,
                                                 Vector2.down,
                                                 refInforms.getColliderHeight + 0.1f,
                                                 (int) UnionFactorRead.getLayerMaskInforms.forDefalutGround);

        bool _innerCheckRight = Physics2D.Raycast(refInforms.getCurPosition
                                                  + refInforms.getMonsterCollider.offset
                                                  + Vector2.right * refInforms.getColliderWirth,
                                                  Vector2.down,
                                                  refInforms.getColliderHeight + 0.1f,
                                                  (int) UnionFactorRead.getLayerMaskInforms.forDefalutGround);

        // Either edge hitting ground is enough, so a body half over a ledge still counts as
        // grounded.
        return _innerCheckLeft || _innerCheckRight;
    }

    void SettingStiff()
    {
        MonsterStiffManager.AssignMobStiff(gameObject, GetComponent<SpriteRenderer>());
        MonsterStiffManager.AssignMobStiff(objectForLooks, objectForLooks.GetComponent<SpriteRenderer>());
    }
}
