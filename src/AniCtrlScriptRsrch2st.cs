/*
 * Drives a boss's animators from the delegates of its MonsterController. On the first call of the
 * controller's update delegate it caches its Animator and health bar, hands its clip-starting and
 * clip-checking methods to each drop, laser and burst action found in mobActions, and registers
 * the attack gate and the death callbacks. It then shows the boss HP bar, and every later update
 * call runs the update step instead. Attacks are gated by canplayAttack: animation events on the
 * idle clip set it, and RunAttackOver clears it. Other animation events send muzzle positions to
 * the drop action's arrow fire and set the main-body animator's AnimNumber.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AniCtrlScriptRsrch2st : MonoBehaviour
{
    public MonsterController mobController;

    [SerializeField] private GameObject[]   muzzle;
    [SerializeField] private Animator       propellerAnimtor;
    [SerializeField] private Animator       mainBodyAnimtor;
    [SerializeField] private Animator       groundAnimtor;

    public  bool    IsPropellerRotation;
    public  bool    IsMovingFlatform;

    [SerializeField] private GameObject objForHeathUI;

    [Header("BGM")]
    [SerializeField] private AssetReference mainBGM;
    [SerializeField] private AssetReference environmentBGM;

    private BossHealthUI scriptForHeathUI;
    private Animator  bossAnimator;


    /// <summary>
    /// AnimNumber on this object's Animator is set to 1 to 4 by RunAttackType01 to 04, to 6 by
    /// RunRestClip and back to 0 by RunAttackOver.
    /// </summary>
    private const string PARAMETER_INTTYPE      = "AnimNumber";
    private const string PARAMETER_BOOLTYPE_01  = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_02  = "readyForAttack";

    /// <summary>
    /// Same parameter names as above, but these are written to mainBodyAnimtor, a separate
    /// Animator.
    /// </summary>
    private const string mainBodyAnimtor_INTTYPE    = "AnimNumber";
    private const string mainBodyAnimtor_BOOLTYPE   = "readyForDeath";


    private const string Clip_Rest          = "ClipRest";
    private const string Clip_Idle          = "ClipIdle";
    private const string Clip_Death         = "ClipRsrchrDeath";
    private const string Clip_AttackType_01 = "ClipAttackType01";
    private const string Clip_AttackType_02 = "ClipAttackType02";
    private const string Clip_AttackType_03 = "ClipAttackType03";
    private const string Clip_AttackType_04 = "ClipAttackType04";
    private const string Clip_AttackType_05 = "ClipAttackType05";

    public  UnionFactorRead.UnionDelegateVoid    funcFireBullet;
    public  UnionFactorRead.UnionDelegateVoid    funcEditBullet;
    private UnionFactorRead.UnionDelegateVoid<Vector2> funcFireArrow;

    /// <summary>
    /// Dispatch table read by TransferFuncsCombined: slot 0 initializes, slot 1 updates.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    /// <summary>
    /// Set by the idle-clip animation events, read through checkAttackable, and cleared by
    /// RunAttackOver.
    /// </summary>
    private bool canplayAttack;
    /// <summary>
    /// Starts at 0 and is raised once, to 1, at the end of initialization, so later update calls
    /// always land on slot 1.
    /// </summary>
    private int curIndex = 0;

    private void Awake()
    {
        // Both slots are filled before subscribing, so the first update call finds slot 0 ready.
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        // mobController must be assigned before Awake. Initialization is deferred until the
        // controller first invokes funcsRunUpdate.
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsForInitialzation()
    {
        // Every clip check below reads layer 0 of this Animator, which sits on the same
        // GameObject.
        bossAnimator = transform.GetComponent<Animator>();
        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        // Actions are matched by type. If there are two actions of one type, both get wired, and
        // funcFireArrow ends up pointing at the last drop action.
        for(int i = 0; i < mobController.mobActions.Length; ++i)
        {
            if( mobController.mobActions[i] is HitBossSPResearcherDrop)
            {
                HitBossSPResearcherDrop scriptForAct = mobController.mobActions[i] as HitBossSPResearcherDrop;
                scriptForAct.runDropType1 = RunAttackType01;
                scriptForAct.runDropType2 = RunAttackType02;
                scriptForAct.isLoopingIdleAnim = IsLoopingIdleClip;
                scriptForAct.isLoopingDropAnim = IsLoopingDropAttackClip;
                scriptForAct.runAnimOver = RunAttackOver;
                // funcFireArrow is set only when a drop action exists, and FuncEventFire calls it.
                funcFireArrow = new UnionFactorRead.UnionDelegateVoid<Vector2>( scriptForAct.FireArrow );
            }

            else if( mobController.mobActions[i] is HitBossSPResearcherLazer)
            {
                HitBossSPResearcherLazer scriptForAct = mobController.mobActions[i] as HitBossSPResearcherLazer;
                scriptForAct.runFireAnim = RunAttackType03;
                scriptForAct.runAnimOver = RunAttackOver;
                scriptForAct.isLoopingFireAnim = IsLoopingLazerAttackClip;
                scriptForAct.isLoopingIdleAnim = IsLoopingIdleClip;
            }

            else if( mobController.mobActions[i] is HitBossSPResearcherBurst)
            {
                HitBossSPResearcherBurst scriptForAct = mobController.mobActions[i] as HitBossSPResearcherBurst;
                scriptForAct.runFireAnim = RunAttackType04;
                scriptForAct.runAnimOver = RunAttackOver;
                scriptForAct.isLoopingFireAnim = IsLoopingBurstAttackClip;
                scriptForAct.isLoopingIdleAnim = IsLoopingIdleClip;
            }   
        }
        
#region Delegate_1
            // Fresh one-element arrays replace any earlier entries. Since += on the null slot
            // stores only the new delegate, the combined state is gated solely by checkAttackable
            // and executes nothing.
            mobController.refCollector.CombineStateCheckFuncs = new UnionFactorRead.UnionDelegateBool[1]; 
            mobController.refCollector.CombineStateExecuteFuncs = new UnionFactorRead.UnionDelegateVoid[1];
            mobController.refCollector.CombineStateCheckFuncs[0] += checkAttackable;
            mobController.refCollector.CombineStateExecuteFuncs[0] += () => { return; }; /*아무것도 X*/
