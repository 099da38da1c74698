/*
 * Runs the first phase of a two-sided boss. It connects the attack scripts in the controller's
 * action list to this object's Animator, switches the boss between a right and a left idle state,
 * and opens an attack window for each side. It also spawns blocking and time-slow objects and
 * starts the death animation. Awake hooks TransferFuncsCombined onto the collector's update event:
 * the first call runs the one-time setup, and every later call runs the per-frame logic. Attack
 * scripts never touch the Animator themselves; they get delegates to play, stop and poll clips and
 * to read each side's permission flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//보스 시작 애니메이션이 어느정도 무르익은 상태
//이 애니메이션 스크립트는 등을 보이는 우측 보스에 대한 컨트롤을 하는 스크립팅



public class AniCtrlScriptBlasp1st : MonoBehaviour
{
    //보스 전반 부 로직에 대한 총괄
    #region  Variables for Controllers
    // 애니메이션 컨트롤 스크립트 뿐만 아니라
    // 보스 공격에 대한 스크립트 또한 추가
    [Header("Attack Controllers")]
    // Inpector 창에서 사용자가 직접 에너미 컨트롤러 컴포넌트를 등록하기
    public MonsterController mobController;

    #endregion 

    [SerializeField]
    private Animator mainRBodyAnimtor;
    
    [SerializeField]
    private Animator mainLBodyAnimtor;

    [SerializeField]
    private GameObject mainRBodyObject;

    /// <summary>
    /// Only this left body's position is read here: GnrationBlockAttack measures from it to the
    /// player.
    /// </summary>
    [SerializeField]
    private GameObject mainLBodyObject;

    /// <summary>
    /// Source objects copied into a HitBoss1stBlaspDropTp2's bulletsBox by ConnectWreckageObject,
    /// so this array must be at least as long as that one.
    /// </summary>
    public GameObject[] BulletsWreckage;

    // 보스 체력 다운에 대한 액션
    [SerializeField]
    private GameObject objForHeathUI;

    // 타입스톱 이벤트 처리 시 등장하는 좌표 제외
    [SerializeField]
    private GameObject objForPlatForms;

    #region Variables for Few Function Transfer 
    /// <summary>
    /// Two-step dispatch table: slot 0 holds the setup method and slot 1 the per-frame method, and
    /// curFuncsIndex picks the slot.
    /// </summary>
    delegate void delegateFuncsConnectEvent();
    
    // 준비 작업 시행 코드들을 인덱서로 조정
    delegateFuncsConnectEvent[] funcsTransferToController = new delegateFuncsConnectEvent[2];

    UnionFactorRead.UnionDelegateVoid[] funcsDisableThunderBullet = new UnionFactorRead.UnionDelegateVoid[5];

    /// <summary>
    /// These three stay null unless mobActions contains a HitBoss1stBlaspDropTp2, and the wreckage
    /// forwarders below call them without a check.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid funcDropWreckages;

    UnionFactorRead.UnionDelegateVoid funcRiseWreckages;

    UnionFactorRead.UnionDelegateVoid funcInitWreckages;

    //삽입된 인덱서를 갱신하기 위해
    private int curFuncsIndex = 0;
    
    //공격번호에 대응되는 클립을 반환하기 위해 
    Dictionary<int , string > dictionaryAttackClips = new Dictionary<int, string>();


    // 아래 조건에 대한 시행 코드들을 Update(//)
    // 각각의 지속시간 만큼 타이머 변수에 Time.deltaTime갱신 + 5초가 되는 시작 시점부터 공격이 가능하게끔 참인 조건 추가
    private bool isAtckRAllowed = false;
    /// <summary>
    /// Each side's flag is true only while that side's idle state has lasted under 5 seconds. The
    /// attack scripts poll them through getRAttackAllow and getLAttackAllow.
    /// </summary>
    private bool isAtckLAllowed = false;

    /// <summary>
    /// Set while the right idle has run out; the two blocks then spawn once the following left idle
    /// passes 3 seconds.
    /// </summary>
    private bool ischargeBlockForm = false;
    /// <summary>
    /// Starts true, so the very first right idle spawns the time-slow objects after 3 seconds;
    /// later it is re-armed when a left idle runs out.
    /// </summary>
    private bool ischargeSlowForm = true;

    /// <summary>
    /// Seconds spent in the current idle state of each side. Each is reset to 0 near the end of the
    /// transition clip that leads into that side.
    /// </summary>
    private float remainTimeForRight;
    private float remainTimeForLeft;
    private float keepTime;

    #endregion

    #region Variables for Behaviours
    [HeaderAttribute("BGM")]
    [SerializeField]
    private UnityEngine.AddressableAssets.AssetReference mainBGM;

    [SerializeField]
    private UnityEngine.AddressableAssets.AssetReference environmentBGM;

    /// <summary>
    /// Taken from this same GameObject during setup; every state check below reads layer 0 of it.
    /// </summary>
    private Animator mainAnimtor;

    private MobAllRefObjectsCollect refInforms;

    private MobAttackCollect[] mainAttacks;

    private BulletPannelBlasp panelScript;
    
    /// <summary>
    /// Two blocking objects and eight time-slow objects, created inactive during setup and
    /// repositioned on each spawn.
    /// </summary>
    private GameObject[] formForAttackBlock;

    private GameObject[] formForTimeSlow;
    
    private GraphPathFindObjectController pathBoxScript;

    private BossHealthUI scriptForHeathUI;

    private HitBoss1stBlaspThunder thunderDrop;

    private HitBoss1stBlaspTimeThunder thunderDropWithTimeStop;

    private HitBoss1stBlaspHoleShot bckhShot;
    #endregion

    #region Animator Parameters and Clips
    /// <summary>
    /// These names must match the parameters and state names of the Animator Controller, since
    /// SetBool, SetInteger and IsName look them up by string.
    /// </summary>
    private const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    private const string PARAMETER_BOOLTYPE_02 = "readyForAttack";
    private const string PARAMETER_INYTYPE_01 = "AnimNumber";
    private const string PARAMETER_INYTYPE_02 = "AttackNumber";

    private const string Clip_R_Idle = "Right_Idle";
    private const string Clip_L_Idle = "Left_Idle";
    private const string Clip_R_TransTo = "LeftToRight";
    private const string Clip_L_TransTo = "RightToLeft";

    private const string Clip_R_Attack_1 = "ClipBlaspThunderTime_1";
    private const string Clip_R_Attack_2 = "ClipBlaspThunderTime_2";
    private const string Clip_R_Attack_3 = "ClipBlaspThunderTime_3";
    private const string Clip_R_Attack_4 = "ClipBlaspGreatWreckage";
    private const string Clip_R_Attack_5 = "ClipBlaspThunder_1";
    private const string Clip_R_Attack_6 = "ClipBlaspThunder_2";
    private const string Clip_R_Attack_7 = "ClipBlaspThunder_3";
    private const string Clip_R_Attack_8 = "ClipBlaspWreckage_1";
    private const string Clip_R_Attack_9 = "ClipBlaspWreckage_2";
    private const string Clip_R_Attack_10 = "ClipBlaspShotRay_1";
    private const string Clip_R_Attack_11 = "ClipBlaspShotRay_2";
    private const string Clip_R_Attack_12 = "ClipBlaspCreateHole_1";
    private const string Clip_R_Attack_13 = "ClipBlaspCreateHole_2";
    private const string Clip_R_Attack_14 = "ClipBlaspStealCam_1";
    private const string Clip_R_Attack_15 = "ClipBlaspStealCam_2";
    private const string Clip_R_Attack_16 = "ClipBlaspVtcalLazer";

    private const string CLIP_DEATH = "ClipBlaspPaseFstOver";
    #endregion

    /// <summary>
    /// Setup is deferred: only the dispatch table and the subscription are made here, so
    /// mobController and its refCollector must already be assigned. Every field filled by
    /// TransferFuncsForInitialzation stays null until the collector first raises funcsRunUpdate.
    /// </summary>
    private void Awake()
    {
        funcsTransferToController[0] = TransferFuncsForInitialzation;
        funcsTransferToController[1] = TransferFuncsForUpdate;

        // 전역변수 추가
        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
        keepTime  = Random.Range(5f, 8f);
    }
    
    private void OnDestroy() 
    {
        //private 딕셔너리이므로 파라미터 정보가 없을시에 외부로 참조하는 메모리는 없을것이라고 판단.
        //그렇기에 메모리 누수를 걱정하지 않기 위해 메모리 할당된 내부 공간만 비우기.
        dictionaryAttackClips.Clear();
        dictionaryAttackClips = null;
    }
    
    /// <summary>
    /// One-time setup reached through slot 0 of the dispatch table. It caches references, hands
    /// each recognised attack script its animation delegates, fills the clip table, hooks death
    /// handling and pre-creates the spawnable objects.
    /// </summary>
    void TransferFuncsForInitialzation()
    {
        #region Initalize Variables
        mainAnimtor = GetComponent<Animator>(); 

        refInforms = mobController.refCollector;

        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        mainAttacks = mobController.mobActions;

        // Entries of any other type are left unwired. If a type appears twice, the cached field
        // keeps the last one.
        for(int i = 0; i< mainAttacks.Length; i++)
        { 
            // An entry that matches an earlier branch is not tested against later ones, so if one
            // of these types derives from another, only the first matching branch wires it.
            if(mainAttacks[i] is HitBoss1stBlaspTimeThunder)
            {
                thunderDropWithTimeStop = mainAttacks[i] as HitBoss1stBlaspTimeThunder;

                thunderDropWithTimeStop.funcAttackAnim = PlayAttackAnim;

                thunderDropWithTimeStop.funcStopAttackAnim = StopAttackAnim;
                
                thunderDropWithTimeStop.funcCheckIsRight = getRAttackAllow;

                thunderDropWithTimeStop.funcIsLoopAnim = IsLoopOverAttack;
            }
            else if(mainAttacks[i] is HitBoss1stBlaspThunder)
            {
                thunderDrop = mainAttacks[i] as HitBoss1stBlaspThunder;

                thunderDrop.funcAttackAnim = PlayAttackAnim;

                thunderDrop.funcStopAttackAnim = StopAttackAnim;

                thunderDrop.funcCheckIsRight = getRAttackAllow;

                thunderDrop.funcIsLoopAnim = IsLoopOverAttack;
                
            }
            else if(mainAttacks[i] is HitBoss1stBlaspDropTp1)
            {
                HitBoss1stBlaspDropTp1 temp = mainAttacks[i] as HitBoss1stBlaspDropTp1;

                temp.funcAttackAnim = PlayAttackAnim;

                temp.funcStopAttackAnim = StopAttackAnim;
                
                // The thunder and drop attacks read the right-side flag; the hole shot and laser
                // and camera attacks below read the left-side flag.
                temp.funcCheckIsRight = getRAttackAllow;

                temp.funcIsLoopAnim = IsLoopOverAttack;


            }
            else if(mainAttacks[i] is HitBoss1stBlaspDropTp2)
            {
                HitBoss1stBlaspDropTp2 temp = mainAttacks[i] as HitBoss1stBlaspDropTp2;

                temp.funcAttackAnim = PlayAttackAnim;

                temp.funcStopAttackAnim = StopAttackAnim;
                
                temp.funcCheckIsRight = getRAttackAllow;

                temp.funcIsLoopOverAttackAnim = IsLoopOverAttack;

                funcDropWreckages = temp.ActivationDropWreckages;

                funcRiseWreckages = temp.ActivationRiseWreckages;

                funcInitWreckages = temp.InitWreckages;

                // The attack's bulletsBox is an array object, so the writes made inside
                // ConnectWreckageObject land in the attack's own array.
                ConnectWreckageObject(temp.bulletsBox);

                // Runs only after the wreckage array has been filled from BulletsWreckage.
                funcInitWreckages();
            }
            else if(mainAttacks[i] is HitBoss1stBlaspHoleShot)
            {
                bckhShot = mainAttacks[i] as HitBoss1stBlaspHoleShot;

                bckhShot.funcAttackAnim = PlayAttackAnim;

                bckhShot.funcStopAttackAnim = StopAttackAnim;
                
                bckhShot.funcCheckIsLeft = getLAttackAllow;

                bckhShot.funcIsLoopAnim = IsLoopOverAttack;
            }
            else if(mainAttacks[i] is HitBoss1stBlaspHrzLaser)
            {
                HitBoss1stBlaspHrzLaser temp = mainAttacks[i] as HitBoss1stBlaspHrzLaser;

                temp.funcAttackAnim = PlayAttackAnim;

                temp.funcStopAttackAnim = StopAttackAnim;
                
                temp.funcCheckIsLeft = getLAttackAllow;

                temp.funcIsLoopAnim = IsLoopOverAttack;
            }
            else if(mainAttacks[i] is HitBoss1stBlaspVtcLaser)
            {
                HitBoss1stBlaspVtcLaser temp = mainAttacks[i] as HitBoss1stBlaspVtcLaser;

                temp.funcAttackAnim = PlayAttackAnim;

                temp.funcStopAttackAnim = StopAttackAnim;
                
                temp.funcCheckIsLeft = getLAttackAllow;

                temp.funcIsLoopAnim = IsLoopOverAttack;
            }
            else if(mainAttacks[i] is HitBoss1stBlaspCamSteal)
            {
                HitBoss1stBlaspCamSteal temp = mainAttacks[i] as HitBoss1stBlaspCamSteal;

                temp.funcAttackAnim = PlayAttackAnim;

                temp.funcStopAttackAnim = StopAttackAnim;
                
                temp.funcCheckIsLeft = getLAttackAllow;

                temp.funcIsLoopAnim = IsLoopOverAttack;
            }
        }

        // Keys 1 to 16 are the attack numbers the scripts pass to PlayAttackAnim and
        // IsLoopOverAttack. Add would throw on a second run of this method.
        dictionaryAttackClips.Add(1, Clip_R_Attack_1);
        dictionaryAttackClips.Add(2, Clip_R_Attack_2);
        dictionaryAttackClips.Add(3, Clip_R_Attack_3);
        dictionaryAttackClips.Add(4, Clip_R_Attack_4);
        dictionaryAttackClips.Add(5, Clip_R_Attack_5);
        dictionaryAttackClips.Add(6, Clip_R_Attack_6);
        dictionaryAttackClips.Add(7, Clip_R_Attack_7);
        dictionaryAttackClips.Add(8, Clip_R_Attack_8);
        dictionaryAttackClips.Add(9, Clip_R_Attack_9);
        dictionaryAttackClips.Add(10, Clip_R_Attack_10);
        dictionaryAttackClips.Add(11, Clip_R_Attack_11);
        dictionaryAttackClips.Add(12, Clip_R_Attack_12);
        dictionaryAttackClips.Add(13, Clip_R_Attack_13);
        dictionaryAttackClips.Add(14, Clip_R_Attack_14);
        dictionaryAttackClips.Add(15, Clip_R_Attack_15);
        dictionaryAttackClips.Add(16, Clip_R_Attack_16);

        // 추가한 이벤트 함수들에 관한 함수
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathAnim;
                
        refInforms.funcsRunWhenDeathStart += DisableBossHpForScreenUI;
        
        // The death check in TransferFuncsForUpdate compares curHp against exactly this 0.1.
        refInforms.getMobStat.minHpPermitted = 0.1f;

        //겜에 대한 정보는 기본적인 정보들
        panelScript = GameObject.Find("BulletPannelForBoss").GetComponent<BulletPannelBlasp>();
        //판넬에 대한 정보

        formForAttackBlock = new GameObject[2];

        // Eight because GnrationTimeSlow places one object per index it collects and reads the
        // first eight.
        formForTimeSlow = new GameObject[8];
        for(int i = 0; i< formForAttackBlock.Length; i++)
        { 
            // Both loops look up the parent "AllMobprojectiles" and the panel prefabs; the panel
            // must exist in the scene or the Find result is null.
            formForAttackBlock[i] = Instantiate(panelScript.objectBlockBullet , GameObject.Find("AllMobprojectiles").transform);

            formForAttackBlock[i].SetActive(false);
        }

        for(int i = 0; i < formForTimeSlow.Length; i++)
        {
            formForTimeSlow[i] = Instantiate(panelScript.objectTimeSlow, GameObject.Find("AllMobprojectiles").transform);

            formForTimeSlow[i].SetActive(false);
        }

        // Created here because GnrationTimeSlow uses both collections without checking them.
        tempIndexList = new List<int>();

        vec3Quarter = new Queue<Vector3>();

        pathBoxScript = panelScript.pathBox.GetComponent<GraphPathFindObjectController>();
        #endregion

        // Must stay last: moving to 1 switches every later dispatch to TransferFuncsForUpdate, so
        // setup runs only once.
        curFuncsIndex++;
    }

    void TransferFuncsForUpdate()
    {
        // Called only for their side effect of resetting a timer; the returned bools are ignored.
        IsLoopOverRightTransTo();
        IsLoopOverLightTransTo();

        //5초간 보스의 공격 상태를 유지 , 5초가 지나면 다음 애니메이션으로 넘어가는 동시에 보스의 공격 상태를 비활성화
        if(IsLoopingRightIdle() && remainTimeForRight < 5)
        {
            // Example: after about 5 seconds in the right idle the timer reaches 5. The next frame
            // takes the else branch, closes the right attack window, arms the blocks and sets
            // AnimNumber to 1.
            remainTimeForRight += Time.deltaTime;

            isAtckRAllowed = true;
        }
        else if(IsLoopingRightIdle() && remainTimeForRight >= 5)
        {
            isAtckRAllowed = false;

            ischargeBlockForm = true;

            // Written on every frame the state remains the right idle after 5 seconds, until the
            // Animator leaves that state.
            mainAnimtor.SetInteger(PARAMETER_INYTYPE_01, 1);
            
        }

        if(IsLoopingLeftIdle() && remainTimeForLeft < 5)
        {
            remainTimeForLeft += Time.deltaTime;

            isAtckLAllowed = true;
        }
        else if(IsLoopingLeftIdle() && remainTimeForLeft >= 5)
        {
            isAtckLAllowed = false;

            ischargeSlowForm = true;

            mainAnimtor.SetInteger(PARAMETER_INYTYPE_01, 0);
        }

        // Death starts only when HP equals 0.1f exactly and the boss is in either idle state. Both
        // HP values are moved to -1 first so this branch does not fire again.
        if(refInforms.getMobStat.curHp == 0.1f)
        {
            if( IsLoopingRightIdle() || IsLoopingLeftIdle() )
            {
                refInforms.getMobStat.minHpPermitted = -1f;
                refInforms.getMobStat.curHp = -1f;

                PlayDeathAnim();
            }
        }

        // Blocks are armed when the right idle ends and spawn 3 seconds into the following left
        // idle. Clearing the flag first keeps the spawn to one per cycle.
        if(remainTimeForLeft > 3 && ischargeBlockForm)
        {
            ischargeBlockForm = false;

            GnrationBlockAttack();
        }

        // Mirror of the block case: armed when the left idle ends, spawned 3 seconds into the next
        // right idle.
        if(remainTimeForRight > 3 && ischargeSlowForm)
        {
            ischargeSlowForm = false;
            GnrationTimeSlow();
        }
    }

    /// <summary>
    /// Subscribed to the collector's per-frame event; curFuncsIndex is 0 on the first call and 1 on
    /// every later one.
    /// </summary>
    void TransferFuncsCombined()
    {
        funcsTransferToController[curFuncsIndex].Invoke();
    }

    void UpdateBossHpForScreenUI()
    {
        // The 5500 maximum matches the value FuncEventEnableBossHpForScreenUI writes into curHp.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp , 5500f );
    }

    /// <summary>
    /// Hooked to the death-start event: it hides the boss bar, battle and money UI and sets the
    /// player's HitSensor.isHit to false.
    /// </summary>
    void DisableBossHpForScreenUI()
    {
        scriptForHeathUI.OnOffUI(false);
        UnionFactorRead.player.GetComponent<HitSensor>().isHit = false;
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(false, true);
        SingletonBehaviour<UIManager>.Instance.moneyUI.OnOffUI(false, false);

        
    }

    #region Functions for Animation State
    
    private bool IsLoopingRightIdle()
    {
        if(mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_R_Idle) )
        {
            return true;
        }
        
        return false;
    }

    private bool IsLoopingLeftIdle()
    {
        if(mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_L_Idle))
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Past 80% of the transition into the right side, the left timer is reset so the next left
    /// idle counts from 0; the other method mirrors this for the right timer.
    /// </summary>
    private bool IsLoopOverRightTransTo()
    {
        if(mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_R_TransTo) )
        {
            if(mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
            {
                remainTimeForLeft = 0f;
                return true;
            }
            
        }

        return false;
    }

    private bool IsLoopOverLightTransTo()
    {
        if(mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_L_TransTo))
        {
            if(mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f)
            {
                remainTimeForRight = 0f;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks the clip name up by attack number, so any number outside 1 to 16 throws
    /// KeyNotFoundException. It reports true from 99% of the clip onward.
    /// </summary>
    private bool IsLoopOverAttack(int _attackAnimNumber)
    {
        if (mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(dictionaryAttackClips[_attackAnimNumber]) )
        {
            if( mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Polled through funcsIsLoopOverDeathClip. Near the end of the death clip it clears
    /// readyForDeath before reporting true.
    /// </summary>
    private bool IsLoopOverDeathAnim()
    {

        if( mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH)  )
        {
            if(mainAnimtor.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                mainAnimtor.SetBool(PARAMETER_BOOLTYPE_01 , false);
                
                return true;
            }
        }
        
        return false;
    }

    private void PlayAttackAnim(int _number)
    {
        mainAnimtor.SetInteger(PARAMETER_INYTYPE_02, _number);

        mainAnimtor.SetBool(PARAMETER_BOOLTYPE_02 , true);
    }
    private void StopAttackAnim()
    {
        mainAnimtor.SetInteger(PARAMETER_INYTYPE_02, 0);

        mainAnimtor.SetBool(PARAMETER_BOOLTYPE_02 , false);
    }

    /// <summary>
    /// The same idle check as the caller. The second BGM fades in only when the death flag is
    /// actually set.
    /// </summary>
    private void PlayDeathAnim()
    {
        if( mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_R_Idle) ||
                        mainAnimtor.GetCurrentAnimatorStateInfo(0).IsName(Clip_L_Idle)     )
        {
            SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
            mainAnimtor.SetBool(PARAMETER_BOOLTYPE_01 , true);
        }

    }

    #endregion


    #region Functions with BehaviousScripts
    // 분류학적으로는 Update
    // 아래 조건이 충족될시 mainAnimator에게 오른쪽 공격이 가능하다는 신호 주기.
     private bool getRAttackAllow()
    {
        return isAtckRAllowed;
    }
    private bool getLAttackAllow()
    {
        return isAtckLAllowed;
    }
    #endregion

    #region Function for Extra Behaviours 
    
    /// <summary>
    /// Iterates over the target's length, not BulletsWreckage's, so a longer target array throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void ConnectWreckageObject (GameObject[] _wreckages)
    {
        for(int i = 0; i< _wreckages.Length ; i++)
        {
            _wreckages[i] = BulletsWreckage[i];
        }
    }
    #endregion
    #region Functions for Func Pattern
    void GnrationBlockAttack()
    {
        // Example: boss at (0,0) and player at (4,0) give a vector (4,0) and a midpoint (2,0). The
        // perpendiculars are (0,1) and (0,-1), so the blocks land at (2,2) and (2,-2), across the
        // line between them.
        Vector2 vecPlayerToBoss = UnionFactorRead.player.transform.position - mainLBodyObject.transform.position ;
        
        Vector2 vecCenter = Vector2.Lerp(UnionFactorRead.player.transform.position ,mainLBodyObject.transform.position ,0.5f);

        Vector2 vecLeft = - new Vector2(vecPlayerToBoss.y , -vecPlayerToBoss.x).normalized;
        Vector2 vecRight = - new Vector2(-vecPlayerToBoss.y , vecPlayerToBoss.x).normalized;

        formForAttackBlock[0].transform.position = vecCenter + vecLeft * 2f;
        formForAttackBlock[0].SetActive(true);
        formForAttackBlock[1].transform.position = vecCenter + vecRight * 2f;
        formForAttackBlock[1].SetActive(true);

    }
    
    private List<int> tempIndexList;

    private Queue<Vector3> vec3Quarter; 

    //포지션값 배열에
    void GnrationTimeSlow()
    {
        int indexEnd = pathBoxScript.allNonePathBlockList.Count;
        // The integer overload of Random.Range excludes its maximum, so the first index is in 2 to
        // Count-1.
        int indexCenter = Random.Range(2 ,pathBoxScript.allNonePathBlockList.Count);
        
        // Each queued Vector3 packs a range as x = left end, y = right end, z = chosen middle, and
        // the queue is walked breadth-first.
        vec3Quarter.Enqueue(new Vector3(1 , indexEnd , indexCenter));

        while(vec3Quarter.Count > 0)
        {
            Vector3  curVec = vec3Quarter.Dequeue();
            
            // Every dequeued middle becomes a spawn index, in breadth-first order outward from the
            // random center.
            tempIndexList.Add((int)curVec.z);

            int leftMid = (int)curVec.z; //이분탐색의 중간 계산 값
            int rightEnd = (int)curVec.y; //우측 구간
            int leftEnd = (int)curVec.x; //좌측 구간
            
            // Both midpoints use integer division before turning into float, so they are whole
            // numbers. A half is queued only when its midpoint differs from the current middle.
            float midCase1 = (leftMid + rightEnd) / 2;
            float midCase2 = (leftMid + leftEnd + 1 )/2;
            //둘다 구간 값이 1이 넘어가지 않도록 제어
            if( leftMid != (int)midCase1  )
            {
                vec3Quarter.Enqueue(new Vector3 ( leftMid , rightEnd,  midCase1));
            }
            if(leftMid != (int)midCase2 && (int)midCase2 > 1)
            {
                vec3Quarter.Enqueue(new Vector3 ( leftEnd , leftMid , midCase2 ));
            }

        }

        // Example: with Count 10 and center 5 the list becomes 5,7,3,8,6,4,2,9, which is exactly
        // eight. Every index lies between 2 and Count-1, so a smaller list leaves too few and
        // tempIndexList[i] throws.
        for(int i = 0; i < formForTimeSlow.Length; i++)
        {
            formForTimeSlow[i].transform.position = pathBoxScript.allNonePathBlockList[tempIndexList[i]].pathPoint;
            formForTimeSlow[i].SetActive(true);
        }

        // Cleared so the next spawn starts with an empty list; the queue is already empty when the
        // loop ends.
        tempIndexList.Clear();
        
    }

    #endregion
    #region  Functions for Func event



    /// <summary>
    /// These forwarders call the delegates and scripts cached during setup. Each throws
    /// NullReferenceException if the matching attack type was not in mobActions.
    /// </summary>
    private void FuncEventDropWreckages()
    {
        funcDropWreckages();
    }
    
    private void FuncEventRiseWreckages()
    {
        funcRiseWreckages();
    }

    /// <summary>
    /// The index goes straight into the thunder script's funcsDisableBullet array, so it must be
    /// within that array's bounds.
    /// </summary>
    private void FuncEventDisableThunder(int _index)
    {
        thunderDrop.funcsDisableBullet[_index]();
    }
    private void FuncEventDisableThunderTimeStop(int _index)
    {
        thunderDropWithTimeStop.funcsDisableBullet[_index]();
    }

    private void FuncEventDisableBckhBullet()
    {
        bckhShot.DisableAllBullet();
    }
    private void FuncEventEnableBckhBullet()
    {
        bckhShot.EnableAllBullets();
    }
    private void FuncEventEnablePartBckhBullet(int _type)
    {
        bckhShot.EnablePartBullets(_type);
    }

    private void FuncEventStopPlayer()
    {
        UnionFactorRead.player.GetComponent<DebuffController>().StartTimeStop(1f);
    }

    /// <summary>
    /// The time stop is started before the move, and the player is set to the world origin, with z
    /// at 0 from the Vector2 conversion.
    /// </summary>
    private void FuncFixedPositionPlayer()
    {
        UnionFactorRead.player.GetComponent<DebuffController>().StartTimeStop(3f);

        UnionFactorRead.player.transform.position = Vector2.zero;
    }
    /// <summary>
    /// Resets HP to 5500 before the first refresh so the bar starts full.
    /// </summary>
    private void FuncEventEnableBossHpForScreenUI()
    {
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f , mainBGM , environmentBGM);
        scriptForHeathUI.OnOffUI(true);

        refInforms.getMobStat.curHp = 5500f;

        UpdateBossHpForScreenUI();

        // += keeps duplicate handlers, so each call of this method adds one more refresh per hurt
        // event.
        refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;

    }

    /// <summary>
    /// Hides the platform object assigned in the Inspector.
    /// </summary>
    private void FuncEventDisablePlatform()
    {
        objForPlatForms.SetActive(false);
    }


    #endregion
}
