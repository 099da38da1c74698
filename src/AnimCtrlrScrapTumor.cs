/*
 * Drives a boss's Animator, wires its scream and shot actions to animation delegates, and runs a
 * timer that drops hand projectiles at random path points. As in the other controller, a
 * dispatcher on the collector's funcsRunUpdate runs setup once and then the per-frame timer. Setup
 * also caches the recall functions of the actions, finds the minion and projectile containers by
 * name, and registers the death callbacks. Death start clears minions, flags projectiles, hides
 * the health UI and sweeps minions again after one second. The hp and intro handlers change shared
 * mob stats and the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Velsanix.Yellow.Others;

public class AnimCtrlrScrapTumor : MonoBehaviour
{
  /// <summary>
  /// Must be assigned before Awake reads refCollector.
  /// </summary>
  public MonsterController mobCtrlr;  //Inspector

    //Inspector
    [SerializeField] GameObject mouthTp1;
    [SerializeField] GameObject mouthTp2;
    [SerializeField] GameObject mouthTp3;
    /// <summary>
    /// Its allPathBlockList gives the spawn points for the hand projectiles and must not be empty.
    /// </summary>
    [SerializeField] GraphPathFindObjectController scriptForPlaceDmgbox;

    [SerializeField] GameObject objForHeathUI; //Inspector, 비활성시 Boss Scrap Turnmor 법칙을 기준으로
    BossHealthUI scriptForHeathUI;

    /// <summary>
    /// When set, setup jumps straight to the idle clip and the explosion effect is skipped.
    /// </summary>
    [SerializeField] bool skipIntro;
    [Header("BGM")]
    [SerializeField] UnityEngine.AddressableAssets.AssetReference mainBGM; 
    [SerializeField] UnityEngine.AddressableAssets.AssetReference environmentBGM;

    Animator mobAnimtr;
    MobAllRefObjectsCollect refInforms;
    /// <summary>
    /// Recall slots are filled from the actions during setup. Slot 2 can come from ScreamTp2 or
    /// ShotTp1, and slot 3 from ScreamTp3 or ShotTp2. Whichever comes later in mobActions wins. A
    /// slot left unset throws when its FuncEventRecall handler runs.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid funcRecallTp1;
    UnionFactorRead.UnionDelegateVoid funcRecallTp2;
    UnionFactorRead.UnionDelegateVoid funcRecallTp3;

    public Dictionary<int, string> allAttackClipsDictionary = new Dictionary<int, string>();
    const string PARAMETER_INTTYPE_01 = "AttackNumber";
    const string PARAMETER_INTTYPE_02 = "TypeNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_02 = "readyForAtck";
    public const string CLIP_SCREAM_TP1 = "ClipScrapTumorScreamTp1";
    public const string CLIP_SCREAM_TP2 = "ClipScrapTumorScreamTp2";
    public const string CLIP_SCREAM_TP3 = "ClipScrapTumorScreamTp3";
    public const string CLIP_DEATH = "ClipScrapTumorDeath";
    public const string CLIP_IDLE = "ClipScrapTumorIdle";
    public const string CLIP_Intro = "ClipScrapTumorIntro";

    /// <summary>
    /// Containers found by name in setup: children of tempForMob are minions and children of
    /// tempForBullet are projectiles. Both are nulled when the death clip ends.
    /// </summary>
    GameObject tempForMob;
    GameObject tempForBullet;

    /// <summary>
    /// Slot 0 is setup and slot 1 is per-frame; see curIndex.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// Set to 1 once, at the end of setup, so later calls never index past the array.
    /// </summary>
    int curIndex; //Index of funcions
    /// <summary>
    /// Seconds since the last hand drop.
    /// </summary>
    float curTimeToPlaceDmgBox;

    /// <summary>
    /// Taken from ScreamTp1 or ShotTp1, whichever comes later in mobActions.
    /// </summary>
    float damageForHand;

    //RUN in ENEMY COLLECTOR SCRIPT
    #region ENABLE& UPDATE & DISABLE
    void Awake()
    { //1. SET CalBack
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation; //assign
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate; //assign
        // All work runs from the collector's funcsRunUpdate; the first call runs setup.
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

        refInforms = mobCtrlr.refCollector; //2. SET Actions
        mobAnimtr = GetComponent<Animator>();
        if (objForHeathUI != null)
        {
            scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();
        }

        // Add throws on duplicate keys, so setup must run only once.
        allAttackClipsDictionary.Add(1, CLIP_SCREAM_TP1);
        allAttackClipsDictionary.Add(2, CLIP_SCREAM_TP2);
        allAttackClipsDictionary.Add(3, CLIP_SCREAM_TP3);

        // Muzzles: ScreamTp1 uses mouth 1, ScreamTp2 and ShotTp1 use mouth 2, and ScreamTp3 and
        // ShotTp2 use mouth 3. Only the scream actions get spawn-limit checks.
        for (int i = 0; i < mobCtrlr.mobActions.Length; i++)  {
            if (mobCtrlr.mobActions[i] is HitBossScrapTumorScreamTp1)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitBossScrapTumorScreamTp1;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcGetMuzzlePoint = GetPointMouthTp1;
                mobAct.funcStopAttackAnim = StopAtckClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                mobAct.funcIsLimitedForRecall = IsLimitedSpawnForScraps;
                funcRecallTp1 = mobAct.ReCallMonster;
                damageForHand = mobAct.GetDamageForHand();
            }
            else if (mobCtrlr.mobActions[i] is HitBossScrapTumorScreamTp2)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitBossScrapTumorScreamTp2;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcGetMuzzlePoint = GetPointMouthTp2;
                mobAct.funcStopAttackAnim = StopAtckClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                mobAct.funcIsLimitedForRecall = IsLimitedSpawnForCellDust;
                funcRecallTp2 = mobAct.ReCallMonster;
            }
            else if (mobCtrlr.mobActions[i] is HitBossScrapTumorScreamTp3)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitBossScrapTumorScreamTp3;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcGetMuzzlePoint = GetPointMouthTp3;
                mobAct.funcStopAttackAnim = StopAtckClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                mobAct.funcIsLimitedForRecall = IsLimitedSpawnForGreatDust;
                funcRecallTp3 = mobAct.ReCallMonster;
            }
            else if (mobCtrlr.mobActions[i] is HitBossScrapTumorShotTp1)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitBossScrapTumorShotTp1;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcGetMuzzlePoint = GetPointMouthTp2;
                mobAct.funcStopAttackAnim = StopAtckClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                funcRecallTp2 = mobAct.EmptyFunc;
                damageForHand = mobAct.GetDamageForHand();
            }
            else if (mobCtrlr.mobActions[i] is HitBossScrapTumorShotTp2)
            {
                var mobAct = mobCtrlr.mobActions[i] as HitBossScrapTumorShotTp2;
                mobAct.funcIsLoopingAnim = IsLoopingClip;
                mobAct.funcIsLoopOverAnim = IsLoopOverClip;
                mobAct.funcGetMuzzlePoint = GetPointMouthTp3;
                mobAct.funcStopAttackAnim = StopAtckClip;
                mobAct.funcPlayAttackAnim = PlayClip;  
                funcRecallTp3 = mobAct.EmptyFunc;
            }
        } //3. Fetch Reference for Vars
        // GameObject.Find returns null if no active object has that name. The spawn-limit checks
        // read tempForMob without a null guard, so it must be found.
        tempForMob = GameObject.Find("AllTemporaryMobs");
        tempForBullet = GameObject.Find("AllMobprojectiles");

        // Uses += so other death callbacks already registered still run.
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip; //4. SET CalBack Phase 2
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;

        if (skipIntro)
        {
            mobAnimtr.Play(CLIP_IDLE);
        }
        curIndex++; //5. Handle INDEX

    }
    void TransferFuncsForUpdate(){
        // The timer keeps counting during the intro and death clips. For example, at 0.016 s per
        // frame it passes 2 after about 125 frames, and right after the intro the first drop can
        // come on the first eligible frame.
        curTimeToPlaceDmgBox += Time.deltaTime;

        if (!IsLoopingClip(CLIP_Intro) && !IsLoopingClip(CLIP_DEATH) && curTimeToPlaceDmgBox > 2f) {
            curTimeToPlaceDmgBox = 0f;
            PlaceDmgBox();
        }

    }
    void TransferFuncsCombined(){

        funcsTransferToCtrlr[curIndex].Invoke();

    }

    #endregion

    #region CUSTOM CALLBACK
    void UpdateBossHpForScreenUI(){
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 900f);
    }
    /// <summary>
    /// Sweeps the minion container a second time, one second after death start. Unity stops the
    /// coroutine if this object is disabled.
    /// </summary>
    IEnumerator RunAfterDeath(){
        yield return new WaitForSeconds(1f);
        RemoveAllMobs();
    }
    /// <summary>
    /// Order: fade the BGM, clear minions, flag projectiles, set the death bool, hide the UI if
    /// present, then schedule the second sweep.
    /// </summary>
    void PlayDeathAnim(){
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
        RemoveAllMobs();
        RemoveAllBullet();
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);
        if (scriptForHeathUI != null)
        {
            scriptForHeathUI.OnOffUI(false);
        }
        StartCoroutine(RunAfterDeath()); 
    }
    /// <summary>
    /// With the containers nulled, later RemoveAllMobs and RemoveAllBullet calls return at once.
    /// </summary>
    void StopDeathAnim(){
        tempForBullet = null;
        tempForMob = null;
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, false);
        mobAnimtr.enabled = false;
    }
    /// <summary>
    /// readyForAtck is raised together with the attack number, and StopAtckClip resets both.
    /// </summary>
    void PlayClip(int _ClipNumber){
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, _ClipNumber);
    }
    void StopAtckClip(){
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
    }
    bool IsLoopingClip(string _name){
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_name)) 
        {
            return true;
        }
        return false; 
    }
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
    Vector2 GetPointMouthTp1(){
        return mouthTp1.transform.position;
    }
    Vector2 GetPointMouthTp2(){
        return mouthTp2.transform.position;
    }
        Vector2 GetPointMouthTp3(){
        return mouthTp3.transform.position;
    }
    /// <summary>
    /// The int Random.Range excludes its upper bound, so the index is 0 to Count-1; an empty list
    /// throws here. The point is then lowered by 0.1 to 0.5 units, so a path point of (3, 2) with
    /// 0.3 gives (3, 1.7).
    /// </summary>
    Vector2 GetPointForHandEntry(){
        var _rnd = Random.Range(0, scriptForPlaceDmgbox.allPathBlockList.Count);
        return scriptForPlaceDmgbox.allPathBlockList[_rnd].pathPoint + Vector2.down * Random.Range(0.1f, 0.5f);
    }
    /// <summary>
    /// Counts active children on the landable layer and returns true as soon as the count reaches 6
    /// (more than 5).
    /// </summary>
    bool IsLimitedSpawnForScraps(){
        var _curspawnCnt = 0;
        for (int i = 0; i < tempForMob.transform.childCount; i++)
        {
            if (tempForMob.transform.GetChild(i).gameObject.activeSelf && tempForMob.transform.GetChild(i).gameObject.layer == UnionFactorRead.getLayerNumberInforms.landable) _curspawnCnt++; 
            if (_curspawnCnt > 5) return true;           
        }
        return false;
    }
    bool IsLimitedSpawnForCellDust(){ //7떨어짐
        var _curspawnCnt = 0;
        for (int i = 0; i < tempForMob.transform.childCount; i++)
        {
            var _mobctrlr = tempForMob.transform.GetChild(i).GetComponent<MonsterController>();
            if (tempForMob.transform.GetChild(i).gameObject.activeSelf && _mobctrlr.mobIdentity.selectForBreed == 4) _curspawnCnt++; 
            // The limit is reached at 7 active minions with breed 4, which Tp2 recalls. Every child
            // needs a MonsterController, otherwise _mobctrlr is null.
            if (_curspawnCnt > 6) return true;           
        }
        return false;
    }
    bool IsLimitedSpawnForGreatDust(){ //3떨어짐
        var _curspawnCnt = 0;
        for (int i = 0; i < tempForMob.transform.childCount; i++)
        {
            var _mobctrlr = tempForMob.transform.GetChild(i).GetComponent<MonsterController>();
            if (tempForMob.transform.GetChild(i).gameObject.activeSelf && _mobctrlr.mobIdentity.selectForBreed == 6) _curspawnCnt++; 
            // This counts breed 6, the breed Tp3 recalls, and stops at 3.
            if (_curspawnCnt > 2) return true;           
        }
        return false;
    }
    /// <summary>
    /// Each child is passed to MobLevelStatCollect.RemoveMob; the null guard covers the state after
    /// StopDeathAnim.
    /// </summary>
    void RemoveAllMobs(){
        if (tempForMob == null) return;
        for (int i = 0; i < tempForMob.transform.childCount; i++)
        {
            MobLevelStatCollect.RemoveMob(tempForMob.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Projectiles are not removed here. Only children with PrjctBossScrapTumor get activeForDeath
    /// set, and all others are left alone.
    /// </summary>
    void RemoveAllBullet(){
        if (tempForBullet == null) return;
        for (int i = 0; i < tempForBullet.transform.childCount; i++)
        {
            PrjctBossScrapTumor scriptForTempBullet;
            if (tempForBullet.transform.GetChild(i).TryGetComponent<PrjctBossScrapTumor>(out scriptForTempBullet)){
                scriptForTempBullet.activeForDeath = true;
            }            
        }
    }
    void PlaceDmgBox(){
        Vector2 _dirResult;
        // A value above 0 sends the projectile right; 0 or below sends it left.
        var _randNum = Random.Range(-0.1f, 0.1f);
        if (_randNum > 0) _dirResult = Vector2.right;
        else _dirResult = Vector2.left;

        // targetPoint gets a unit direction, not a position; the damage comes from the cached
        // damageForHand.
        StrMobExtrnPrjc _BossTruBulletExtrnStat = new StrMobExtrnPrjc{
            code = 16100601,
            duration = 4.5f,
            startPoint = GetPointForHandEntry(),
            targetPoint = _dirResult,
            punchPower = 5f,
            damage = damageForHand
        };
        MonsterPrjctManager.ShotPrjc(_BossTruBulletExtrnStat.code, _BossTruBulletExtrnStat);
    }
    /// <summary>
    /// Throws NullReferenceException if setup never filled this slot.
    /// </summary>
    void FuncEventRecallTp1(){
        funcRecallTp1();
    }
    void FuncEventRecallTp2(){
        funcRecallTp2();
    }
    void FuncEventRecallTp3(){
        funcRecallTp3();
    }
    void FuncEventInpectHp(){
        // Exact float match: when hp has landed on the floor, both the hp and the floor drop to
        // -1.
        if (refInforms.getMobStat.minHpPermitted == refInforms.getMobStat.curHp)
        {
            refInforms.getMobStat.minHpPermitted = -1;
            refInforms.getMobStat.curHp = -1f;
        }
    }
    /// <summary>
    /// Does nothing without objForHeathUI. Hp is reset to 900 unless it already equals the floor.
    /// Each call adds one more subscription to funcsRunWhenHurtStart, then refreshes the UI once.
    /// </summary>
    void FuncEventRunOnIntroOver(){
        if (objForHeathUI != null)
        {
            SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
            SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM);
            scriptForHeathUI.OnOffUI(true);
            if (refInforms.getMobStat.curHp != refInforms.getMobStat.minHpPermitted)
            refInforms.getMobStat.curHp = 900f;
            refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;
            UpdateBossHpForScreenUI();
        }
    }

    /// <summary>
    /// The effect is placed one unit left of and one unit above mouth 1.
    /// </summary>
    void FuncEventExplosionForItemDrop(){
        if (skipIntro) return;
        StrMobExtrnEfc _BossExplosionEffectStat = new StrMobExtrnEfc{
            code = 20100101,
            point = (Vector2)mouthTp1.transform.position + Vector2.left + Vector2.up,
            duration = 2f
        };
        MonsterEffectManager.RunExternalEfc(_BossExplosionEffectStat.code, _BossExplosionEffectStat);
    }
    #endregion
}
