/*
 * Static registry that finds the scene's UnionFactorsEdit, copies the player references from it,
 * and loads mob, projectile, damage and effect prefabs through Addressables into static
 * dictionaries. Init must run first: the get properties and all loaders read refUnionFactorsEdit,
 * which stays null until then. Init releases and clears whatever earlier loads stored, then starts
 * every load. Each completion callback adds its prefab to the dictionary it was given, so entries
 * appear over later frames rather than when Init returns. Mob prefabs are keyed by fixed integers;
 * the other five dictionaries use the AssetGUID of the loaded AssetReference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;

public static class UnionFactorRead
{
    /* DELEGATE */
    public delegate void UnionDelegateVoid();
    /// <summary>
    /// These overloads share one name and differ only by type-parameter count, so the
    /// parameterless, one-argument and two-argument forms are three distinct delegate types.
    /// </summary>
    public delegate void UnionDelegateVoid<T>(T _type);
    public delegate void UnionDelegateVoid<T1, T2>(T1 _type1, T2 _type2);
    public delegate int UnionDelegateInt();
    /// <summary>
    /// Parameterless bool callback; the boss attacks wrap it in a lambda so a CustomWaitUntil can
    /// poll it every frame.
    /// </summary>
    public delegate bool UnionDelegateBool();
    public delegate float UnionDelegateFloat();
    public delegate void UnionDelegateInt<T>(T _type);
    public delegate bool UnionDelegateBool<T>(T _type);
    /// <summary>
    /// The Vector2 forms follow the same pattern: the non-generic one takes nothing, the generic
    /// one a single argument of type T.
    /// </summary>
    public delegate Vector2 UnionDelegateVector2();
    public delegate Vector2 UnionDelegateVector2<T>(T _type);
    public delegate Vector3 UnionDelegateVector3();

    public delegate TrackTypeCollect MobTrackDelegate(); //return must be TrackTypeCollect
    public delegate MobMoveCollect MobMoveDelegate(); //return must be MobMoveCollect
    public delegate MobLevelStatCollect MobLevelStatDelegate(); //return must be MobLevelStatCollect
    public delegate MobStateConditonCollect MobStateDelegate(); //return must be MobStateConditonCollect

    /* INCLUDES OBJ */
    public const string INCLUDES_GAMEOB_MOBS = "AllTemporaryMobs";
    /// <summary>
    /// These name strings are public constants; nothing in this class reads them.
    /// </summary>
    public const string INCLUDES_GAMEOB_EFCT = "AllMobExternalEffects";
    public const string INCLUDES_GAMEOB_PRJT = "AllMobprojectiles";
    /* REF DEFUALT EDIT INFORMS */
    static UnionFactorsEdit refUnionFactorsEdit;
    /// <summary>
    /// Each get property forwards to a field of refUnionFactorsEdit at call time. It throws a
    /// NullReferenceException until Init assigns that reference, and it follows whatever object a
    /// later Init finds.
    /// </summary>
    public static LayerNumberInforms getLayerNumberInforms { get { return refUnionFactorsEdit.layerNumberInforms; } }
    public static LayerMaskInforms getLayerMaskInforms { get { return refUnionFactorsEdit.layerMaskInforms; } }
    /// <summary>
    /// The loaders read these AssetReference groups: getMobPrefabs, getMobCreationUnits and
    /// getMobColonyClone feed mobsDictionary, and each remaining group feeds one GUID-keyed
    /// dictionary.
    /// </summary>
    public static MonsterPrefabs getMobPrefabs { get { return refUnionFactorsEdit.SettingMobs; } }
    public static MobCreationUnitPrefabs getMobCreationUnits { get { return refUnionFactorsEdit.SettingMobCreationUnits; } }
    public static MonsterEffectPrefabs getMobEfcClone { get { return refUnionFactorsEdit.SettingMobEffects; } }
    public static MobProjectileUnitPrefabs getMobPrjClone { get { return refUnionFactorsEdit.SettingMobProjectiles; } }
    public static MobDamageUnitPrefabs getMobDmgClone { get { return refUnionFactorsEdit.SettingMobDamageUnits; } }
    public static ColonyPrefabs getMobColonyClone { get { return refUnionFactorsEdit.SettingForMobColony; } }
    /// <summary>
    /// getBossPrjClone feeds prjsBossDictionary, and getEffectBossDeathClone feeds
    /// efcBossDeathDictionary.
    /// </summary>
    public static BossProjectileUnitPrefab getBossPrjClone { get { return refUnionFactorsEdit.SettingBossProjectiles; } }
    public static EffectBossDeath getEffectBossDeathClone {  get { return refUnionFactorsEdit.SettingEffectBossDeath; } }

    /* REF PLAYER's INFORMS */
    public static GameObject player;
    /// <summary>
    /// These are copied from UnionFactorsEdit once in Init, so later changes to its fields do not
    /// show here until Init runs again.
    /// </summary>
    public static Rigidbody2D playerRigid;
    public static Collider2D playerCol;
    public static CheckLayer playerScriptForLayer;
    /// <summary>
    /// Reads the transform on every access and drops z through the Vector2 cast; player must
    /// already be set by Init.
    /// </summary>
    public static Vector2 getPlayerPosition { get { return (Vector2)player.transform.position; } }

    /// <summary>
    /// Order matters: refUnionFactorsEdit is set first because every later line and every loader
    /// reads through it, and the dictionaries are emptied before new loads start.
    /// </summary>
    public static void Init()
    {
        // FindObjectOfType returns the first active UnionFactorsEdit Unity finds, or null when
        // there is none, in which case the next line throws.
        refUnionFactorsEdit = Object.FindObjectOfType<UnionFactorsEdit>();
        player = refUnionFactorsEdit.Setplayer;
        playerRigid = refUnionFactorsEdit.playerRigid;
        playerCol = refUnionFactorsEdit.playerCol;
        // The CheckLayer comes from the same object as player; GetComponent gives null if that
        // object has none.
        playerScriptForLayer = refUnionFactorsEdit.Setplayer.GetComponent<CheckLayer>();
        // Clearing comes first because Dictionary.Add throws on an existing key; otherwise a
        // second Init's callbacks would throw for every key the first Init added.
        ClearAllDictnrsForMob();
        // Each loader only starts asynchronous loads and returns at once, so code reading a
        // dictionary right after Init may not find its entries yet.
        InitiztnObjsMob(mobsDictionary);
        InitiztnPrjsForMob(prjsMobDictionary);
        InitiztnPrjsForBoss(prjsBossDictionary);
        InitiztnDmgObjsForMob(dmgObjMobDictionary);
        InitiztnEffectObjsForMob(efcObjMobDictionary);
        InitiztnEffectBossDeath(efcBossDeathDictionary);
    }

    /* PREFABS LOAD &INIIT */
    #region load_init_for_Mob_Obj
    public static void ClearAllDictnrsForMob()
    {
        // Values is copied into a list so each stored prefab can be walked by index and handed to
        // Addressables.Release, which gives up the reference its LoadAssetAsync took.
        List<GameObject> tempListDic_Obj = new List<GameObject>(mobsDictionary.Values);
        for (int i = 0; i < tempListDic_Obj.Count; i++)
        {
            Addressables.Release(tempListDic_Obj[i]);
        }
        // Emptying after the release leaves no key pointing at a released asset; the list Clear
        // that follows only empties the temporary copy.
        mobsDictionary.Clear();
        tempListDic_Obj.Clear();
        
        // The same release-then-clear sequence repeats for each of the other dictionaries; any one
        // skipped would keep its keys, and the next Init's Add calls would throw.
        List<GameObject> tempListDic_Prj = new List<GameObject>(prjsMobDictionary.Values);
        for (int i = 0; i < tempListDic_Prj.Count; i++)
        {
            Addressables.Release(tempListDic_Prj[i]);
        }
        prjsMobDictionary.Clear();
        tempListDic_Prj.Clear();

        List<GameObject> tempListDic_Prj2 = new List<GameObject>(prjsBossDictionary.Values);
        for (int i = 0; i < tempListDic_Prj2.Count; i++)
        {
            Addressables.Release(tempListDic_Prj2[i]);
        }
        prjsBossDictionary.Clear();
        tempListDic_Prj2.Clear();

        List<GameObject> tempListDic_Dmg = new List<GameObject>(dmgObjMobDictionary.Values);
        for (int i = 0; i < tempListDic_Dmg.Count; i++)
        {
            Addressables.Release(tempListDic_Dmg[i]);
        }
        dmgObjMobDictionary.Clear();
        tempListDic_Dmg.Clear();

        List<GameObject> tempListDic_Efc = new List<GameObject>(efcObjMobDictionary.Values);
        for (int i = 0; i < tempListDic_Efc.Count; i++)
        {
            Addressables.Release(tempListDic_Efc[i]);
        }
        efcObjMobDictionary.Clear();
        tempListDic_Efc.Clear();

        // Boss death effects are released last; an empty dictionary just yields an empty list, so
        // calling this before any load does nothing.
        List<GameObject> tempListDic_EfcDeath = new List<GameObject>(efcBossDeathDictionary.Values);
        for (int i = 0; i < tempListDic_EfcDeath.Count; i++)
        {
            Addressables.Release(tempListDic_EfcDeath[i]);
        }
        efcBossDeathDictionary.Clear();
        tempListDic_EfcDeath.Clear();
    }

    /// <summary>
    /// Keys are the fixed integers written in InitiztnObjsMob, and lookups must use the same
    /// numbers.
    /// </summary>
    public static Dictionary<int, GameObject> mobsDictionary = new Dictionary<int, GameObject>(); //scrap, dust(small, normal, great), drone(general), robot(general, giant, suicide)

    /// <summary>
    /// Starts one load per prefab, and each Completed callback adds handle.Result under its key.
    /// Callbacks run in completion order rather than line order, and a repeated key would make Add
    /// throw.
    /// </summary>
    public static void InitiztnObjsMob(Dictionary<int, GameObject> _dic)
    {
        //Caution : Always keep the following in mind when loading Addressable objects: 'This object sholud be out of IF condition'
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapLightClone).Completed += (handle) => { _dic.Add(1, handle.Result); };
        // Keys 1 to 3 hold the first three scrap prefabs; scrapPrickClone and scrapTramsmogClone
        // below jump to 20 and 21.
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapPlainClone).Completed += (handle) => { _dic.Add(2, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapHeavyClone).Completed += (handle) => { _dic.Add(3, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapPrickClone).Completed += (handle) => { _dic.Add(20, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapTramsmogClone).Completed += (handle) => { _dic.Add(21, handle.Result); };
        // Dust prefabs take 4 to 6. Keys follow neither line order nor family: robotGeneralClone
        // below takes 7, while the two drones take 9 and 17.
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.dustCellClone).Completed += (handle) => { _dic.Add(4, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.dustNormalClone).Completed += (handle) => { _dic.Add(5, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.dustGreatClone).Completed += (handle) => { _dic.Add(6, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.droneGeneralClone).Completed += (handle) => { _dic.Add(9, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.droneFireFightClone).Completed += (handle) => { _dic.Add(17, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotGeneralClone).Completed += (handle) => { _dic.Add(7, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotGiantClone).Completed += (handle) => { _dic.Add(8, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotSuicideClone).Completed += (handle) => { _dic.Add(10, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotAssaultClone).Completed += (handle) => { _dic.Add(11, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotGuardClone).Completed += (handle) => { _dic.Add(12, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotArsonClone).Completed += (handle) => { _dic.Add(19, handle.Result); };
        // Turrets take 13 to 15; the two burnt robots then take 16 and 18.
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.turretGeneralClone).Completed += (handle) => { _dic.Add(13, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.turretEncroachedClone).Completed += (handle) => { _dic.Add(14, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.turretInAirClone).Completed += (handle) => { _dic.Add(15, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.burntRobotGeneralClone).Completed += (handle) => { _dic.Add(16, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.burntRobotGiantClone).Completed += (handle) => { _dic.Add(18, handle.Result); };
        // Keys 22 to 30 are handed out out of order, for example dronePunchClone at 30 before
        // droneRustClone at 27. With the lines above, the first 30 prefabs cover each key from 1
        // to 30 once.
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.scrapRecklessClone).Completed += (handle) => { _dic.Add(25, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.dronePunchClone).Completed += (handle) => { _dic.Add(30, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.droneRustClone).Completed += (handle) => { _dic.Add(27, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.cinderLightClone).Completed += (handle) => { _dic.Add(26, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.cinderMagmaClone).Completed += (handle) => { _dic.Add(29, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.potOverHeatClone).Completed += (handle) => { _dic.Add(22, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.potOverCookedClone).Completed += (handle) => { _dic.Add(23, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.potOverBoilClone).Completed += (handle) => { _dic.Add(24, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.robotWasteClone).Completed += (handle) => { _dic.Add(28, handle.Result); };
        // The last fifteen prefabs take 31 to 45 in line order, so the 45 monster prefabs fill
        // keys 1 through 45 without gaps.
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueFrivoClone).Completed += (handle) => { _dic.Add(31, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueRollorClone).Completed += (handle) => { _dic.Add(32, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueStrgorClone).Completed += (handle) => { _dic.Add(33, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueFaceClone).Completed += (handle) => { _dic.Add(34, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueShelfClone).Completed += (handle) => { _dic.Add(35, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueCrackClone).Completed += (handle) => { _dic.Add(36, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueDevotClone).Completed += (handle) => { _dic.Add(37, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueSpaceClone).Completed += (handle) => { _dic.Add(38, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueTimeClone).Completed += (handle) => { _dic.Add(39, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueWingClone).Completed += (handle) => { _dic.Add(40, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.ghostPhantomClone).Completed += (handle) => { _dic.Add(41, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueArmClone).Completed += (handle) => { _dic.Add(42, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.StatueGazerClone).Completed += (handle) => { _dic.Add(43, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.ghostReaperClone).Completed += (handle) => { _dic.Add(44, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrefabs.statueSonClone).Completed += (handle) => { _dic.Add(45, handle.Result); };
        // Creation units sit outside the monster range, at 100 and 101.
        Addressables.LoadAssetAsync<GameObject>(getMobCreationUnits.ScrapHeavyType_1).Completed += (handle) => { _dic.Add(100, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobCreationUnits.DustGreatType_1).Completed += (handle) => { _dic.Add(101, handle.Result); };
        // Colony prefabs take 500 to 503.
        Addressables.LoadAssetAsync<GameObject>(getMobColonyClone.DustType01).Completed += (handle) => { _dic.Add(500, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobColonyClone.DustType02).Completed += (handle) => { _dic.Add(501, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobColonyClone.DustType03).Completed += (handle) => { _dic.Add(502, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobColonyClone.DustType04).Completed += (handle) => { _dic.Add(503, handle.Result); };
        // Three more creation units use the negative keys -1 to -3, so their lookups need the
        // sign. Once all 54 callbacks have run, the dictionary holds 54 entries.
        Addressables.LoadAssetAsync<GameObject>(getMobCreationUnits.RobotGiantType_1).Completed += (handle) => { _dic.Add(-1, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobCreationUnits.RobotGuardType_1).Completed += (handle) => { _dic.Add(-2, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobCreationUnits.StatueStrgorType_1).Completed += (handle) => { _dic.Add(-3, handle.Result); };
    }

    /// <summary>
    /// Keyed by AssetGUID, so a caller holding the same AssetReference can find its prefab without
    /// a separate number table.
    /// </summary>
    public static Dictionary<string, GameObject> prjsMobDictionary = new Dictionary<string, GameObject>(); //must need "AssetGUID"

    /// <summary>
    /// Each callback reads the AssetGUID from the same field it loaded, so key and asset always
    /// match. Two fields pointing at one asset would share a GUID, and the second Add would throw.
    /// </summary>
    public static void InitiztnPrjsForMob(Dictionary<string, GameObject> _dic)
    {

        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcDustNormalTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcDustNormalTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcDroneGeneralTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcDroneGeneralTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcTurretGeneralTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcTurretGeneralTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcTurretEncoachedTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcTurretEncoachedTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcRobotGnralTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcRobotGnralTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcRobotBrnGiantTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcRobotBrnGiantTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcRobotArsonTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcRobotArsonTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcPotTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcPotTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcRobotBrnOrdnrTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcRobotBrnOrdnrTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcDroneFireFightTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcDroneFireFightTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcDroneRustTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcDroneRustTp1.AssetGUID, handle.Result); };
        // prjctRobotArsonTp1 is a separate field from prjcRobotArsonTp1 above; each is loaded and
        // added under its own GUID.
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjctRobotArsonTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjctRobotArsonTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueStrgorTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueStrgorTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueFaceTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueFaceTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueCrackTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueCrackTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueSpaceTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueSpaceTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueSpaceTp2).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueSpaceTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueTimeTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueTimeTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueWingTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueWingTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueArmTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueArmTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueGazerTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueGazerTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcStatueRollorTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcStatueRollorTp1.AssetGUID, handle.Result); };
        // The three EliteGuardian projectile variants are separate references and so separate
        // keys.
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcEliteGuardianTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcEliteGuardianTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcEliteGuardianTp2).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcEliteGuardianTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcEliteGuardianTp3).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcEliteGuardianTp3.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobPrjClone.prjcEliteTrfcWrdrTp1).Completed += (handle) => { _dic.Add(getMobPrjClone.prjcEliteTrfcWrdrTp1.AssetGUID, handle.Result); };
    }

    /// <summary>
    /// Boss projectiles live in their own dictionary, so a lookup must use this one rather than
    /// prjsMobDictionary, even though both are keyed by GUID.
    /// </summary>
    public static Dictionary<string, GameObject> prjsBossDictionary = new Dictionary<string, GameObject>(); //must need "AssetGUID"

    /// <summary>
    /// Nine loads, each keyed by the AssetGUID of the getBossPrjClone field it loads.
    /// </summary>
    public static void InitiztnPrjsForBoss(Dictionary<string, GameObject> _dic)
    {
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcTransprtTp1).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcTransprtTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcTransprtTp2).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcTransprtTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcScrapTumorTp1).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcScrapTumorTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcScrapTumorTp2).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcScrapTumorTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcResrcherTp1).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcResrcherTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcBlasphemerTp1).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcBlasphemerTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcBlasphemerWrckageTp1).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcBlasphemerWrckageTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcBlasphemerWrckageTp2).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcBlasphemerWrckageTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getBossPrjClone.prjcBlasphemerWrckageTp3).Completed += (handle) => { _dic.Add(getBossPrjClone.prjcBlasphemerWrckageTp3.AssetGUID, handle.Result); };
    }

    /// <summary>
    /// Damage objects, keyed the same way by AssetGUID.
    /// </summary>
    public static Dictionary<string, GameObject> dmgObjMobDictionary = new Dictionary<string, GameObject>(); //must need "AssetGUID"

    /// <summary>
    /// 26 loads, each adding under the GUID of its own getMobDmgClone field.
    /// </summary>
    public static void InitiztnDmgObjsForMob(Dictionary<string, GameObject> _dic)
    {
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObjScrapPlainTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObjScrapPlainTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObjScrapHeavyTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObjScrapHeavyTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObjScrapHeavyTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObjScrapHeavyTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObDustGreatTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObDustGreatTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObDustGreatTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObDustGreatTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotSuicideTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotSuicideTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotGiantTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotGiantTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotGiantTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotGiantTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotGiantTp3).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotGiantTp3.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotGuardTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotGuardTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObBrntRobotGiantTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObBrntRobotGiantTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObBrntRobotGiantTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObBrntRobotGiantTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObScrapRecklsTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObScrapRecklsTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObCinderLightTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObCinderLightTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObRobotWasteTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObRobotWasteTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObCinderMagmaTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObCinderMagmaTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObDronePunchTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObDronePunchTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObDronePunchTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObDronePunchTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueFaceTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueFaceTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueDevotTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueDevotTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueCrackTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueCrackTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueCrackTp2).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueCrackTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueCrackTp3).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueCrackTp3.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObStatueTimeTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObStatueTimeTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObGhostReaperTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObGhostReaperTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobDmgClone.dmgObEliteGuardianTp1).Completed += (handle) => { _dic.Add(getMobDmgClone.dmgObEliteGuardianTp1.AssetGUID, handle.Result); };
    }

    /// <summary>
    /// Holds mob and boss effects alike; BossTransprtTp1, BossBlasphDestroyWrckage and
    /// HurtEffectTp1 are loaded here alongside the mob effects.
    /// </summary>
    public static Dictionary<string, GameObject> efcObjMobDictionary = new Dictionary<string, GameObject>(); //must need "AssetGUID"

    /// <summary>
    /// 16 loads; EliteGuardian contributes Tp1 and Tp3, each under its own GUID.
    /// </summary>
    public static void InitiztnEffectObjsForMob(Dictionary<string, GameObject> _dic)
    {
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.DroneGeneralTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.DroneGeneralTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.DroneFireFighterTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.DroneFireFighterTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.DustNormalTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.DustNormalTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.RobotGeneralTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.RobotGeneralTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.RobotBurntGiantTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.RobotBurntGiantTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.DroneRustCleanerTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.DroneRustCleanerTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.StatueArmTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.StatueArmTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.StatueWingTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.StatueWingTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.StatueStrgorTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.StatueStrgorTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.EliteGuardianTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.EliteGuardianTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.EliteGuardianTp3).Completed += (handle) => { _dic.Add(getMobEfcClone.EliteGuardianTp3.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.EliteTrafficWarderTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.EliteTrafficWarderTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.EliteSmallTumorTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.EliteSmallTumorTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.BossTransprtTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.BossTransprtTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.BossBlasphDestroyWrckage).Completed += (handle) => { _dic.Add(getMobEfcClone.BossBlasphDestroyWrckage.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getMobEfcClone.HurtEffectTp1).Completed += (handle) => { _dic.Add(getMobEfcClone.HurtEffectTp1.AssetGUID, handle.Result); };
    }

    /// <summary>
    /// Boss death effects are kept apart from the other effects, so a lookup has to target this
    /// dictionary.
    /// </summary>
    public static Dictionary<string, GameObject> efcBossDeathDictionary = new Dictionary<string, GameObject>(); //must need "AssetGUID"

    /// <summary>
    /// Six death-effect variants, Tp1 to Tp6, each added under its own GUID.
    /// </summary>
    public static void InitiztnEffectBossDeath(Dictionary<string, GameObject> _dic)
    {
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp1).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp1.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp2).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp2.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp3).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp3.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp4).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp4.AssetGUID, handle.Result); };
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp5).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp5.AssetGUID, handle.Result); };
        // The last load Init starts; like every other, its entry appears only when its own
        // callback runs.
        Addressables.LoadAssetAsync<GameObject>(getEffectBossDeathClone.effectBossDeathTp6).Completed += (handle) => { _dic.Add(getEffectBossDeathClone.effectBossDeathTp6.AssetGUID, handle.Result); };
    }
    #endregion //prefabs loads
}