#endregion

#region Delegate_2
            mobController.refCollector.funcsRunWhenDeathStart += PlayDeathClip;
            mobController.refCollector.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
#endregion

        // Runs after all wiring, so the HP bar starts from 1100 once the actions are connected.
        EnableBossHpForScreenUI();
        // From here on, TransferFuncsCombined calls TransferFuncsForUpdate.
        curIndex++;
    }

    private void TransferFuncsForUpdate()
    {
        // The check holds only when HP equals 0.1 exactly while the idle clip plays. It then
        // lowers the permitted minimum and the current HP to -1 together, taking HP below the
        // floor.
        if(mobController.refCollector.getCurHP == 0.1f && IsLoopingIdleClip())
        {
            mobController.refCollector.getMobStat.minHpPermitted = -1f;
            mobController.refCollector.getMobStat.curHp = -1f;
        }
    }

#region CombineFuncs
    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex](); }
#endregion
#region UI_HP
    private void UpdateBossHpForScreenUI() 
    { 
        // The maximum passed here, 1100, matches the value written into curHp when the bar is
        // enabled. For example, curHp 550 is shown as half.
        scriptForHeathUI.HealthRefresh(mobController.refCollector.getMobStat.curHp, 1100f);
    }
    private void EnableBossHpForScreenUI() 
    { 
        // The battle UI is turned on before the boss bar itself.
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
        scriptForHeathUI.OnOffUI(true);
        mobController.refCollector.getMobStat.curHp = 1100f;
        UpdateBossHpForScreenUI();
        // After the first refresh, the bar refreshes each time the controller starts a hurt.
        mobController.refCollector.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;
    }
#endregion
#region ALLCLIPCHECK
    /// <summary>
    /// These checks compare only the current state name on layer 0. During a transition, that is
    /// still the source state.
    /// </summary>
    private bool IsLoopingIdleClip()
    {
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Idle))
            return true;
        
        return false;
    }
    private bool IsLoopingRestClip()
    {
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Rest))
            return true;
        
        return false;
    }
    private bool IsLoopingDropAttackClip()
    {
        // The drop attack counts as playing in either of its two clips, type 01 or type 02.
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_01) || bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_02))
            return true;
        
        return false;
    }
    private bool IsLoopingLazerAttackClip()
    {
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_03))
            return true;
        
        return false;
    }
    private bool IsLoopingBurstAttackClip()
    {
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_04))
            return true;
        
        return false;
    }
    private bool IsLoopingShotAttackClip()
    {
        if(bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_AttackType_05))
            return true;
        
        return false;
    }
    private bool IsLoopOverDeathAnim()
    {
        if (bossAnimator.GetCurrentAnimatorStateInfo(0).IsName(Clip_Death))
        {
            // A normalizedTime above 0.99 means the first pass of the death clip is nearly done.
            // The death bool is cleared at that point so the animator can leave the state.
            if (bossAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f )
            {
                bossAnimator.SetBool( PARAMETER_BOOLTYPE_01, false );
                return true;
            }
        }

        return false;
    }
