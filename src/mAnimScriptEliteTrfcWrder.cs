/*
 * Links a boss enemy's Animator, health bar, background music and debuff effects to its
 * controller. A single update callback dispatches through funcsTransferToCtrlr at curIndex. The
 * first call runs initialization, which gives play, stop and clip-check delegates to each
 * recognized attack action and to the MotionEliteTrfcWrdr move. It also registers death hooks,
 * shows the health bar, fades the music and advances curIndex. Every later update then copies the
 * motion's animation number into the AnimNumber parameter. Parameterless FuncEvent methods, not
 * called within the class, open leap and fall windows that the motion polls, fire the roar bullet,
 * apply debuffs near the muzzle and spawn item-drop effects.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class mAnimScriptEliteTrfcWrder : MonoBehaviour
{

    /// <summary>
    /// Returned through GetValueForMoveSpeed, which initialization hands to the motion as
    /// speedAccerlate, so the motion sees edits made at run time.
    /// </summary>
    public float valueForMoveSpeed;

    [SerializeField]
    private MonsterController mobCtrlr;

    [SerializeField]
    private GameObject muzzleObject;

    [SerializeField]
    private GameObject bodytObject;

    [SerializeField]
    private GameObject objForHeathUI;
    
    [SerializeField]
    private bool facingRight;

    [SerializeField]
    private EliteTrfcWrdrStickScript scriptFopStick;

    [Header("BGM")] [SerializeField] private AssetReference mainBGM;
    
    [SerializeField] private AssetReference environmentBGM;

    private BossHealthUI scriptForHeathUI;

    private MobAllRefObjectsCollect refInforms;

    private Animator mobAnimtr;

    /// <summary>
    /// Set from the motion during initialization; TransferFuncsForUpdate needs it, and curIndex
    /// ensures initialization runs first.
    /// </summary>
    private UnionFactorRead.UnionDelegateFloat funcGetAnimNumber = default;

    /// <summary>
    /// Holds ShotBullet from the last HitEliteTrfcWrdrRoar found among the actions;
    /// FuncEventBulletShot calls it directly.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid funcShotBullet = default;

    // ----------------------------------------------------------

    // int Parameter
    private const string PARAMETER_INTTYPE_01 = "AnimNumber";
    private const string PARAMETER_INTTYPE_02 = "AtckNumber";

    // bool Parameter
    private const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_03 = "readyForTurn";

    public const string CLIP_ATTACK_TP1 = "ClipEliteTrafficWrderAtckTp1";
    
    public const string CLIP_ATTACK_TP2 = "ClipEliteTrafficWrderAtckTp2";
    
    public const string CLIP_ATTACK_TP3 = "ClipEliteTrafficWrderAtckTp3";
    
    public const string CLIP_ATTACK_TP5 = "ClipEliteTrafficWrderAtckTp5";
    
    public const string CLIP_ATTACK_TP4_R = "ClipEliteTrafficWrderAtckTp4r";
    
    public const string CLIP_ATTACK_TP4_B = "ClipEliteTrafficWrderAtckTp4b";
    
    public const string CLIP_ATTACK_TP4_Y = "ClipEliteTrafficWrderAtckTp4y";
    
    public const string CLIP_ATTACK_TP4_A = "ClipEliteTrafficWrderAtckTp4rby";
    
    public const string CLIP_DEATH = "ClipEliteTrafficWrderDeath";
    
    public const string CLIP_TURN = "ClipEliteTrafficWrderTurn";
    
    public const string CLIP_WALK = "ClipEliteGuardianWalk";
    
    public const string CLIP_IDLE = "ClipEliteTrafficWrderIdle";

    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// Slot 0 holds IsMoving and slot 1 IsKeeping; the switch in initialization assigns them.
    /// </summary>
    private UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[2];
    
    private int curIndex = default;

    /// <summary>
    /// Opened and closed by the paired FuncEvent leap methods, and read by the motion through
    /// funcIsEnableLeap; enableFall works the same way for falls.
    /// </summary>
    private bool enableLeap;

    private bool enableFall;

    // ----------------------------------------------------------

    private void Awake()
    {
        // TransferFuncs
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    
    // TransferFuncs
    private void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;
        mobAnimtr = GetComponent<Animator>();
        // The health UI is optional. Without it scriptForHeathUI stays null,
        // EnableBossHpForScreenUI skips its work, and PlayDeathAnim skips hiding the bar.
        if (objForHeathUI != default(GameObject))
        {
            scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();
        }
        for (int i = 0; i != funcsAnimState.Length; i++)
        {
            switch(i)
            {
                case 0:
                    funcsAnimState[i] = IsMoving;
                    break;
                case 1:
                    funcsAnimState[i] = IsKeeping;
                    break;
            }
        }
        // Every recognized action type gets the same play, stop and clip-check delegates. Only the
        // roar also gets the muzzle getter, and if several roar actions exist, the last one
        // supplies funcShotBullet.
        for (int i = 0; i != mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitEliteTrfcWrdrLeap)
            {
                HitEliteTrfcWrdrLeap hit = mobCtrlr.mobActions[i] as HitEliteTrfcWrdrLeap;
                hit.funcPlayAttackAnim = PlayAttackAnim;
                hit.funcIsLoopOverClip = IsLoopOverClip;
                hit.funcStopAttackAnim = StopAttackAnim;
                hit.funcIsLoopingIdleAnim = IsLoopingClip;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteTrfcWrdrSwing)
            {
                HitEliteTrfcWrdrSwing hit = mobCtrlr.mobActions[i] as HitEliteTrfcWrdrSwing;
                hit.funcPlayAttackAnim = PlayAttackAnim;
                hit.funcIsLoopOverClip = IsLoopOverClip;
                hit.funcStopAttackAnim = StopAttackAnim;
                hit.funcIsLoopingIdleAnim = IsLoopingClip;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteTrfcWrdrRoar)
            {
                HitEliteTrfcWrdrRoar hit = mobCtrlr.mobActions[i] as HitEliteTrfcWrdrRoar;
                hit.funcPlayAttackAnim = PlayAttackAnim;
                hit.funcIsLoopOverClip = IsLoopOverClip;
                hit.funcStopAttackAnim = StopAttackAnim;
                hit.funcGetMuzzlePoint = GetMuzzlePoint;
                hit.funcIsLoopingIdleAnim = IsLoopingClip;
                funcShotBullet = hit.ShotBullet;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteTrfcWrdrDebuff)
            {
                HitEliteTrfcWrdrDebuff hit = mobCtrlr.mobActions[i] as HitEliteTrfcWrdrDebuff;
                hit.funcPlayAttackAnim = PlayAttackAnim;
                hit.funcIsLoopOverClip = IsLoopOverClip;
                hit.funcStopAttackAnim = StopAttackAnim;
                hit.funcIsLoopingIdleAnim = IsLoopingClip;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteTrfcWrdrFall)
            {
                HitEliteTrfcWrdrFall hit = mobCtrlr.mobActions[i] as HitEliteTrfcWrdrFall;
                hit.funcPlayAttackAnim = PlayAttackAnim;
                hit.funcIsLoopOverClip = IsLoopOverClip;
                hit.funcStopAttackAnim = StopAttackAnim;
                hit.funcIsLoopingIdleAnim = IsLoopingClip;
            }
        }
        // The 'as' cast yields null for any other move type, and the lines that follow dereference
        // it, so the move must be a MotionEliteTrfcWrdr.
        MotionEliteTrfcWrdr motionEliteTrfcWrdr = refInforms.getMobMove as MotionEliteTrfcWrdr;
        motionEliteTrfcWrdr.speedAccerlate = GetValueForMoveSpeed;
        funcGetAnimNumber = motionEliteTrfcWrdr.GetAnimNumber;
        motionEliteTrfcWrdr.turnAnimRunFunc = PlayTurnAnim;
        motionEliteTrfcWrdr.isOverTurnAnim = IsLoopingTurn;
        motionEliteTrfcWrdr.funcCheckCurClip = IsLoopingClip;
        motionEliteTrfcWrdr.funcIsEnableLeap = IsEnableLeap;
        motionEliteTrfcWrdr.funcIsEnableFall = IsEnableFall;
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += SettingStiffs;
        // Runs after the death hooks are registered. It sets HP to 3300 and subscribes the bar
        // refresh to hurt events, but only when the UI object exists.
        EnableBossHpForScreenUI();

        // Passes a 0.5 fade time and both Addressable music references; PlayDeathAnim later calls
        // FadeInSecondBGM with the same 0.5.
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM);
        // When facingRight is set, the located point sits one unit to the right of the current
        // position, so (4, 2) becomes (5, 2).
        if (facingRight)
        {
            refInforms.v_locatedPoint = refInforms.getCurPosition + Vector2.right;
        }
        // From here on every update runs TransferFuncsForUpdate; nothing resets curIndex.
        curIndex++;
        // The stick's damage figure comes from the stat's basicPower.
        scriptFopStick.SetDamageFigure(refInforms.getMobStat.basicPower);
    }

    // TransferFuncs
    private void TransferFuncsForUpdate()
    {
        // The motion returns a float, and the cast truncates it: 2.7 sets AnimNumber to 2.
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, (int)funcGetAnimNumber());
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    private void UpdateBossHpForScreenUI()
    {
        // Uses a fixed maximum of 3300, the same value written into curHp on enable, so the bar
        // starts full.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 3300);
    }

    private void EnableBossHpForScreenUI()
    {
        if (objForHeathUI != default(GameObject))
        {
            scriptForHeathUI.OnOffUI(true);
            // Overwrites any curHp the stat already had, but only when the health UI object is
            // present.
            refInforms.getMobStat.curHp = 3300;
            UpdateBossHpForScreenUI();
            refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;
        }
    }

    /// <summary>
    /// Uses the 0.5 horizontal speed threshold; at exactly 0.5 both IsKeeping and IsMoving return
    /// false.
    /// </summary>
    private bool IsKeeping()
    {
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.5f;
    }

    private bool IsMoving()
    {
        return Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.5f;
    }

    /// <summary>
    /// Does the same as PlayClip: it sets readyForAttack and writes the attack code to AtckNumber.
    /// StopAttackAnim and StopClip reset them to false and 0.
    /// </summary>
    private void PlayAttackAnim(int atckCode)
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, atckCode);
    }

    private void PlayTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, true);
    }

    private void PlayDeathAnim()
    {
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
        if (scriptForHeathUI != default(BossHealthUI))
        {
            scriptForHeathUI.OnOffUI(false);
        }
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    private void StopTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, false);
    }

    private void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 0);
    }

    private void StopDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }

    private void PlayClip(int _ClipNumber)
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, _ClipNumber);
    }

    private void StopClip()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 0);
    }

    private bool IsLoopingClip(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            return true;
        }

        return false;
    }

    private bool IsLoopOverClip(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            // A normalizedTime above 0.99 counts the named clip as finished; this check, unlike
            // IsLoopingTurn, changes no parameters.
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsLoopingAttack()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_ATTACK_TP1))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopAttackAnim();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks the turn and also clears readyForTurn once the clip passes 0.99, so the motion's poll
    /// is what ends the turn.
    /// </summary>
    private bool IsLoopingTurn()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_TURN))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopTurnAnim();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears readyForDeath when the death clip passes 0.99, then tells the collector that death
    /// playback is over.
    /// </summary>
    private bool IsLoopingOverDeath()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                StopDeathAnim();
                return true;
            }
        }

        return false;
    }

    private float GetValueForMoveSpeed()
    {
        return valueForMoveSpeed;
    }

    /// <summary>
    /// Casts to int and back to float, so the fraction is dropped: 2.7 becomes 2.0.
    /// </summary>
    private float GetAnimNumber()
    {
        return (int)funcGetAnimNumber();
    }

    private Vector2 GetMuzzlePoint()
    {
        return muzzleObject.transform.position;
    }

    private bool IsEnableLeap()
    {
        return enableLeap;
    }

    private bool IsEnableFall()
    {
        return enableFall;
    }

    // StiffManager
    private void SettingStiffs()
    {
        // Registers the body and its SpriteRenderer with MonsterStiffManager after death; the body
        // object needs that renderer.
        MonsterStiffManager.AssignMobStiff(bodytObject, bodytObject.GetComponent<SpriteRenderer>());
    }

    private void FuncEventTurnAnimEnd()
    {
        // Negates dirView and passes the pre-turn value to SetDirView on the parent; this turn
        // neither mirrors the local position nor sets a turn flag.
        int dirIntAfter = 0 - mobCtrlr.dirView;
        UnionFactorsEdit.SetDirView(mobCtrlr.dirView, gameObject.transform.parent.gameObject);
        mobCtrlr.dirView = dirIntAfter;
    }

    private void FuncEventLeapStart()
    {
        enableLeap = true;
    }

    private void FuncEventLeapEnd()
    {
        enableLeap = false;
    }

    private void FuncEventFallStart()
    {
        enableFall = true;
    }

    private void FuncEventFallEnd()
    {
        enableFall = false;
    }

    private void FuncEventBulletShot()
    {
        // Calls the roar's ShotBullet captured during initialization; with no roar action this
        // delegate is null.
        funcShotBullet();
    }

    private void FuncEventBanJump()
    {
        Vector2 muzzlelocate = GetMuzzlePoint();
        // Comparing sqrMagnitude with 64 means within 8 units and avoids a square root. For
        // example, a player 6 right and 5 up gives 36 + 25 = 61, which triggers the debuff. The
        // three ban events use the same test, each with a different DebuffController light and an
        // argument of 10.
        if ((UnionFactorRead.getPlayerPosition - muzzlelocate).sqrMagnitude < 64)
        {
            UnionFactorRead.player.GetComponent<DebuffController>().StartYellowLight(10);
        }
    }

    private void FuncEventBanShield()
    {
        Vector2 muzzlelocate = GetMuzzlePoint();
        if ((UnionFactorRead.getPlayerPosition - muzzlelocate).sqrMagnitude < 64)
        {
            UnionFactorRead.player.GetComponent<DebuffController>().StartBlueLight(10);
        }
    }

    private void FuncEventBanDash()
    {
        Vector2 muzzlelocate = GetMuzzlePoint();
        if ((UnionFactorRead.getPlayerPosition - muzzlelocate).sqrMagnitude < 64)
        {
            UnionFactorRead.player.GetComponent<DebuffController>().StartRedLight(10);
        }
    }

    private void FuncEventExplosionForItemDrop()
    {
        // Only mobStatCode 1102 spawns anything; every other code returns at once.
        if (refInforms.getMobStat.mobStatCode != 1102)
        {
            return;
        }
        // Queues two external effects: one at the current position for 2, and one at a fixed world
        // point for 2 with a delay of 1.5.
        StrMobExtrnEfc newStrEfc = new StrMobExtrnEfc()
        {
            code = 20100104,
            point = refInforms.getCurPosition,
            duration = 2f
        };
        MonsterEffectManager.RunExternalEfc(newStrEfc.code, newStrEfc);
        
        newStrEfc = new StrMobExtrnEfc()
        {
            code = 20100105,
            point = new Vector2(17.56f, -2.221f),
            duration = 2f,
            delay = 1.5f
        };
        MonsterEffectManager.RunExternalEfc(newStrEfc.code, newStrEfc);
    }
}
