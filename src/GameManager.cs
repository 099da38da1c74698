/*
 * Acts as the persistent game-wide hub. On Awake it makes itself the singleton, makes sure the
 * player save XML and the collection XML exist on disk and loads both, then starts the logo scene
 * load and the hall fade loop. Setters edit the in-memory XmlDocument and write the whole file
 * back at once; loaders parse node text and fall back to false or 0. Scene changes run through one
 * SceneFade coroutine: it covers the screen, unloads the scene held in sceneHandle, loads the next
 * one additively and waits for isSceneFadeOut before uncovering. Hall fades run in a second,
 * endless coroutine driven by flags that HallFade sets.
 */
using DG.Tweening;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// 게임에 필요한 기능 제공
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
    /// <summary>
    /// Player save data, loaded from SaveDataFileName.FilePath in FindXMLFile; every Save*XMLFile
    /// call rewrites that file from this document.
    /// </summary>
    [Header("XML")]
    private XmlDocument xmlDocument = new XmlDocument();
    /// <summary>
    /// Collection unlock/confirm data, loaded from SaveDataFileName.CollectionFilePath; the
    /// Set*CollectionXML methods save it back after each change.
    /// </summary>
    private XmlDocument collectionXML = new XmlDocument();

    /// <summary>
    /// sceneMode and sceneNumber describe the scene most recently requested through SceneFade; they
    /// are set before the old scene is unloaded.
    /// </summary>
    [Header("SceneMode")]
    [SerializeField] private SceneMode sceneMode;
    [SerializeField] private int sceneIndex;
    [SerializeField] private int sceneNumber;
    [Header("Level")]
    [SerializeField] private int sceneLevel;

    //Instantiate Scene
    [Header("AssetReference")]
    [SerializeField] private AssetReference[] mainSceneAssets;
    /// <summary>
    /// Index arrays for Addressables scenes; GetSceneAsset picks the entry whose position equals
    /// the key passed to SceneFadeIn.
    /// </summary>
    [SerializeField] private AssetReference[] stageSceneAssets;
    [SerializeField] private AssetReference[] bossSceneAssets;
    /// <summary>
    /// Called by SceneFade while the screen is fully covered, before the old scene is unloaded.
    /// </summary>
    private Action sceneLoadBefore;
    /// <summary>
    /// Called by SceneFade right after the new scene is activated, still behind the cover.
    /// </summary>
    private Action sceneLoadAfter;
    /// <summary>
    /// Handle of the current content scene; SceneFade unloads it before loading the next one, so
    /// only one such scene is loaded at a time.
    /// </summary>
    private AsyncOperationHandle<SceneInstance> sceneHandle;

    /// <summary>
    /// Extra Main scene (mainSceneAssets[2]) loaded only when Main key 3 is requested; it stays
    /// loaded through Stage and Boss scenes and is unloaded on the next switch to Main.
    /// </summary>
    private AsyncOperationHandle<SceneInstance> singletonSceneHandle;
    /// <summary>
    /// Setting replaces the whole delegate, so a caller that wants to keep other handlers must
    /// combine with the current value.
    /// </summary>
    public Action SceneLoadBefore
    {
        set
        {
            sceneLoadBefore = value;
        }
        get
        {
            return sceneLoadBefore;
        }
    }

    public Action SceneLoadAfter
    {
        set
        {
            sceneLoadAfter = value;
        }
        get
        {
            return sceneLoadAfter;
        }
    }
    public int SceneLevel
    {
        set
        {
            sceneLevel = value;
        }
        get
        {
            return sceneLevel;
        }
    }

    public int SceneNumber
    {
        get
        {
            return sceneNumber;
        }
    }


    public SceneMode SceneMode
    {
        get
        {
            return sceneMode;
        }
    }

    // SceneFadeIn
    [Header("Logo Time")]
    [SerializeField] private float logoToMainTime;
    [Header("SceneFade")]
    private bool isSceneFadeIn = false;
    /// <summary>
    /// True from the start of a SceneFade run until its fade-out ends; while true, SceneFadeIn
    /// ignores new requests.
    /// </summary>
    public bool IsSceneFadeIn
    {
        get
        {
            return isSceneFadeIn;
        }
    }

    /// <summary>
    /// Released by SceneFadeOut, or set by GetSceneAsset for Main keys 0 and 1; SceneFade waits on
    /// it before fading out and clears it at the end.
    /// </summary>
    private bool isSceneFadeOut = false;

    // Hall FadeIn
    [Header("HallFade")]
    private bool isHallFadeIn = false;
    private bool isHallFadeOut = false;
    /// <summary>
    /// Becomes true once the hall overlay is fully opaque, so callers can poll HallFadeInComplete
    /// before changing what is behind it.
    /// </summary>
    private bool isHallFadeInComplete = false;
    public bool HallFadeIn
    {
        get
        {
            return isHallFadeIn;
        }
    }
    public bool HallFadeInComplete
    {
        get
        {
            return isHallFadeInComplete;
        }
    }

    // Fade
    [Header("Fade")]
    [SerializeField] private Image sceneFadeImg;
    [SerializeField] private Image hallFadeImg;
    /// <summary>
    /// Colour used for both the hall fade-in and fade-out; only its alpha is changed by the
    /// coroutine.
    /// </summary>
    private Color hallFadeColor;
    private float hallFadeInTime = 0.25f;
    private float hallFadeOutTime = 0.4f;

    /// <summary>
    /// The order matters: the save files must be loaded before either coroutine starts, since later
    /// scene code reads them through this manager.
    /// </summary>
    private void Awake()
    {
        MakeSingleton();

        // Raises DOTween's pool to 500 tweeners and 125 sequences, so many simultaneous tweens
        // don't force it to grow at runtime.
        DOTween.SetTweensCapacity(500, 125);

        FindXMLFile();

        StartCoroutine(LogoScene());
        // Runs for the lifetime of this object and sleeps until HallFade raises isHallFadeIn.
        StartCoroutine(HallFadeCoroutine());
    }

    private void Update()
    {
    }


    /// <summary>
    /// Needs a CreateXMLFile component on the same GameObject. Each file is created with its
    /// default content only if it is absent, so an existing save is never overwritten here.
    /// </summary>
    private void FindXMLFile()
    {
        var createXML = GetComponent<CreateXMLFile>();

        if (System.IO.File.Exists(SaveDataFileName.FilePath) == false)
        {
            createXML.CreateGameDataXml();
        }
        xmlDocument.Load(SaveDataFileName.FilePath);

        if (System.IO.File.Exists(SaveDataFileName.CollectionFilePath) == false)
        {
            createXML.CreateCollectionDataXML();
        }
        collectionXML.Load(SaveDataFileName.CollectionFilePath);
    }

    #region Collection XML

    //Type-Index
    public void SetUnlockCollectionXML(Collection _collection, int _index, bool _result)
    {
        // A null node means the index is out of range for that category, so the call changes
        // nothing and does not touch the file.
        XmlNode collecion = GetCollectionXmlNode(_collection, _index);
        if (collecion == null) { return; }

        // bool.ToString writes "True" or "False", which bool.TryParse reads back in
        // GetUnlockCollectionXML. The entry must have an Unlock child.
        collecion.SelectSingleNode("Unlock").InnerText = _result.ToString();
        // The whole collection document is written to disk on every change, so a crash right after
        // this call still keeps the new value.
        collectionXML.Save(SaveDataFileName.CollectionFilePath);
    }
    public bool GetUnlockCollectionXML(Collection _collection, int _index)
    {
        XmlNode collecion = GetCollectionXmlNode(_collection, _index);
        if (collecion == null) return false;

        // If the text can't be parsed, TryParse leaves _result false, so malformed or empty
        // entries read as locked.
        bool.TryParse(collecion.SelectSingleNode("Unlock").InnerText, out bool _result);
        return _result;
    }

    public void SetConfirmCollectionXML(Collection _collection, int _index, bool _result)
    {
        XmlNode collecion = GetCollectionXmlNode(_collection, _index);
        if (collecion == null) { return; }

        collecion.SelectSingleNode("Confirm").InnerText = _result.ToString();
        collectionXML.Save(SaveDataFileName.CollectionFilePath);
    }
    public bool GetConfirmCollectionXML(Collection _collection, int _index)
    {
        XmlNode collecion = GetCollectionXmlNode(_collection, _index);
        if (collecion == null) return false;

        bool.TryParse(collecion.SelectSingleNode("Confirm").InnerText, out bool _result);
        return _result;
    }

    /// <summary>
    /// Maps a category and a zero-based index to the element
    /// CollectionData/&lt;Category&gt;/&lt;Category&gt;Index_&lt;index&gt;. For example, Weapon
    /// with index 5 selects CollectionData/Weapon/WeaponIndex_5, while Weapon with index 43 logs a
    /// warning and returns null. The upper bounds differ by category: 43, 8, 13, 14, 6, 12, 51, 3,
    /// 2, 45, 7 and 30.
    /// </summary>
    private XmlNode GetCollectionXmlNode(Collection _collection, int _index)
    {
        switch (_collection)
        {
            case Collection.Weapon:

                if (_index >= 43)
                {
                    Debug.LogWarning("Weapon Index Must be less than 43");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Weapon/WeaponIndex_{_index}");

            case Collection.Upward:

                if (_index >= 8)
                {
                    Debug.LogWarning("Upward Index Must be less than 8");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Upward/UpwardIndex_{_index}");

            case Collection.Dash:

                if (_index >= 13)
                {
                    Debug.LogWarning("Dash Index Must be less than 13");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Dash/DashIndex_{_index}");

            case Collection.Shield:

                if (_index >= 14)
                {
                    Debug.LogWarning("Shield Index Must be less than 14");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Shield/ShieldIndex_{_index}");

            case Collection.Frame:

                if (_index >= 6)
                {
                    Debug.LogWarning("Frame Index Must be less than 6");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Frame/FrameIndex_{_index}");

            case Collection.Skill:

                if (_index >= 12)
                {
                    Debug.LogWarning("Skill Index Must be less than 12");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Skill/SkillIndex_{_index}");

            case Collection.Item:

                if (_index >= 51)
                {
                    Debug.LogWarning("Item Index Must be less than 51");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Item/ItemIndex_{_index}");

            case Collection.Status:

                if (_index >= 3)
                {
                    Debug.LogWarning("Status Index Must be less than 3");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Status/StatusIndex_{_index}");

            case Collection.NPC:

                if (_index >= 2)
                {
                    Debug.LogWarning("NPC Index Must be less than 2");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/NPC/NPCIndex_{_index}");

            // Monster and Boss return null for out-of-range indexes without logging a warning,
            // unlike the other categories.
            case Collection.Monster:
                if (_index >= 45)
                {
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Monster/MonsterIndex_{_index}");

            case Collection.Boss:
                if (_index >= 7)
                {
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Boss/BossIndex_{_index}");

            case Collection.Record:
                if (_index >= 30)
                {
                    Debug.LogWarning("Record Index Must be less than 30");
                    return null;
                }

                return collectionXML.SelectSingleNode($"CollectionData/Record/RecordIndex_{_index}");

            // Any Collection value without a case here throws, so a new category needs both a case
            // and matching elements in the collection file.
            default:
                throw new Exception($"GetXmlNode Default Error!\nCollection : {_collection}\nIndex : {_index}");
        }

    }

    #endregion

    #region XML
    /// <summary>
    /// Indexes 6 and above are ignored without saving; lower indexes must name an existing
    /// Frame_&lt;index&gt; element.
    /// </summary>
    public void SaveFrameXMLFile(int _index, bool _result)
    {
        if (_index >= 6) { return; }

        xmlDocument.SelectSingleNode("PlayerData/Unlock/Frame").SelectSingleNode($"Frame_{_index}").InnerText = _result.ToString();

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    public void SaveSkillXMLFile(int _index, bool _result)
    {
        if (_index >= 12) { return; }

        xmlDocument.SelectSingleNode("PlayerData/Unlock/Skill").SelectSingleNode($"Skill_{_index}").InnerText = _result.ToString();

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    public void SaveEquipmentXMLFile(UnlockEquipment _unlockEquipment, bool _result)
    {
        var _equipmnet = xmlDocument.SelectSingleNode("PlayerData/Unlock/Equipment");
        switch (_unlockEquipment)
        {
            case UnlockEquipment.Rifle:
                _equipmnet.SelectSingleNode("Rifle").InnerText = _result.ToString();
                break;
            case UnlockEquipment.Shutgun:
                _equipmnet.SelectSingleNode("Shutgun").InnerText = _result.ToString();
                break;
            case UnlockEquipment.Sniper:
                _equipmnet.SelectSingleNode("Sniper").InnerText = _result.ToString();
                break;
            case UnlockEquipment.Dash:
                _equipmnet.SelectSingleNode("Dash").InnerText = _result.ToString();
                break;
            case UnlockEquipment.Shield:
                _equipmnet.SelectSingleNode("Shield").InnerText = _result.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    /// <summary>
    /// Integer form of the enum overload: 0 Rifle, 1 Shutgun, 2 Sniper, 3 Dash, 4 Shield. Any other
    /// index returns before saving, so the file is left untouched.
    /// </summary>
    public void SaveEquipmentXMLFile(int _index, bool _result)
    {
        var _equipmnet = xmlDocument.SelectSingleNode("PlayerData/Unlock/Equipment");
        switch (_index)
        {
            default:
                return;
            case 0:
                _equipmnet.SelectSingleNode("Rifle").InnerText = _result.ToString();
                break;
            case 1:
                _equipmnet.SelectSingleNode("Shutgun").InnerText = _result.ToString();
                break;
            case 2:
                _equipmnet.SelectSingleNode("Sniper").InnerText = _result.ToString();
                break;
            case 3:
                _equipmnet.SelectSingleNode("Dash").InnerText = _result.ToString();
                break;
            case 4:
                _equipmnet.SelectSingleNode("Shield").InnerText = _result.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    /// <summary>
    /// 0 Damage, 1 Movement, 2 Resistance; any other index returns without writing the file.
    /// </summary>
    public void SaveStatusXMLFile(int _index, bool _result)
    {
        var status = xmlDocument.SelectSingleNode("PlayerData/Unlock/Status");

        switch (_index)
        {
            default:
                return;
            case 0:
                status.SelectSingleNode("Damage").InnerText = _result.ToString();
                break;
            case 1:
                status.SelectSingleNode("Movement").InnerText = _result.ToString();
                break;
            case 2:
                status.SelectSingleNode("Resistance").InnerText = _result.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    /// <summary>
    /// Stores an integer as text under PlayerData/StartSetting; a StartSetting value without a case
    /// still rewrites the file unchanged.
    /// </summary>
    public void SaveStartSettingXMLFile(StartSetting _startSetting, int _result)
    {
        var  startSetting = xmlDocument.SelectSingleNode("PlayerData/StartSetting");
        switch (_startSetting)
        {
            case StartSetting.Damage:
                startSetting.SelectSingleNode("Damage").InnerText = _result.ToString();
                break;
            case StartSetting.Movement:
                startSetting.SelectSingleNode("Movement").InnerText = _result.ToString();
                break;
            case StartSetting.Resistance:
                startSetting.SelectSingleNode("Resistance").InnerText = _result.ToString();
                break;
            case StartSetting.DeathCount:
                startSetting.SelectSingleNode("DeathCount").InnerText = _result.ToString();
                break;
            case StartSetting.Money:
                startSetting.SelectSingleNode("Money").InnerText = _result.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    public void SaveAIXMLFile(AIType _type, int _index)
    {
        var ai = xmlDocument.SelectSingleNode("PlayerData/NPCAIScript");
        switch (_type)
        {
            case AIType.FacilityManagement:
                ai.SelectSingleNode("FacilityManagementAI").InnerText = _index.ToString();
                break;
            case AIType.Shop:
                ai.SelectSingleNode("ShopAI").InnerText = _index.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    public void SaveResearcherXMLFile(Researcher _type, bool _value)
    {
        var ai = xmlDocument.SelectSingleNode("PlayerData/NPCAIScript");
        switch (_type)
        {
            case Researcher.Stage:
                ai.SelectSingleNode("StageResearcher").InnerText = _value.ToString();
                break;
            case Researcher.Boss:
                ai.SelectSingleNode("BossResearcher").InnerText = _value.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }
    /// <summary>
    /// Overwrites the stored counter with _value; callers that want to add must read it first with
    /// LoadCountXMLFile.
    /// </summary>
    public void SaveCountXMLFile(Count _type, int _value)
    {
        var count = xmlDocument.SelectSingleNode("PlayerData/Count");
        switch (_type)
        {
            case Count.DeathCount:
                count.SelectSingleNode("DeathCount").InnerText = _value.ToString();
                break;
            case Count.SinBossKillCount:
                count.SelectSingleNode("SinBossKillCount").InnerText = _value.ToString();
                break;
            case Count.Intro:
                count.SelectSingleNode("Intro").InnerText = _value.ToString();
                break;
        }

        xmlDocument.Save(SaveDataFileName.FilePath);
    }

    /// <summary>
    /// No range check here: _index must name an existing Frame_&lt;index&gt; element. Unparsable
    /// text yields false.
    /// </summary>
    public bool LoadFrameXMLFile(int _index)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Frame");
        bool _result = false;
        bool.TryParse(_node.SelectSingleNode($"Frame_{_index}").InnerText, out _result);

        return _result;
    }
    public bool LoadSkillXMLFile(int _index)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Skill");
        bool _result = false;
        bool.TryParse(_node.SelectSingleNode($"Skill_{_index}").InnerText, out _result);

        return _result;
    }
    public bool LoadEquipmentXMLFile(UnlockEquipment _unlockEquipment)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Equipment");
        bool _result = false;
        switch (_unlockEquipment)
        {
            case UnlockEquipment.Rifle:
                bool.TryParse(_node.SelectSingleNode("Rifle").InnerText, out _result);
                break;
            case UnlockEquipment.Shutgun:
                bool.TryParse(_node.SelectSingleNode("Shutgun").InnerText, out _result);
                break;
            case UnlockEquipment.Sniper:
                bool.TryParse(_node.SelectSingleNode("Sniper").InnerText, out _result);
                break;
            case UnlockEquipment.Dash:
                bool.TryParse(_node.SelectSingleNode("Dash").InnerText, out _result);
                break;
            case UnlockEquipment.Shield:
                bool.TryParse(_node.SelectSingleNode("Shield").InnerText, out _result);
                break;
        }
        return _result;
    }
    /// <summary>
    /// Integer form of LoadEquipmentXMLFile(UnlockEquipment), using the same 0–4 mapping as
    /// SaveEquipmentXMLFile(int).
    /// </summary>
    public bool LoadEquipmentXMLFile(int _index)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Equipment");

        bool _result = false;
        switch (_index)
        {
            case 0:
                bool.TryParse(_node.SelectSingleNode("Rifle").InnerText, out _result);
                break;
            case 1:
                bool.TryParse(_node.SelectSingleNode("Shutgun").InnerText, out _result);
                break;
            case 2:
                bool.TryParse(_node.SelectSingleNode("Sniper").InnerText, out _result);
                break;
            case 3:
                bool.TryParse(_node.SelectSingleNode("Dash").InnerText, out _result);
                break;
            case 4:
                bool.TryParse(_node.SelectSingleNode("Shield").InnerText, out _result);
                break;
            // Out-of-range indexes log a warning and read as locked instead of throwing.
            default:
                _result = false;
                Debug.LogWarning("UnlockEquipment OutOfIndex");
                break;

        }
        return _result;
    }

    public bool LoadStatusXMLFile(UnlockStatus _unlockStatus)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Status");
        bool _result = false;
        switch (_unlockStatus)
        {
            case UnlockStatus.Damage:
                bool.TryParse(_node.SelectSingleNode("Damage").InnerText, out _result);
                break;
            case UnlockStatus.Movement:
                bool.TryParse(_node.SelectSingleNode("Movement").InnerText, out _result);
                break;
            case UnlockStatus.Resistance:
                bool.TryParse(_node.SelectSingleNode("Resistance").InnerText, out _result);
                break;
        }
        return _result;
    }

    public bool LoadStatusXMLFile(int _index)
    {
        var _node = xmlDocument.SelectSingleNode("PlayerData/Unlock/Status");

        bool _result = false;
        switch (_index)
        {
            case 0:
                bool.TryParse(_node.SelectSingleNode("Damage").InnerText, out _result);
                break;
            case 1:
                bool.TryParse(_node.SelectSingleNode("Movement").InnerText, out _result);
                break;
            case 2:
                bool.TryParse(_node.SelectSingleNode("Resistance").InnerText, out _result);
                break;
            default:
                _result = false;
                Debug.LogWarning("UnlockStatus OutOfIndex");
                break;

        }
        return _result;
    }

    /// <summary>
    /// Returns 0 for a StartSetting without a case or for text that isn't an integer.
    /// </summary>
    public int LoadStartSettingXMLFile(StartSetting _startSetting)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/StartSetting");
        int _result = 0 ;
        switch (_startSetting)
        {
            case StartSetting.Damage:
                int.TryParse(_node.SelectSingleNode("Damage").InnerText, out _result);
                break;
            case StartSetting.Movement:
                int.TryParse(_node.SelectSingleNode("Movement").InnerText, out _result);
                break;
            case StartSetting.Resistance:
                int.TryParse(_node.SelectSingleNode("Resistance").InnerText, out _result);
                break;
            case StartSetting.DeathCount:
                int.TryParse(_node.SelectSingleNode("DeathCount").InnerText, out _result);
                break;
            case StartSetting.Money:
                int.TryParse(_node.SelectSingleNode("Money").InnerText, out _result);
                break;
        }

        return _result;

    }
    /// <summary>
    /// Returns the stored script index, but any stored value of 3 or more is replaced on each call
    /// by a random pick. Random.Range with ints excludes the maximum, so FacilityManagement gives
    /// 3–14 and Shop gives 3–8. For example, a stored 1 returns 1, while a stored 7 for Shop may
    /// return 3 one call and 8 the next.
    /// </summary>
    public int LoadAIXMLFile(AIType _type)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/NPCAIScript");

        int ai = 0;
        switch (_type)
        {
            case AIType.FacilityManagement:
                int.TryParse(_node.SelectSingleNode("FacilityManagementAI").InnerText, out ai);
                ai = ai >= 3 ? UnityEngine.Random.Range(3, 15) : ai;
                break;
            case AIType.Shop:
                int.TryParse(_node.SelectSingleNode("ShopAI").InnerText, out ai);
                ai = ai >= 3 ? UnityEngine.Random.Range(3, 9) : ai;
                break;
        }

        return ai;
    }
    public bool LoadResearcherXMLFile(Researcher _type)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/NPCAIScript");

        bool value = false;
        switch (_type)
        {
            case Researcher.Stage:
                bool.TryParse(_node.SelectSingleNode("StageResearcher").InnerText, out value);
                break;
            case Researcher.Boss:
                bool.TryParse(_node.SelectSingleNode("BossResearcher").InnerText, out value);
                break;
        }

        return value;
    }
    public int LoadCountXMLFile(Count _type)
    {
        XmlNode _node = xmlDocument.SelectSingleNode("PlayerData/Count");

        int value = 0;
        switch (_type)
        {
            case Count.DeathCount:
                int.TryParse(_node.SelectSingleNode("DeathCount").InnerText, out value);
                break;
            case Count.SinBossKillCount:
                int.TryParse(_node.SelectSingleNode("SinBossKillCount").InnerText, out value);
                break;
            case Count.Intro:
                int.TryParse(_node.SelectSingleNode("Intro").InnerText, out value);
                break;
        }

        return value;
    }

    #endregion

    #region Time
    /// <summary>
    /// Tweens Time.timeScale down to _rate over _startTime seconds, holds it for _during seconds,
    /// then tweens it back to 1 over _endTime. SetUpdate(true) makes the tweens run on unscaled
    /// time; otherwise a low scale would slow its own recovery.
    /// </summary>
    public void SetTimeScale(float _startTime, float _during, float _endTime, float _rate)
    {
        // Rates below 0.1 are raised to 0.1; for example, a rate of 0.02 becomes 0.1.
        if (_rate < 0.1f)
        {
            _rate = 0.1f;
        }
        DOTween.Sequence()
            .Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, _rate, _startTime).SetEase(Ease.OutExpo).SetUpdate(true))
            .AppendInterval(_during).SetUpdate(true)
            .Append(DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1, _endTime).SetEase(Ease.InExpo).SetUpdate(true));
    }

    #endregion

    #region Scene
    /// <summary>
    /// Requests are dropped while a scene fade is already running, so only one SceneFade coroutine
    /// exists at a time.
    /// </summary>
    public void SceneFadeIn(SceneMode _sceneMode, int _key)
    {
        if (isSceneFadeIn) { return; }

        StartCoroutine(SceneFade(_sceneMode, _key));
    }
    /// <summary>
    /// Lets the pending SceneFade uncover the screen. A call made before the fade reaches its wait
    /// still counts, unless GetSceneAsset overwrites the flag for a Main scene.
    /// </summary>
    public void SceneFadeOut()
    {
        isSceneFadeOut = true;
    }

    /// <summary>
    /// true starts a fade-in lasting _time seconds; false requests the fade-out. Both calls replace
    /// the shared hallFadeColor, so the out colour can differ from the in colour.
    /// </summary>
    public void HallFade(bool isValue, float _time, Color color)
    {
        hallFadeColor = color;
        // FadeIn
        if (isValue)
        {
            hallFadeInTime = _time;
            isHallFadeIn = true;
        }
        // FadeOut
        else
        {
            hallFadeOutTime = _time;
            isHallFadeOut = true;
        }
    }

    /// <summary>
    /// Loads Main scene 0 additively at startup and keeps its handle in sceneHandle, so the first
    /// SceneFade unloads it. The GetSceneAsset call also sets isSceneFadeOut, which stays true
    /// until a SceneFade run clears it.
    /// </summary>
    private IEnumerator LogoScene()
    {
        sceneHandle = Addressables.LoadSceneAsync(GetSceneAsset(SceneMode.Main, 0), LoadSceneMode.Additive);
        yield return new WaitUntil(() => sceneHandle.IsDone);
        yield return sceneHandle.Result.ActivateAsync();
    }

    /// <summary>
    /// Full scene switch: fade to opaque (about one second), mute the listener, unload the old
    /// scene, load the new one, wait for the fade-out signal, then fade back (about one second).
    /// </summary>
    IEnumerator SceneFade(SceneMode _sceneMode, int _key)
    {
        isSceneFadeIn = true;

        var color = sceneFadeImg.color;
        float timer = 0f;
        // Equipment is switched off during the transition for every target except Main, and
        // switched back on after loading for the same targets.
        if (_sceneMode != SceneMode.Main)
        {
            SingletonBehaviour<EquipmentManager>.Instance?.Ability.AllEquipmentEnabled(false);
        }

        sceneFadeImg.gameObject.SetActive(true);
        SingletonBehaviour<AudioManager>.Instance.FadeInSecondBGM(1);
        // Lerp clamps its factor, so alpha reaches 1 once timer passes 1 second and the loop ends
        // on that frame.
        while (sceneFadeImg.color.a < 1f)
        {
            timer += Time.deltaTime;
            color.a = Mathf.Lerp(0, 1f, timer);
            SingletonBehaviour<AudioManager>.Instance.SetBGMVolume(timer, true);
            sceneFadeImg.color = color;
            yield return null;
        }

        // The listener is looked up again after loading, so it is re-enabled on the player or
        // camera that exists in the new scene.
        if (GameObject.FindWithTag("Player") == null)
        {
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<AudioListener>().enabled = false;
        }
        sceneLoadBefore?.Invoke();

        // Updated before the unload so handlers and readers of SceneMode/SceneNumber already see
        // the target scene.
        sceneMode = _sceneMode;
        sceneNumber = _key;
        // IsValid guards the first switch, when no content scene has been loaded, and calls made
        // after a handle was released.
        if (sceneHandle.IsValid())
        {
            yield return Addressables.UnloadSceneAsync(sceneHandle);
            yield return Resources.UnloadUnusedAssets();
        }
        // Going to Main always drops the extra scene held in singletonSceneHandle; for key 3 it is
        // then reloaded before the main content scene.
        if (_sceneMode == SceneMode.Main)
        {
            if (singletonSceneHandle.IsValid())
            {
                yield return Addressables.UnloadSceneAsync(singletonSceneHandle);
                yield return Resources.UnloadUnusedAssets();
            }

            if (_key == 3)
            {
                singletonSceneHandle = Addressables.LoadSceneAsync(GetSceneAsset(SceneMode.Main, 2), LoadSceneMode.Additive);
                yield return new WaitUntil(() => singletonSceneHandle.IsDone);
                yield return singletonSceneHandle.Result.ActivateAsync();
            }
        }

        // For Main keys 0 and 1, this GetSceneAsset call also sets isSceneFadeOut to true, so the
        // fade-out below starts without waiting for SceneFadeOut. For other Main keys it sets the
        // flag to false.
        sceneHandle = Addressables.LoadSceneAsync(GetSceneAsset(_sceneMode, _key), LoadSceneMode.Additive);
        yield return new WaitUntil(() => sceneHandle.IsDone);
        yield return sceneHandle.Result.ActivateAsync();
        sceneLoadAfter?.Invoke();

        // For Stage and Boss scenes the screen stays covered until some code calls SceneFadeOut.
        yield return new WaitUntil(() => isSceneFadeOut);
        if (GameObject.FindWithTag("Player") == null)
        {
            Camera.main.gameObject.GetComponent<AudioListener>().enabled = true;
        }
        else
        {
            GameObject.FindWithTag("Player").GetComponent<AudioListener>().enabled = true;
        }

        if (_sceneMode != SceneMode.Main)
        {
            SingletonBehaviour<EquipmentManager>.Instance?.Ability.AllEquipmentEnabled(true);
        }

        // The colour reused here still has alpha 1 from the fade-in, and the loop lowers it back
        // to 0 over about one second.
        timer = 0f;
        while (sceneFadeImg.color.a > 0f)
        {
            timer += Time.deltaTime;
            color.a = Mathf.Lerp(1f, 0f, timer);
            SingletonBehaviour<AudioManager>.Instance.SetBGMVolume(timer, false);
            sceneFadeImg.color = color;
            yield return null;
        }

        // Clearing both flags last allows SceneFadeIn to accept the next request only after the
        // overlay is hidden.
        sceneFadeImg.gameObject.SetActive(false);
        isSceneFadeIn = false;
        isSceneFadeOut = false;
    }

    /// <summary>
    /// Endless loop, one hall fade cycle per pass: wait for isHallFadeIn, fade to opaque, report
    /// completion, wait for isHallFadeOut, fade to clear, reset all three flags.
    /// </summary>
    IEnumerator HallFadeCoroutine()
    {
        while (true)
        {
            yield return new WaitUntil(() => isHallFadeIn);

            var color = hallFadeColor;
            float timer = 0f;

            // Equipment stays disabled from the start of the fade-in until the fade-out request
            // arrives.
            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);

            hallFadeImg.gameObject.SetActive(true);
            // A time of 0 or less skips this loop, leaving the image at the colour it had before.
            while (timer < hallFadeInTime)
            {

                timer += Time.deltaTime;
                // The alpha is normalised by the duration; with the default 0.25 s, a timer of
                // 0.125 gives alpha 0.5.
                color.a = Mathf.Lerp(0, 1f, timer / hallFadeInTime);
                hallFadeImg.color = color;
                yield return null;
            }
            isHallFadeInComplete = true;

            // If HallFade(false) was called before the fade-in finished, the flag is already set
            // and the fade-out starts at once.
            yield return new WaitUntil(() => isHallFadeOut);

            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);

            timer = 0f;
            // Re-read so a colour passed with the fade-out request takes effect.
            color = hallFadeColor;
            while (timer < hallFadeOutTime)
            {
                timer += Time.deltaTime;
                color.a = Mathf.Lerp(1f, 0f, timer / hallFadeOutTime);
                hallFadeImg.color = color;
                yield return null;
            }
            hallFadeImg.gameObject.SetActive(false);

            isHallFadeIn = false;
            isHallFadeOut = false;
            isHallFadeInComplete = false;
            // Waits one frame before checking isHallFadeIn again, so every cycle is at least one
            // frame apart.
            yield return null;
        }
    }

    /// <summary>
    /// Returns the asset at _sceneIndex for the mode; an index outside the array throws. For Main
    /// it also sets isSceneFadeOut to true for indexes 0 and 1 and to false otherwise, which
    /// decides whether SceneFade waits for SceneFadeOut.
    /// </summary>
    private AssetReference GetSceneAsset(SceneMode _sceneMode, int _sceneIndex)
    {
        switch (_sceneMode)
        {
            case SceneMode.Main:
                isSceneFadeOut = _sceneIndex == 0 || _sceneIndex == 1;
                return mainSceneAssets[_sceneIndex];
            case SceneMode.Stage:
                return stageSceneAssets[_sceneIndex];
            case SceneMode.Boss:
                return bossSceneAssets[_sceneIndex];
            default:
                throw new ArgumentOutOfRangeException(nameof(_sceneMode));
        }
    }
    #endregion

}