#endregion

#region InputClip

    /// <summary>
    /// Fades in the second BGM over 0.5, hides the boss bar, and sets readyForDeath on both
    /// animators. It also sets the main body to AnimNumber 5.
    /// </summary>
    private void PlayDeathClip()
    {
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM( 0.5f );
        scriptForHeathUI.OnOffUI(false);
        bossAnimator.SetBool( PARAMETER_BOOLTYPE_01, true );
        
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 5);
        mainBodyAnimtor.SetBool( mainBodyAnimtor_BOOLTYPE, true );
    }   

    private void RunRestClip()
    {
        bossAnimator.SetInteger( PARAMETER_INTTYPE, 6 );
    }
    private void RunAttackType01()
    {
        bossAnimator.SetInteger( PARAMETER_INTTYPE, 1 );        
    }

    private void RunAttackType02()
    {
        bossAnimator.SetInteger( PARAMETER_INTTYPE, 2 );
    }

    private void RunAttackType03() { bossAnimator.SetInteger( PARAMETER_INTTYPE, 3 ); }

    private void RunAttackType04() { bossAnimator.SetInteger( PARAMETER_INTTYPE, 4 ); }

    private bool checkAttackable()
    {
        if(canplayAttack)
            return true;

        return false;
    }

    /// <summary>
    /// Shared by all three attack actions. It reopens the gate only after an idle event, because
    /// canplayAttack and readyForAttack are both reset here.
    /// </summary>
    private void RunAttackOver()
    {
        canplayAttack = false;
        bossAnimator.SetInteger( PARAMETER_INTTYPE, 0 );
        bossAnimator.SetBool( PARAMETER_BOOLTYPE_02, false );
    }

/* Aniamtion_Event */
    private void FuncEventDuringIdle() 
    {
        // A roll at or below 0.5 leaves canplayAttack unchanged, so a true value from an earlier
        // event stays true. The Animator bool mirrors the field either way.
        if(Random.Range(0f, 1f) > 0.5f) /* have 50% occurrence rate */
            canplayAttack = true;
        
        bossAnimator.SetBool( PARAMETER_BOOLTYPE_02, canplayAttack );
    }

    private void FuncEventEndIdle()
    {
        // Forces an attack to become possible by the end of the idle clip, whatever the earlier
        // rolls gave.
        canplayAttack = true;
        bossAnimator.SetBool( PARAMETER_BOOLTYPE_02, canplayAttack );
    }

    private void FuncEventFire( int _posNumber )
    {
        // The event's int must be a valid index into muzzle, and a drop action must have set
        // funcFireArrow.
        funcFireArrow(muzzle[_posNumber].transform.position);
    }

    private void FuncEventEditBullet()
    {
        // funcEditBullet is public and is assigned outside this class.
        funcEditBullet();
    }

    /// <summary>
    /// Main-body AnimNumber values from these events: wait 0, down 1, attack 2, charge 3, start 4.
    /// Death uses 5 in PlayDeathClip.
    /// </summary>
    private void FuncEventOrderWait()
    {
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 0);
    }

    private void FuncEventOrderStart()
    {
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 4);
    }

    private void FuncEventOrderAttack()
    {
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 2);
    }

    private void FuncEventOrderCharge()
    {
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 3);
    }

    private void FuncEventOrderDown()
    {
        mainBodyAnimtor.SetInteger( mainBodyAnimtor_INTTYPE, 1);
    }

    private void FuncEventExplosionForItemDrop()
    {
        // Builds an effect request at the boss's current position lasting 2, and passes it with
        // its code to MonsterEffectManager.
        StrMobExtrnEfc str = new StrMobExtrnEfc();
        str.code     = 20100102;
        str.point    = transform.position;
        str.duration = 2f;
        MonsterEffectManager.RunExternalEfc(str.code, str);
    }

#endregion
}
