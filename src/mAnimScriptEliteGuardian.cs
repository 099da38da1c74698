/*
 * Drives the Animator of an elite guardian boss and connects it, through delegates, to its attack
 * actions, its movement script and the shared death handling. On the first controller update it
 * gathers references and hands its clip control and query methods to each matching action in the
 * controller's action list and to the movement script. That same first update also shows the boss
 * health bar and switches background music. Every later update picks a motion state from
 * horizontal velocity and writes the movement script's animation number to the Animator. Actions
 * request clips by number and poll clip names and normalized time to learn when a clip is playing
 * or finished. Animation events call back into the actions to fire shots, spawn projectiles, flip
 * facing and start death effects.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;

public class mAnimScriptEliteGuardian : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, which subscribes to its refCollector.funcsRunUpdate straight
    /// away.
    /// </summary>
    public MonsterController mobCtrlr;
    /// <summary>
    /// Handed to the movement script as its speedAccerlate source through GetValueForMoveSpeed.
    /// </summary>
    public float valueForMoveSpeed;

    [SerializeField] private GameObject muzzleEfcObjectTp1;
    [SerializeField] private GameObject muzzleEfcObjectTp2;
    [SerializeField] private GameObject muzzleEfcObjectTp3;
    [SerializeField] private GameObject handObject;
    [SerializeField] private GameObject muzzleEfcObjectTp4;
    [SerializeField] private GameObject handObjectTp4;
    /// <summary>
    /// After death each entry is passed, with its own SpriteRenderer, to
    /// MonsterStiffManager.AssignMobStiff.
    /// </summary>
    [SerializeField] private GameObject[] ObjectsForSprite;
    [SerializeField] private GameObject gunObjectForAngle;
    [SerializeField] private GameObject objForHeathUI;

    /// <summary>
    /// Given to AudioManager.FadeOutSecondBGM once, during the first update.
    /// </summary>
    [Header("BGM")]
    [SerializeField]
    private AssetReference mainBGM;
    [SerializeField]
    private AssetReference environmentBGM;

    private BossHealthUI scriptForHeathUI;
    private Animator mobAnimtr;
    private MobAllRefObjectsCollect refInforms;
    private MotionStatueFrivo mobMove;

    /// <summary>
    /// Two-step dispatch table read with curIndex: slot 0 runs the one-time setup and slot 1 the
    /// per-update work.
    /// </summary>
    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];
    /// <summary>
    /// State predicates whose array index is the state number that StateVarianceDetector stores in
    /// animNumber.
    /// </summary>
    private UnionFactorRead.UnionDelegateBool[] funcsAnimState = new UnionFactorRead.UnionDelegateBool[2];

    /// <summary>
    /// Supplied by the movement script; its float result is truncated to int before reaching the
    /// Animator.
    /// </summary>
    private UnionFactorRead.UnionDelegateFloat funcGetAnimNumber;
    private UnionFactorRead.UnionDelegateVoid funcShotForAtckTp2;
    private UnionFactorRead.UnionDelegateVoid funcShotForAtckTp4;
    private UnionFactorRead.UnionDelegateVoid funcRunForAtckTp5;

    /// <summary>
    /// Starts at 0 and is raised once, at the end of setup, so every later update runs slot 1.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Index of the last state predicate that matched in StateVarianceDetector.
    /// </summary>
    private int animNumber;

    /// <summary>
    /// Animator parameter names; they must match the parameters defined in the Animator controller.
    /// </summary>
    private const string PARAMETER_INTTYPE_01 = "AnimNumber";
    private const string PARAMETER_INTTYPE_02 = "AttackNumber";
    private const string PARAMETER_BOOLTYPE_01 = "readyForAttack";
    private const string PARAMETER_BOOLTYPE_02 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_03 = "readyForTurn";

    /// <summary>
    /// State names checked with IsName against layer 0; they are public so action scripts can pass
    /// them to the polling methods.
    /// </summary>
    public const string CLIP_ATTACK_TP1 = "ClipEliteGuardianAtckTp1";
    public const string CLIP_ATTACK_TP2 = "ClipEliteGuardianAtckTp2";
    public const string CLIP_ATTACK_TP3 = "ClipEliteGuardianAtckTp3";
    public const string CLIP_ATTACK_TP4 = "ClipEliteGuardianAtckTp4";
    public const string CLIP_ATTACK_TP5 = "ClipEliteGuardianAtckTp5";
    public const string CLIP_DEATH = "ClipEliteGuardianDeath";
    public const string CLIP_TURN = "ClipEliteGuardianTurn";
    public const string CLIP_WALK = "ClipEliteGuardianWalk";
    public const string CLIP_IDLE = "ClipEliteGuardianIdle";

    /// <summary>
    /// Only registers the dispatcher here; references are resolved on the first controller update,
    /// once the collector is expected to be filled.
    /// </summary>
    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    /// <summary>
    /// One-time setup: the actions and the movement script can only use the clip methods after this
    /// has run.
    /// </summary>
    private void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;
        mobAnimtr = GetComponent<Animator>();
        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        // Order matters: StateVarianceDetector scans from the last index down, so IsKeeping at 1
        // is tested before IsMoving at 0.
        for (int i = 0; i < funcsAnimState.Length; i++)
        {
            switch (i)
            {
                case 0:
                    funcsAnimState[i] = IsMoving;
                    break;
                case 1:
                    funcsAnimState[i] = IsKeeping;
                    break;
            }
        }
        #region Ref of MobActions
        // Each recognised action type gets only the delegates it uses; an action of none of these
        // types is left as it is. If two actions share a type, the later one's shot delegate
        // replaces the stored one.
        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)
        {
            if (mobCtrlr.mobActions[i] is HitEliteGuardianDrill)
            {
                HitEliteGuardianDrill refScript = mobCtrlr.mobActions[i] as HitEliteGuardianDrill;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopClip;
                refScript.funcIsLoopOverClip = IsLoopOverClip;
                refScript.funcIsLoopingClip = IsLoopingClip;
                refScript.funcGetIsMuzzleActive = GetIsActiveMuzzleForAtckTp1;
                refScript.funcGetMuzzlePoint = GetPositionMuzzleForAtckTp1;
                refScript.funcSetRotationForGun = SetRotationGunForAtckTp1;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteGuardianWalk)
            {
                HitEliteGuardianWalk refScript = mobCtrlr.mobActions[i] as HitEliteGuardianWalk;
                refScript.funcAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopClip;
                refScript.getAnimNumber = GetAnimNumber;
                refScript.funcIsLoopingClip = IsLoopingClip;
                refScript.funcGetMuzzlePoint = GetPositionMuzzleForAtckTp2;
                refScript.funcGetMuzzleRotation = GetRotationMuzzleForAtckTp2;
                funcShotForAtckTp2 = refScript.ShotBullet;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteGuardianSpread)
            {
                HitEliteGuardianSpread refScript = mobCtrlr.mobActions[i] as HitEliteGuardianSpread;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopClip;
                refScript.funcIsLoopOverClip = IsLoopOverClip;
                refScript.funcIsLoopingClip = IsLoopingClip;
                refScript.funcGetMuzzlePoint = GetPositionMuzzleForAtckTp3;
                refScript.funcGetIsMuzzleActive = GetIsActiveMuzzleForAtckTp3;
                refScript.funcGetHandPoint = GetPositionHandObjectTp3;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteGuardianCatch)
            {
                HitEliteGuardianCatch refScript = mobCtrlr.mobActions[i] as HitEliteGuardianCatch;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopClip;
                refScript.funcIsLoopOverClip = IsLoopOverClip;
                refScript.funcGetIsHandActive = GetIsActiveHandOBForAtckTp4;
                refScript.funcGetMuzzlePoint = GetPositionMuzzleForAtckTp4;
                refScript.funcGetHandPoint = GetPositionHandObjectTp4;
                funcShotForAtckTp4 = refScript.ShotBullet;
            }
            else if (mobCtrlr.mobActions[i] is HitEliteGuardianShock)
            {
                HitEliteGuardianShock refScript = mobCtrlr.mobActions[i] as HitEliteGuardianShock;
                refScript.funcPlayAttackAnim = PlayClip;
                refScript.funcStopAttackAnim = StopClip;
                refScript.funcIsLoopOverClip = IsLoopOverClip;
                refScript.funcIsLoopingClip = IsLoopingClip;
                // Added with += rather than assigned, so any handlers already on this delegate
                // stay in place.
                refScript.funcIsActiveTurn += IsCheckParameterForTurn;
                funcRunForAtckTp5 = refScript.RunShock;
            }
        }
        #endregion
        // The movement script is read through an as cast to MotionEliteGuardian, and its members
        // are then set directly.
        MotionEliteGuardian refMobMove = refInforms.getMobMove as MotionEliteGuardian;
        refMobMove.speedAccerlate = GetValueForMoveSpeed;
        funcGetAnimNumber = refMobMove.GetAnimNumber;
        refMobMove.turnAnimRunFunc = PlayTurnAnim;
        refMobMove.isOverTurnAnim = IsLoopingTurn;
        refMobMove.funcCheckCurClip = IsLoopingClip;
        // Death hooks: the first polls for the end of the death clip, the second starts it, the
        // third runs after death.
        refInforms.funcsIsLoopOverDeathClip += IsLoopingOverDeath;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += SettingStiffs;

        // Runs after the delegates are in place, so the health bar is set and subscribed before
        // any hurt event can arrive.
        EnableBossHpForScreenUI();
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM);

        // Switches TransferFuncsCombined to the per-update slot from the next call on.
        curIndex++;

    }

    private void TransferFuncsForUpdate()
    {
        StateVarianceDetector();
        // The float from the movement script is cast to int. For example, 2.7 becomes 2 in the
        // AnimNumber parameter.
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, (int)funcGetAnimNumber());
    }

    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    #region For Screen UI
    private void UpdateBossHpForScreenUI()
    {
        // The second argument is a fixed 5000, the same value EnableBossHpForScreenUI writes into
        // curHp.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 5000);
    }

    private void EnableBossHpForScreenUI()
    {
        scriptForHeathUI.OnOffUI(true);
        // Overwrites the stat's current HP, so the bar starts at 5000 out of 5000 whatever the
        // stat held before.
        refInforms.getMobStat.curHp = 5000.0f;
        UpdateBossHpForScreenUI();
        // From here on, every hurt event refreshes the bar.
        refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;

    }
    #endregion

    #region Conditions for ClipAnim Keeping or Moving
    private bool IsKeeping()
    {
        // Uses a 0.5 threshold on absolute horizontal velocity. At exactly 0.5 neither this nor
        // IsMoving is true.
        return (Mathf.Abs(refInforms.getMobRigid.velocity.x) < 0.5f);
    }

    private bool IsMoving()
    {
        return (Mathf.Abs(refInforms.getMobRigid.velocity.x) > 0.5f);
    }

    /// <summary>
    /// Returns at the first true predicate from the highest index down. For example, velocity.x =
    /// -0.2 makes IsKeeping (index 1) true, so animNumber becomes 1. At exactly ±0.5 nothing
    /// matches and animNumber keeps its previous value.
    /// </summary>
    private bool StateVarianceDetector()
    {
        for (int i = funcsAnimState.Length - 1; i > -1; i--)
        {
            if (funcsAnimState[i]())
            {
                animNumber = i;
                return true;
            }
        }
        return false;
    }
    #endregion

    private void PlayAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
    }

    private void PlayTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, true);
    }

    private void PlayDeathAnim()
    {
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
        scriptForHeathUI.OnOffUI(false); 

        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
    }

    private void StopTurnAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_03, false);
    }

    private void StopAttackAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
    }

    private void StopDeathAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
    }


    /// <summary>
    /// Sets readyForAttack together with the clip number; StopClip clears both, writing 0 as the
    /// clip number.
    /// </summary>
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

    /// <summary>
    /// Checks only the current state on layer 0, by state name.
    /// </summary>
    private bool IsLoopingClip(string _clipName)
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clipName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// normalizedTime counts whole loops, so once the named state passes 0.99 of its first cycle
    /// this stays true until the state changes.
    /// </summary>
    private bool IsLoopOverClip(string _clipName)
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

    /// <summary>
    /// Same end test as IsLoopOverClip for the first attack, but it also clears readyForAttack when
    /// the clip is done.
    /// </summary>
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
    /// Polled by the movement script; clearing readyForTurn at the end keeps the turn state from
    /// being requested again.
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
    /// Polled through the collector's death hook; it also clears readyForDeath once the death clip
    /// nears its end.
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

    #region Functions for Managing MobActions Ingame
    private bool GetIsActiveMuzzleForAtckTp1()
    {
        // Uses activeSelf, so only the muzzle object's own flag counts. The other two checks use
        // activeInHierarchy and also depend on the parents.
        if (muzzleEfcObjectTp1.activeSelf)
            return true;
        return false;
    }

    private bool GetIsActiveMuzzleForAtckTp3()
    {
        if (muzzleEfcObjectTp3.activeInHierarchy)
            return true;
        return false;
    }

    private bool GetIsActiveHandOBForAtckTp4()
    {
        if (handObjectTp4.activeInHierarchy)
            return true;
        return false;
    }

    /// <summary>
    /// Lets the shock action see whether a turn has been requested and not yet finished.
    /// </summary>
    private bool IsCheckParameterForTurn()
    {
        return mobAnimtr.GetBool(PARAMETER_BOOLTYPE_03);
    }

    private Vector2 GetPositionMuzzleForAtckTp1()
    {
        // The cast to Vector2 drops the z coordinate of the world position.
        return (Vector2)muzzleEfcObjectTp1.transform.position;
    }

    private void SetRotationGunForAtckTp1(Vector3 _rotation)
    {
        // Sets local angles, so the rotation is relative to the gun's parent.
        gunObjectForAngle.transform.localEulerAngles = _rotation;
    }

    private Vector2 GetPositionMuzzleForAtckTp2()
    {
        return (Vector2)muzzleEfcObjectTp2.transform.position;
    }

    private Vector3 GetRotationMuzzleForAtckTp2()
    {
        return muzzleEfcObjectTp2.transform.localEulerAngles;
    }

    private Vector2 GetPositionMuzzleForAtckTp3()
    {
        return (Vector2)muzzleEfcObjectTp3.transform.position;
    }

    private Vector2 GetPositionHandObjectTp3()
    {
        return (Vector2)handObject.transform.position;
    }

    private Vector2 GetPositionMuzzleForAtckTp4()
    {
        return (Vector2)muzzleEfcObjectTp4.transform.position;
    }

    private Vector2 GetPositionHandObjectTp4()
    {
        return (Vector2)handObjectTp4.transform.position;
    }
    #endregion


    private float GetValueForMoveSpeed()
    {
        return valueForMoveSpeed;
    }

    /// <summary>
    /// Given to the walk action. It truncates the movement script's value to an integer but returns
    /// it as a float.
    /// </summary>
    private float GetAnimNumber()
    {
        return (int)funcGetAnimNumber();
    }

    /// <summary>
    /// Runs after death through funcsRunAfterDeath.
    /// </summary>
    private void SettingStiffs()
    {
        for (int i = 0; i < ObjectsForSprite.Length; i++)
        {
            MonsterStiffManager.AssignMobStiff(ObjectsForSprite[i], ObjectsForSprite[i].GetComponent<SpriteRenderer>());
        }
    }

    #region EliteGuardian FuncsForClip Action
    /// <summary>
    /// Animation event at the end of the turn clip. It passes the old dirView to SetDirView, then
    /// stores the negated value. For example, with dirView 1 it calls SetDirView(1, parent) and
    /// dirView becomes -1.
    /// </summary>
    private void FuncEventTurnAnimEnd()
    {
        int newDirView = -mobCtrlr.dirView;
        UnionFactorsEdit.SetDirView(mobCtrlr.dirView, gameObject.transform.parent.gameObject);
        mobCtrlr.dirView = newDirView;
    }

    /// <summary>
    /// Animation event during the turn: fires two projectiles from 2 units above the boss. Each
    /// aims at the current target plus its own random offset in [-1, 1] on both axes, with damage
    /// 18 × basicPower.
    /// </summary>
    private void FuncEventTurnAnim()
    {
        Vector2 randPos = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));

        StrMobExtrnPrjc mobEliteGuardianTurnPrjc = new StrMobExtrnPrjc()
        {
            code = 1103101,
            damage = 1 * 18 * refInforms.getMobStat.basicPower,
            Speed = 9f,
            startPoint = (Vector2)transform.position + Vector2.up * 2f,
            targetPoint = refInforms.getCurTargetPosition + randPos
        };

        MonsterPrjctManager.ShotPrjc(mobEliteGuardianTurnPrjc.code, mobEliteGuardianTurnPrjc);

        randPos = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));
        mobEliteGuardianTurnPrjc = new StrMobExtrnPrjc()
        {
            code = 1103101,
            damage = 1 * 18 * refInforms.getMobStat.basicPower,
            Speed = 9f,
            startPoint = (Vector2)transform.position + Vector2.up * 2f,
            targetPoint = refInforms.getCurTargetPosition + randPos
        };

        MonsterPrjctManager.ShotPrjc(mobEliteGuardianTurnPrjc.code, mobEliteGuardianTurnPrjc);
    }

    /// <summary>
    /// Animation event forwarders: each calls the delegate taken from the matching action during
    /// setup.
    /// </summary>
    private void FuncEventAtckTp2Anim()
    {
        funcShotForAtckTp2();
    }

    private void FuncEventAtckTp4Anim()
    {
        funcShotForAtckTp4();
    }

    private void FuncEventAtckTp5Anim()
    {
        funcRunForAtckTp5();
    }

    /// <summary>
    /// Death animation event: starts one effect at the boss's current position, then a second at a
    /// fixed world point, which also has a delay set.
    /// </summary>
    private void FuncEventExplosionForItemDrop()
    {
        StrMobExtrnEfc eliteGuardianExp = new StrMobExtrnEfc()
        {
            code = 20100104,
            point = refInforms.getCurPosition,
            duration = 2.0f
        };
        MonsterEffectManager.RunExternalEfc(eliteGuardianExp.code, eliteGuardianExp);

        eliteGuardianExp = new StrMobExtrnEfc()
        {
            code = 20100106,
            point = new Vector2(17.56f, -1.62f),
            duration = 2.0f,
            delay = 1.5f
        };
        MonsterEffectManager.RunExternalEfc(eliteGuardianExp.code, eliteGuardianExp);
    }
    #endregion
}
