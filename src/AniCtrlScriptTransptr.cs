/*
 * Drives a transporter-type boss's Animator and connects its attacks, rage and death to the
 * generic monster controller. Awake hooks one method into the controller's per-update delegate.
 * The first call of that method builds a table from attack codes to Animator state names and gives
 * each attack action its animation, muzzle and laser callbacks. Every later call samples body
 * movement and checks the idle/HP condition. The attack actions then set Animator integers and
 * poll state progress through the table, while the no-argument FuncEvent methods run the intro,
 * shot, item-drop and HP-bar steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using DG.Tweening;
using UnityEngine.Events;

public class AniCtrlScriptTransptr : MonoBehaviour
{
    [SerializeField] IntroHndlrTranspotor introController;
    
    public MonsterController mobCtrlr;
    MobAllRefObjectsCollect refInforms;

    [SerializeField] GameObject bodyObject;
    [SerializeField] GameObject endPointMuzzle;
    [SerializeField] GameObject[] ArrivalAtckMuzzles;
    [SerializeField] GameObject jamAtckMuzzle;
    [SerializeField] GameObject blockObject;

    [SerializeField] GameObject platform;
    [SerializeField] GameObject[] ObjectsForSprite;
    [SerializeField] Animator gridAnimtr;

    [SerializeField] GameObject objForHeathUI;
    BossHealthUI scriptForHeathUI;

    [Header("BGM")]
    [SerializeField] AssetReference mainBGM;
    [SerializeField] AssetReference environmentBGM;

    Animator mobAnimtr;

    /// <summary>
    /// Maps attack codes to Animator state names: 1-8 non-stop, 9-16 arrival, 17-24 jam, 25-28
    /// detrailment. It is filled once during initialization.
    /// </summary>
    public Dictionary<int, string> allAttackClipsDictionary = new Dictionary<int, string>();
    /// <summary>
    /// Holds the ShotBullet method of the non-stop action found during initialization. It stays
    /// unassigned when no such action exists.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid funcShotBulletTp1;

    [SerializeField] GameObject objForLaser;

    /// <summary>
    /// Seconds since the last movement sample; it goes back to 0 each time a sample is taken.
    /// </summary>
    float delayTime = 0;

    /// <summary>
    /// Chooses which entry of funcsTransferToCtrlr runs. It starts at 0 (initialization) and is
    /// raised to 1 at the end of initialization, so setup runs on the first update only.
    /// </summary>
    int curIndex = 0;
    /// <summary>
    /// Entry 0 is the one-time initialization and entry 1 is the per-update step.
    /// </summary>
    UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    /// <summary>
    /// These three are static, so every instance shares them and other classes can read them. This
    /// one is the squared distance the body moved between two samples about 0.05 s apart.
    /// </summary>
    public static float dmgRatioColForplayer = 0; 
    /// <summary>
    /// Counted up by the update step until it passes 0.3, and not counted afterwards unless another
    /// class lowers it.
    /// </summary>
    public static float delayColForPlayer = 0.3f; 
    /// <summary>
    /// Set true when the intro ends and false when the idle/HP condition in the update step is met.
    /// </summary>
    public static bool colEnable = false;

    /// <summary>
    /// pointTp2 is the position at the start of a sampling window and pointTp1 the position at its
    /// end.
    /// </summary>
    Vector2 pointTp1;
    Vector2 pointTp2; 

    /// <summary>
    /// PlayClip and StopAtckClip write the two integers, and the death and rage methods write the
    /// two booleans.
    /// </summary>
    const string PARAMETER_INTTYPE_01 = "AttackNumber";
    const string PARAMETER_INTTYPE_02 = "TypeNumber";
    const string PARAMETER_BOOLTYPE_01 = "readyForDeath";
    const string PARAMETER_BOOLTYPE_02 = "readyForRage";
    #region spineControl
    
    //NON-STOP
    public const string CLIP_NONSTOP_TP1 = "ClipTransprtrNonStopTp1";
    public const string CLIP_NONSTOP_TP5 = "ClipTransprtrNonStopTp5";

    public const string CLIP_NONSTOP_TP2 = "ClipTransprtrNonStopTp2";
    public const string CLIP_NONSTOP_TP6 = "ClipTransprtrNonStopTp6";

    public const string CLIP_NONSTOP_TP3 = "ClipTransprtrNonStopTp3";
    public const string CLIP_NONSTOP_TP7 = "ClipTransprtrNonStopTp7";

    public const string CLIP_NONSTOP_TP4 = "ClipTransprtrNonStopTp4";
    public const string CLIP_NONSTOP_TP8 = "ClipTransprtrNonStopTp8";



    //ARRIVAL
    public const string CLIP_ARRIVAL_TP1 = "ClipTransprtrArrivalTp1";
    public const string CLIP_ARRIVAL_TP5 = "ClipTransprtrArrivalTp5";

    public const string CLIP_ARRIVAL_TP2 = "ClipTransprtrArrivalTp2";
    public const string CLIP_ARRIVAL_TP6 = "ClipTransprtrArrivalTp6";

    public const string CLIP_ARRIVAL_TP3 = "ClipTransprtrArrivalTp3";
    public const string CLIP_ARRIVAL_TP7 = "ClipTransprtrArrivalTp7";

    public const string CLIP_ARRIVAL_TP4 = "ClipTransprtrArrivalTp4";
    public const string CLIP_ARRIVAL_TP8 = "ClipTransprtrArrivalTp8";
    


    //Jam
    public const string CLIP_Jam_TP1 = "ClipTransprtrJamTp1";
    public const string CLIP_Jam_TP5 = "ClipTransprtrJamTp5";

    public const string CLIP_Jam_TP2 = "ClipTransprtrJamTp2";
    public const string CLIP_Jam_TP6 = "ClipTransprtrJamTp6";

    public const string CLIP_Jam_TP3 = "ClipTransprtrJamTp3";
    public const string CLIP_Jam_TP7 = "ClipTransprtrJamTp7";

    public const string CLIP_Jam_TP4 = "ClipTransprtrJamTp4";
    public const string CLIP_Jam_TP8 = "ClipTransprtrJamTp8";
    

    //Detrailment
    public const string CLIP_Detrailment_TP1 = "ClipTransprtrDetrailmentTp1";
    public const string CLIP_Detrailment_TP3 = "ClipTransprtrDetrailmentTp3";

    public const string CLIP_Detrailment_TP2 = "ClipTransprtrDetrailmentTp2";
    public const string CLIP_Detrailment_TP4 = "ClipTransprtrDetrailmentTp4";


    //Condtion Check
    public const string CLIP_Rage = "ClipTransprtrRage";
    public const string CLIP_DEATH = "ClipTransprtrDeath";
    public const string CLIP_IDLE = "ClipTransprtrIdle";
    #endregion
    

    /// <summary>
    /// Relies on mobCtrlr being assigned. Its refCollector already exists, because
    /// MonsterController creates it in a field initializer.
    /// </summary>
    private void Awake()
    {        
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;
        // From now on, every controller update goes through TransferFuncsCombined.
        mobCtrlr.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }
    #region Initialzation For each mob Type
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once; curIndex makes sure it
    /// does.
    /// </summary>
    private void TransferFuncsForInitialzation()
    {
        refInforms = mobCtrlr.refCollector;
        mobAnimtr = GetComponent<Animator>(); 
        scriptForHeathUI = objForHeathUI.GetComponent<BossHealthUI>();

        

        // Example: IsLoopOverClip(10) tests the state ClipTransprtrArrivalTp2.
        allAttackClipsDictionary.Add(1, CLIP_NONSTOP_TP1); 
        allAttackClipsDictionary.Add(5, CLIP_NONSTOP_TP5); 
        allAttackClipsDictionary.Add(2, CLIP_NONSTOP_TP2); 
        allAttackClipsDictionary.Add(6, CLIP_NONSTOP_TP6); 
        allAttackClipsDictionary.Add(3, CLIP_NONSTOP_TP3); 
        allAttackClipsDictionary.Add(7, CLIP_NONSTOP_TP7); 
        allAttackClipsDictionary.Add(4, CLIP_NONSTOP_TP4); 
        allAttackClipsDictionary.Add(8, CLIP_NONSTOP_TP8); 

        allAttackClipsDictionary.Add(9, CLIP_ARRIVAL_TP1);
        allAttackClipsDictionary.Add(13, CLIP_ARRIVAL_TP5); 
        allAttackClipsDictionary.Add(10, CLIP_ARRIVAL_TP2); 
        allAttackClipsDictionary.Add(14, CLIP_ARRIVAL_TP6);
        allAttackClipsDictionary.Add(11, CLIP_ARRIVAL_TP3); 
        allAttackClipsDictionary.Add(15, CLIP_ARRIVAL_TP7);
        allAttackClipsDictionary.Add(12, CLIP_ARRIVAL_TP4); 
        allAttackClipsDictionary.Add(16, CLIP_ARRIVAL_TP8);

        allAttackClipsDictionary.Add(17, CLIP_Jam_TP1);  
        allAttackClipsDictionary.Add(21, CLIP_Jam_TP5); 
        allAttackClipsDictionary.Add(18, CLIP_Jam_TP2); 
        allAttackClipsDictionary.Add(22, CLIP_Jam_TP6); 
        allAttackClipsDictionary.Add(19, CLIP_Jam_TP3); 
        allAttackClipsDictionary.Add(23, CLIP_Jam_TP7); 
        allAttackClipsDictionary.Add(20, CLIP_Jam_TP4); 
        allAttackClipsDictionary.Add(24, CLIP_Jam_TP8); 

        allAttackClipsDictionary.Add(25, CLIP_Detrailment_TP1); 
        allAttackClipsDictionary.Add(27, CLIP_Detrailment_TP3); 
        allAttackClipsDictionary.Add(26, CLIP_Detrailment_TP2); 
        allAttackClipsDictionary.Add(28, CLIP_Detrailment_TP4); 
     
        

        

        // Callbacks are wired by the action's runtime type, and actions of any other type are left
        // untouched. If several actions share a type, each gets the same callbacks, and
        // funcShotBulletTp1 keeps the last non-stop one.
        for (int index = 0; index < mobCtrlr.mobActions.Length; index++)
        {
            if(mobCtrlr.mobActions[index] is HitBossTransprtNonStop) //nonstop
            {   
                HitBossTransprtNonStop typeAttack1 = mobCtrlr.mobActions[index] as HitBossTransprtNonStop;

                typeAttack1.funcAttackAnim = PlayClip;
                typeAttack1.funcIsLoopAnim = IsLoopOverClip;
                typeAttack1.funcStopAttackAnim = StopAtckClip;

                typeAttack1.funcGetMuzzlePoint = GetAtckType1MuzzlePoint;
                funcShotBulletTp1 = typeAttack1.ShotBullet; 
            }else if (mobCtrlr.mobActions[index] is HitBossTransprtArrival) //arrival
            {
                HitBossTransprtArrival typeAttack1 = mobCtrlr.mobActions[index] as HitBossTransprtArrival;
                
                typeAttack1.funcAttackAnim = PlayClip;
                typeAttack1.funcIsLoopAnim = IsLoopOverClip;
                typeAttack1.funcStopAttackAnim = StopAtckClip;
                // Arrival actions pick a muzzle by index into ArrivalAtckMuzzles.
                typeAttack1.funcGetMuzzlePoint = GetArrivalAtck1MuzzlePoint;
                typeAttack1.funcIsAciveMuzzle = IsActiveArrivalAtckMuzzlePoint;
                
            }else if (mobCtrlr.mobActions[index] is HitBossTransprtJam)//Jam
            {
                HitBossTransprtJam typeAttack1 = mobCtrlr.mobActions[index] as HitBossTransprtJam;
                
                typeAttack1.funcAttackAnim = PlayClip;
                typeAttack1.funcIsLoopOverAnim = IsLoopOverClip;
                typeAttack1.funcStopAttackAnim = StopAtckClip;
                typeAttack1.funcIsActiveMuzzleOb = IsActiveJamAtckMuzzle;
                typeAttack1.funcGetMuzzlePoint = GetJamAtckMuzzlePoint;
                typeAttack1.funcIsLoopingAnim = IsLoopingClip;
                
            }else if (mobCtrlr.mobActions[index] is HitBossTransprtDetrailment)//delayAtk
            {
                HitBossTransprtDetrailment typeAttack1 = mobCtrlr.mobActions[index] as HitBossTransprtDetrailment;
                
                typeAttack1.funcAttackAnim = PlayClip;
                typeAttack1.funcIsLoopAnim = IsLoopOverClip;
                typeAttack1.funcStopAttackAnim = StopAtckClip;

                // The laser's damage box takes its damage from the detrailment action's GetDamage
                // and its knockBack from GetDelay.
                objForLaser.GetComponent<IdamageBox>().damage = typeAttack1.GetDamage();
                objForLaser.GetComponent<IdamageBox>().knockBack = typeAttack1.GetDelay();                                            
                
            }else if (mobCtrlr.mobActions[index] is HitBossTransprtRage)
            {
                HitBossTransprtRage typeAttack1 = mobCtrlr.mobActions[index] as HitBossTransprtRage;
                // Rage uses its own Animator bool instead of the attack integers, and its end
                // callback starts the grid burn.
                typeAttack1.funcPlayRageAnim = PlayRageAnim;       
                typeAttack1.funcIsLoopOverAnim = IsLoopOverClip;      
                typeAttack1.funcIsLoopAnim = IsLoopingClip;      
                typeAttack1.funcStopAttackAnim = StopRageAnim;   
                typeAttack1.funcRunEnd = RunRage;  

              
                
            } 
        }
        

        // Death hooks: the start sets readyForDeath, the check polls the death state, and after
        // death the sprite objects go to MonsterStiffManager.
        refInforms.funcsIsLoopOverDeathClip += IsLoopOverDeathClip;
        refInforms.funcsRunWhenDeathStart += PlayDeathAnim;
        refInforms.funcsRunAfterDeath += SettingStiffs;
        // Switches TransferFuncsCombined to the update step from the next call on.
        curIndex++;
    }
    #endregion
    
    /// <summary>
    /// While delayTime is below 0.02 s, each frame refreshes pointTp2. Once delayTime passes 0.05
    /// s, the method takes pointTp1, stores the squared distance and restarts. Example: moving from
    /// (2, 1) to (2.3, 1.4) gives 0.09 + 0.16 = 0.25. Frames between 0.02 and 0.05 s take no
    /// sample.
    /// </summary>
    private void TransferFuncsForUpdate()
    {
        delayTime += Time.deltaTime;
        if (delayTime < 0.02f)
        {
            pointTp2 = bodyObject.transform.position;
        }
        if (delayTime > 0.05f)
        {
            pointTp1 = bodyObject.transform.position;
            delayTime = 0; 
            dmgRatioColForplayer = Vector2.SqrMagnitude(pointTp2 - pointTp1); 
        }

        if (delayColForPlayer <= 0.3f)
        {
            delayColForPlayer += Time.deltaTime; 
        }

        // When the idle state is playing and HP equals the allowed minimum, both values become -1
        // and colEnable is cleared.
        if(IsLoopingClip(CLIP_IDLE) && refInforms.getMobStat.curHp == refInforms.getMobStat.minHpPermitted)
        {
            refInforms.getMobStat.minHpPermitted = -1f;
            refInforms.getMobStat.curHp = -1f;
            colEnable = false; 
        }
    }
    /// <summary>
    /// Runs on every controller update: index 0 before initialization, index 1 after it.
    /// </summary>
    private void TransferFuncsCombined()
    {
        funcsTransferToCtrlr[curIndex]();
    }

    #region Boss Heath UI setting

    void UpdateBossHpForScreenUI()
    {
        // 4500 is the bar's maximum, the same value FuncEventIntroAnimOver gives current HP.
        scriptForHeathUI.HealthRefresh(refInforms.getMobStat.curHp, 4500f); 
    }

    #endregion

    /// <summary>
    /// Called when death starts: fades in the second BGM over 0.5 s, hides the boss bar and raises
    /// readyForDeath.
    /// </summary>
    void PlayDeathAnim()
    {
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(0.5f);
        scriptForHeathUI.OnOffUI(false);
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_01, true);  
    }
    void PlayRageAnim()
    {
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, true);  
    }
    void StopRageAnim()
    {
        mobAnimtr.keepAnimatorControllerStateOnDisable = false; 
        mobAnimtr.SetBool(PARAMETER_BOOLTYPE_02, false);      
    }
    /// <summary>
    /// Attack actions pass an attack code and a clip number. StopAtckClip later writes 0 to both
    /// parameters.
    /// </summary>
    void PlayClip(int _attackNumber, int _ClipNumber)
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, _attackNumber);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, _ClipNumber);
    }
   
    void StopAtckClip()
    {
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_01, 0);
        mobAnimtr.SetInteger(PARAMETER_INTTYPE_02, 0);
    }

    /// <summary>
    /// Reads only base layer 0. A code missing from the table makes the dictionary indexer throw
    /// KeyNotFoundException, and the table is empty before initialization runs.
    /// </summary>
    bool IsLoopingClip(int _clipCode)
    {
        if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(allAttackClipsDictionary[_clipCode]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// normalizedTime reaches 1.0 at the end of one pass and keeps growing afterwards, so this is
    /// true from the last 1% of the first pass until the state changes.
    /// </summary>
    bool IsLoopOverClip(int _clipCode)
    {
        if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(allAttackClipsDictionary[_clipCode]))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The delegate type of the field a callback is assigned to decides whether that field gets the
    /// string overload or the int overload.
    /// </summary>
    bool IsLoopOverClip(string _clip)
    {
        if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clip))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }

    bool IsLoopingClip(string _clip)
    {
        
        if(mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(_clip))
        {   
            return true;
        }
        return false;
    }
    /// <summary>
    /// Polled through funcsIsLoopOverDeathClip with the same 0.99 threshold on the death state.
    /// </summary>
    bool IsLoopOverDeathClip()
    {
        if (mobAnimtr.GetCurrentAnimatorStateInfo(0).IsName(CLIP_DEATH))
        {
            if (mobAnimtr.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs after death for each sprite object; an object without a SpriteRenderer passes null as
    /// the second argument.
    /// </summary>
    void SettingStiffs()
    {
        for (int i = 0; i < ObjectsForSprite.Length; i++)
        {
            MonsterStiffManager.AssignMobStiff(ObjectsForSprite[i], ObjectsForSprite[i].GetComponent<SpriteRenderer>()); 
        }
    }
    #region SettingForMuzzle Point

    /// <summary>
    /// The Vector3 positions are converted to Vector2, which drops z.
    /// </summary>
    Vector2 GetAtckType1MuzzlePoint()
    {
        return endPointMuzzle.transform.position;
    }
    /// <summary>
    /// index must be a valid position in ArrivalAtckMuzzles.
    /// </summary>
    Vector2 GetArrivalAtck1MuzzlePoint(int index)
    {
        return ArrivalAtckMuzzles[index].transform.position;
    }
    Vector2 GetJamAtckMuzzlePoint()
    {
        return jamAtckMuzzle.transform.position; 
    }
    

    #region ACtive Point
    /// <summary>
    /// activeInHierarchy is also false when any parent is inactive, not only when the muzzle itself
    /// is switched off.
    /// </summary>
    bool IsActiveJamAtckMuzzle()
    {
        if (jamAtckMuzzle.activeInHierarchy)
        {
            return true; 
        }
        return false; 
    }
    bool IsActiveArrivalAtckMuzzlePoint(int index)
    {
        if (ArrivalAtckMuzzles[index].activeInHierarchy)
        {
            return true; 
        }
        return false; 
    }
    #endregion

    #endregion



    /// <summary>
    /// Moves the platform's collider offset 10 units down and clears the player's hit flag.
    /// FuncEventAfterForIntro sets the offset back to zero.
    /// </summary>
    void FuncEventCatchForIntro() //boss initialzation
    {
        introController.CatchForIntro(); 
        platform.GetComponent<Collider2D>().offset = -Vector2.up * 10f;
        UnionFactorRead.player.GetComponent<HitSensor>().isHit = false; 
    }

    /// <summary>
    /// Ends the intro: gives the player a 10 s strong-catch timer, hides the intro object, enables
    /// the block object, restores the platform and sets colEnable.
    /// </summary>
    void FuncEventAfterForIntro() //boss initialzation
    {   
        UnionFactorRead.player.GetComponent<DebuffController>().ChangeStrongCatchTimer(10f); 
        introController.gameObject.SetActive(false); 
        blockObject.SetActive(true);
        platform.GetComponent<Collider2D>().offset = Vector2.zero;
        colEnable = true; 
    }  

    /// <summary>
    /// Needs funcShotBulletTp1, which initialization sets only when a non-stop action exists.
    /// </summary>
    void FuncEventShotAtckTp1()
    {
        funcShotBulletTp1(); 
    }

    /// <summary>
    /// Starts the fight display. It sets HP to 4500, shows it, and adds a hurt hook that refreshes
    /// the bar on each hit; each call adds one more subscription. It also restores the player's hit
    /// flag.
    /// </summary>
    void FuncEventIntroAnimOver()
    {
        SingletonBehaviour<UIManager>.Instance.battleUIAnim.OnOffUI(true, true);
        SingletonBehaviour<AudioManager>.Instance.FadeOutSecondBGM(0.5f, mainBGM, environmentBGM); 
        scriptForHeathUI.OnOffUI(true); 
        refInforms.getMobStat.curHp = 4500f;
        UpdateBossHpForScreenUI();
        refInforms.funcsRunWhenHurtStart += UpdateBossHpForScreenUI;
        UnionFactorRead.player.GetComponent<HitSensor>().isHit = true; 
    }  
    void FuncEventExplosionForItemDrop()
    {
        // The effect appears one unit left of and one unit below the body. Example: a body at (5,
        // 2, 0) gives (4, 1, 0), shown for 2 s.
        StrMobExtrnEfc script = new StrMobExtrnEfc()
        {
            code = MobEfcCodeConstant.CONST_20100103_MOBEFC, 
            point = bodyObject.transform.position - Vector3.right + Vector3.down, 
            duration = 2f
        };
        MonsterEffectManager.RunExternalEfc(script.code, script); 
    } 

    /// <summary>
    /// Assigned as the rage action's end callback.
    /// </summary>
    void RunRage()
    {
        gridAnimtr.SetBool("startBurn", true); 
    }
}
