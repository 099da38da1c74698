/*
 * Runs a gold shop NPC that offers up to three items, each picked by weighted random rolls from a
 * configured asset list, and sells them for the player's gold. The first Interact copies the asset
 * list, scales stage-dependent prices, rolls the slots and fills ShopUI. Later Interacts only
 * refresh the UI and close slots whose unlock condition no longer holds. shopSlotState,
 * goldSpawnAssetArray and the ShopUI arrays all share slot positions 0–2. A paid respawn rerolls
 * this shop and every linked AddressableGoldSpawner, and each respawn raises the price. Bought
 * items are spawned through Addressables and released when this object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using UnityEngine.UI;

/// <summary>
/// One shop entry. percentage is its weight in the roll, gold is its price, and condition with
/// conditionIndex decides whether the item may still be offered.
/// </summary>
[System.Serializable]
public class GoldNPCSpawnAsset
{
    public AssetReference asset;
    public int assetIndex;
    public bool isMultiplyStage;
    public int gold;
    public float percentage;

    public SpawnAssetCondition condition;
    public int conditionIndex;
}

public class AddressableGoldNPCSpawner : MonoBehaviour, IInteractable
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    /// <summary>
    /// The currently rolled slots. Slot i here matches shopSlotState[i] and position i in the
    /// arrays passed to ShopUI.
    /// </summary>
    [SerializeField] private List<GoldNPCSpawnAsset> goldSpawnAssetArray = new List<GoldNPCSpawnAsset>(capacity: 3);
    private List<GameObject> spawnList = new List<GameObject>(capacity: 64);
    /// <summary>
    /// true marks a slot that can still be bought. A purchase or a failed condition on a later
    /// visit sets it to false.
    /// </summary>
    private bool[] shopSlotState = { true, true, true };

    [Header("SpawnAssetList")]
    [SerializeField] private List<GoldNPCSpawnAsset> goldSpawnAssets;
    /// <summary>
    /// A working copy that rolls draw from and remove entries from, so picks within one roll never
    /// repeat.
    /// </summary>
    [SerializeField] private List<GoldNPCSpawnAsset> tempGoldSpawnAssets;

    [Header("Respawn")]
    [SerializeField] private int respawnGold;
    [SerializeField] private int respawnPlusGold;

    [SerializeField] private AddressableGoldSpawner[] spawners;

    private Player player;

    private TalkToNpc talkToNpc;
    private ShopUI shopUI;

    /// <summary>
    /// Becomes true on the first Interact so the list setup and price scaling run once, and later
    /// visits only refresh.
    /// </summary>
    private bool isSetList = false;

    private const float DefaultSoftZoneWidth = 0.03f;
    private const float DefaultSoftZoneHeight = 0.106f;
    private const float DefaultScreenY = 0.5f;
    
    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start()
    {
        talkToNpc = SingletonBehaviour<UIManager>.Instance.talkToNpc;
        shopUI = SingletonBehaviour<UIManager>.Instance.shopUI.GetComponent<ShopUI>();
    }

    private void OnDestroy()
    {
        // Every spawned item was created with Addressables.InstantiateAsync, so each one is
        // released through Addressables here rather than destroyed directly.
        for (int i = 0; i < spawnList.Count; i++)
        {
            if (spawnList[i] != null)
                Addressables.ReleaseInstance(spawnList[i]);
        }
    }

    public bool Interact()
    {
        if (!isSetList)
        {
            isSetList = true;

            SetList();
            SetStageGold();

            SetSpawnArray();
            SetNPCUI(_isDuplicate: false);
        }
        else
        {
            // Reuses the existing slots, closing any whose unlock condition has become false since
            // they were rolled.
            SetNPCUI(_isDuplicate: true);
        }

        shopUI.SetSpawner(this);
        // Dialogue progress comes from the saved shop AI value. CheckRespawnButton also reads that
        // value to decide on the respawn button.
        talkToNpc.SetProgress = SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.Shop);
        talkToNpc.OnOffUI(true, ConversationMode.ShopMode);
        CheckRespawnButton();

        return true;
    }

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    public bool IsPossibleSpawn()
    {
        return shopSlotState.Contains(true);
    }

    public bool Respawn()
    {
        if (!IsPossibleSpawn())
            return false;

        goldSpawnAssetArray.Clear();
        
        SetList();
        SetSpawnArray();
        SetNPCUI(_isDuplicate: false);
        return true;
    }

    private void CheckRespawnButton()
    {
        // Collects whether this shop and each linked spawner still has something to offer. The
        // button is shown if any of them does and the shop dialogue progress is above zero.
        List<bool> returnBools = new List<bool>();

        returnBools.Add(IsPossibleSpawn());

        for (int i = 0; i < spawners.Length; i++)
        {
            returnBools.Add(spawners[i].IsPossibleSpawn());
        }

        if(returnBools.Contains(true) && SingletonBehaviour<GameManager>.Instance.LoadAIXMLFile(AIType.Shop) > 0)
        {
            talkToNpc.shopRespawnBtn.SetActive(true);
            // The handler is removed before it is added, so repeated visits keep a single
            // RespawnShopItem call on respawnAction.
            talkToNpc.respawnAction -= RespawnShopItem;
            talkToNpc.respawnAction += RespawnShopItem;
            talkToNpc.InputCurrentRespawnMoney(respawnGold);
        }
        else
        {
            talkToNpc.shopRespawnBtn.SetActive(false);
        }
    }

    public void RespawnShopItem()
    {
        // Nothing happens when the player cannot pay. Otherwise every linked spawner and this shop
        // reroll first, and then the price grows. For example, respawnGold 100 with
        // respawnPlusGold 50 costs 100, then 150, then 200.
        if (player.Gold >= respawnGold)
        {
            player.Gold -= respawnGold;

            for (int i = 0; i < spawners.Length; i++)
            {
                spawners[i].Respawn();
            }

            // The return value is ignored, so this shop's slots stay as they were when none of
            // them was still open.
            Respawn();

            respawnGold += respawnPlusGold;
            talkToNpc.InputCurrentRespawnMoney(respawnGold);
        }
    }

    public bool BuyItem(int _assetIndex)
    {
        // Finds the slot holding the requested asset index. If two slots hold it, the later one
        // wins.
        int index = -1;
        GoldNPCSpawnAsset instantiateObj = null;

        for (int i = 0; i < goldSpawnAssetArray.Count; i++)
        {
            if (goldSpawnAssetArray[i].assetIndex == _assetIndex)
            {
                index = i;
                instantiateObj = goldSpawnAssetArray[i];
            }
        }

        if (player.Gold >= instantiateObj.gold)
        {
            // Closing the slot before spawning keeps the same slot from being bought twice.
            shopSlotState[index] = false;

            player.Gold -= instantiateObj.gold;

            Instantiate(instantiateObj.asset);

            return true;
        }

        return false;
    }

    private void Instantiate(AssetReference _asset)
    {
        if (!_asset.RuntimeKeyIsValid())
        {
            Debug.LogWarning("Asset Null Error");
            return;
        }

        // WaitForCompletion blocks until the instance exists, so its position can be set on the
        // next line. It spawns at the player's position.
        GameObject obj = Addressables.InstantiateAsync(_asset).WaitForCompletion();
        obj.transform.position = player.transform.position;

        spawnList.Add(obj);
    }

    private void SetList()
    {
        // Rebuilds the working list from the configured assets so each roll starts from the full
        // set.
        tempGoldSpawnAssets = new List<GoldNPCSpawnAsset>(goldSpawnAssets.Count);

        for (int i = 0; i < goldSpawnAssets.Count; i++)
        {
            tempGoldSpawnAssets.Add(goldSpawnAssets[i]);
        }
    }

    private void SetStageGold()
    {
        for (int i = 0; i < tempGoldSpawnAssets.Count; i++)
        {
            if(tempGoldSpawnAssets[i].isMultiplyStage)
            {
                // A price flagged for stage scaling is multiplied by the scene level. For example,
                // 30 gold at SceneLevel 3 becomes 90.
                tempGoldSpawnAssets[i].gold *= SingletonBehaviour<GameManager>.Instance.SceneLevel;
            }
        }
    }

    /// <summary>
    /// Fills goldSpawnAssetArray by recursive weighted draws. Each call renormalizes the remaining
    /// weights, rolls a value in 0–1 and walks the cumulative weights to find the entry whose band
    /// holds the roll. That entry is taken if its condition passes and discarded otherwise. Either
    /// way it leaves the working list, and drawing continues until three slots are filled. For
    /// example, weights 0.5, 0.3 and 0.2 with a roll of 0.6 pass entry 0's band of 0 to 0.5 and
    /// land in entry 1's band of 0.5 to 0.8.
    /// </summary>
    private void SetSpawnArray()
    {
        SetMultiplyPercentage();

        float randomValue = UnityEngine.Random.Range(0f, 1.0f);
        float accumulatePercentage = 0;
        
        for (int i = 0; i < tempGoldSpawnAssets.Count; i++)
        {
            if(accumulatePercentage <= randomValue && randomValue < (accumulatePercentage + tempGoldSpawnAssets[i].percentage))
            {
                if(CheckCondition(tempGoldSpawnAssets[i]))
                {
                    goldSpawnAssetArray.Add(tempGoldSpawnAssets[i]);
                    tempGoldSpawnAssets.RemoveAt(i);

                    // The recursion stops at three slots, matching the three shop positions.
                    if(goldSpawnAssetArray.Count < 3)
                        SetSpawnArray();
                }
                else
                {
                    tempGoldSpawnAssets.RemoveAt(i);
                    SetSpawnArray();
                }

                // Every branch that found a band returns here, so the fallback below only runs
                // when the roll fell outside all bands, as with an empty list or a roll landing
                // exactly on the total weight.
                return;
            }

            accumulatePercentage += tempGoldSpawnAssets[i].percentage;
        }

        Debug.LogWarning("Spawn Error");
        // The fallback takes entries from the end of the working list until three slots are filled
        // or the list is empty. An entry whose condition fails is dropped and still uses up one
        // pass of the loop.
        for (int i = goldSpawnAssetArray.Count; i < 3 && tempGoldSpawnAssets.Count > 0; i++)
        {
            GoldNPCSpawnAsset temp = tempGoldSpawnAssets[tempGoldSpawnAssets.Count-1];

            if (CheckCondition(temp))
            {
                goldSpawnAssetArray.Add(temp);
            }

            tempGoldSpawnAssets.RemoveAt(tempGoldSpawnAssets.Count-1);
        }
    }

    private void SetNPCUI(bool _isDuplicate)
    {
        // The arrays are always three long. Positions with no rolled slot stay 0 when fewer than
        // three items were found.
        int[] _assetIndexArray = new int[3];
        int[] _goldArray = new int[3];

        for (int i = 0; i < goldSpawnAssetArray.Count; i++)
        {
            // The unique-item check is one-shot and was already used when the slot was rolled.
            if(_isDuplicate && shopSlotState[i] && goldSpawnAssetArray[i].condition != SpawnAssetCondition.UniqueItem && !CheckCondition(goldSpawnAssetArray[i]))
                shopSlotState[i] = false;

            _assetIndexArray[i] = goldSpawnAssetArray[i].assetIndex;
            _goldArray[i] = goldSpawnAssetArray[i].gold;
        }

        shopUI.DataInput(_assetIndexArray, _goldArray, shopSlotState);
    }

    /// <summary>
    /// Scales the remaining weights up to a total of 1 when their total is below 1. For example,
    /// after removing the 0.3 entry, the weights 0.5 and 0.2 sum to 0.7 and become about 0.714 and
    /// 0.286. A total of 1 or more is left unchanged.
    /// </summary>
    private void SetMultiplyPercentage()
    {
        float sumPercentage = 0.0f;

        for (int i = 0; i < tempGoldSpawnAssets.Count; i++)
        {
            sumPercentage += tempGoldSpawnAssets[i].percentage;
        }

        if(sumPercentage >= 1.0f)
            return;

        float multiplyValue = 1.0f / sumPercentage;

        for (int i = 0; i < tempGoldSpawnAssets.Count; i++)
        {
            tempGoldSpawnAssets[i].percentage *= multiplyValue;
        }
    }

    private bool CheckCondition(GoldNPCSpawnAsset _spawnAsset)
    {
        // The unlock conditions pass only while the matching save entry is still locked, so an
        // item that unlocks something stops being offered once that thing is unlocked. UniqueItem
        // is decided by DropTableManager for the asset's GUID. Any other condition always passes.
        switch(_spawnAsset.condition)
        {
            case SpawnAssetCondition.UnlockFrame:
                return SingletonBehaviour<GameManager>.Instance.LoadFrameXMLFile(_spawnAsset.conditionIndex) == false;
            case SpawnAssetCondition.UnlockSkill:
                return SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(_spawnAsset.conditionIndex) == false;
            case SpawnAssetCondition.UnlockEquipment:
                return SingletonBehaviour<GameManager>.Instance.LoadEquipmentXMLFile(_spawnAsset.conditionIndex) == false;
            case SpawnAssetCondition.UnlockStatus:
                return SingletonBehaviour<GameManager>.Instance.LoadStatusXMLFile(_spawnAsset.conditionIndex) == false;
            case SpawnAssetCondition.UniqueItem:
                return SingletonBehaviour<DropTableManager>.Instance.IsShopUniqueItem(_spawnAsset.asset.AssetGUID);
            default:
                return true;
        }
    }

    /// <summary>
    /// A public entry point for the shop's introductory conversation, since nothing in this class
    /// starts it.
    /// </summary>
    public void StartFirstNPC()
    {
        StartCoroutine(FirstNPC());
    }

    private IEnumerator FirstNPC()
    {
        // The intro waits until HallFadeInComplete reads false before taking over movement and the
        // camera.
        yield return new WaitUntil(() => !SingletonBehaviour<GameManager>.Instance.HallFadeInComplete);

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(false);

        CinemachineFramingTransposer composer = player.cinemachineVirtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();

        composer.m_SoftZoneWidth = 1.0f;
        composer.m_SoftZoneHeight = 1.0f;
        composer.m_ScreenY = 0.6f;

        player.cinemachineVirtualCamera.Follow = transform;
        player.cinemachineVirtualCamera.LookAt = transform;
        
        talkToNpc.SetProgress = 0;
        talkToNpc.OnOffUI(true, ConversationMode.ShopMode);

        yield return new WaitUntil(() => !talkToNpc.UIEnabled);

        player.cinemachineVirtualCamera.Follow = player.transform;
        player.cinemachineVirtualCamera.LookAt = player.transform;

        composer.m_ScreenY = DefaultScreenY;

        yield return new WaitForSeconds(2.0f);

        composer.m_SoftZoneWidth = DefaultSoftZoneWidth;
        composer.m_SoftZoneHeight = DefaultSoftZoneHeight;

        SingletonBehaviour<EquipmentManager>.Instance.Ability.Move.SetMoveActivation(true);

        // After the first conversation, the shop NPC's collection entry is unlocked and confirmed
        // in one step. This is skipped if the entry is already unlocked.
        if(!SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.NPC, (int)Researcher.Store))
        {
            SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.NPC, (int)Researcher.Store, true);
            SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.NPC, (int)Researcher.Store, true);
        }
    }
}
