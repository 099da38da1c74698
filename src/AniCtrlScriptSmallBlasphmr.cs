/*
 * Drives this enemy's Animator and hands animation queries and controls to the monster's action
 * objects as delegates. Awake subscribes a dispatcher to the collector's funcsRunUpdate. Its first
 * call runs one-time setup, which raises curIndex so that every later call runs the per-frame
 * health check instead. Setup wires the action delegates, copies laser values into both damage
 * boxes and registers the death callbacks. Death starts by setting a bool parameter, and the
 * death-clip-over query later disables the Animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class AniCtrlScriptSmallBlasphmr : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, because Awake reads refCollector from it.
    /// </summary>
    public MonsterController mobCtrlr;  //Inspector
    [SerializeField] GameObject objForHeathUI; //Inspector, 비활성시 Boss Scrap Turnmor 법칙을 기준으로
    [SerializeField] GameObject objForAttackTp1;
    [SerializeField] DmgBoxSmallBlasphrLaser scriptForLaserTp1;
    [SerializeField] DmgBoxSmallBlasphrLaser scriptForLaserTp2;

    BossHealthUI scriptForHeathUI;

    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;

    public Dictionary<int, string> allAttackClipsDictionary = new Dictionary<int, string>();
    /// <summary>
    /// Int parameter for PlayClip and StopAtckClip: 0 means no attack, and 1 or 2 picks an attack.
    /// </summary>
    const string PARAMETER_INTTYPE_01 = "AtckNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    public const string CLIP_ATTACK_TP1 = "ClipSmallBlasphrAtckTp1";
    public const string CLIP_ATTACK_TP2 = "ClipSmallBlasphrAtckTp2";
    public const string CLIP_DEATH = "ClipSmallBlasphrDeath";
    public const string CLIP_IDLE = "ClipSmallBlasphrIdle";

    /// <summary>
    /// Slot 0 is one-time setup and slot 1 is the per-frame check; curIndex picks the slot.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// Starts at 0 and setup raises it to 1 exactly once; any further increment would make
    /// TransferFuncsCombined index past this two-slot array.
    /// </summary>
    int curIndex; //Index of funcions

    //RUN in ENEMY COLLECTOR SCRIPT
    #region ENABLE& UPDATE & DISABLE
    void Awake()
    { //1. SET CalBack
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation; //assign
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate; //assign
        // All work runs when the collector invokes funcsRunUpdate, not in Unity's own Update.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined; //assign
    }

    void OnDestroy()
    {
        allAttackClipsDictionary.Clear();
        allAttackClipsDictionary = null;
        for (int i = 0; i < funcsTransferToCtrlr.Length; i++)
        {
            funcsTransferToCtrlr[i] = null;
        }
        funcsTransferToCtrlr = null;
    }

    void TransferFuncsForInitialzation(){

        // refInforms and mobAnimtr are set only here, so no other handler may run before the first
        // dispatch.
        refInforms = mobCtrlr.refCollector; //2. SET Actions
        mobAnimtr = GetComponent<Animator>();
        if (objForHeathUI != null)
        {
            scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();
        }

        // Dictionary.Add throws on a duplicate key, so setup must run once per instance; curIndex
        // ensures this.
        allAttackClipsDictionary.Add(1, CLIP_ATTACK_TP1);
        allAttackClipsDictionary.Add(2, CLIP_ATTACK_TP2);

        // Actions are matched by concrete type. Both shot types get the same delegates and the
        // same muzzle object. Only Tp1 feeds the lasers, so if Tp1 appears twice, the later one
        // wins.
        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)  {
            if (mobCtrlr.mobActions[i] is HitSmallBlasphemerShotTp1)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitSmallBlasphemerShotTp1;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                mobAct.funcStopAttackAnim = StopAtckClip;   
                mobAct.funcGetMuzzlePoint = GetPointForAtckTp1; 
                scriptForLaserTp1.damage = mobAct.GetLaserDamage();
                scriptForLaserTp2.damage = mobAct.GetLaserDamage(); 
                // The tick delay, not a separate value, goes into both lasers' knockBack field.
                scriptForLaserTp1.knockBack = mobAct.GetTickDelay();
                scriptForLaserTp2.knockBack = mobAct.GetTickDelay();             
            }
            else if (mobCtrlr.mobActions[i] is HitSmallBlasphemerShotTp2)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitSmallBlasphemerShotTp2;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                mobAct.funcStopAttackAnim = StopAtckClip;    
                mobAct.funcGetMuzzlePoint = GetPointForAtckTp1;            
            }
        } //3. Fetch Reference for Vars

        // Uses += so that callbacks other subscribers already added keep running.
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip; //4. SET CalBack Phase 2
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        curIndex++; //5. Handle INDEX

    }
    void TransferFuncsForUpdate(){
        // While the idle clip is current and hp is exactly 0.1, hp and the hp floor are both
        // forced to -1 and death starts.
        if (refInforms.getMobStat.curHp == 0.1f && IsLoopingClip(CLIP_IDLE))
        {
            refInforms.getMobStat.minHpPermitted = -1;
            refInforms.getMobStat.curHp = -1f;
            PlayDeathAnim();
        }

    }
    void TransferFuncsCombined(){
        funcsTransferToCtrlr[curIndex].Invoke();
    }
    #endregion

    #region CUSTOM CALLBACK
    void UpdateBossHpForScreenUI(){
        // scriptForHeathUI is set only when objForHeathUI was assigned, so it must be non-null
        // here.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 900f);
    }
    void PlayDeathAnim(){
 
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);

    }
    /// <summary>
    /// Disabling the Animator freezes the last pose. This runs only from IsLoopOverDeathClip.
    /// </summary>
    void StopDeathAnim(){
 
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        mobAnimtr.enabled = false;

    }
    void PlayClip(int _ClipNumber){
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, _ClipNumber);
    }
    void StopAtckClip(){
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }
    /// <summary>
    /// Checks only the current state on layer 0.
    /// </summary>
    bool IsLoopingClip(string _name){
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_name)) 
        {
            return true;
        }
        return false; 
    }
    /// <summary>
    /// normalizedTime grows by 1 per loop, so 0.5 is halfway and 1.2 is past the first loop. The
    /// check is therefore true from the last 1% of the first pass onward.
    /// </summary>
    bool IsLoopOverClip(string _name){
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_name)) 
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f) 
            {
                return true; 
            }    
        }
        return false; 
    }
    /// <summary>
    /// The first time this returns true, it also calls StopDeathAnim.
    /// </summary>
    bool IsLoopOverDeathClip(){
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

    Vector2 GetPointForAtckTp1(){
        return objForAttackTp1.transform.position;
    }
    void FuncEventInpectHp(){
        // Exact float match: for example, a floor of 0.1 and hp of 0.1 both become -1.
        if (refInforms.getMobStat.minHpPermitted == refInforms.getMobStat.curHp)
        {
            refInforms.getMobStat.minHpPermitted = -1;
            refInforms.getMobStat.curHp = -1f;
        }
    }
    #endregion
}
