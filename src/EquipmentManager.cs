/*
 * Holds the player's four swappable device slots (weapon, upward, dash and shield) and loads their
 * prefabs through Addressables. Start loads index 0 for every slot. Each later Instantiate call
 * loads a prefab asynchronously, and its completion callback copies the prefab's component into
 * the persistent device component with DeepCopy, records the instance and the chosen index, and
 * updates the inventory equipment page. Release undoes one slot by releasing its instance and
 * clearing its entry and flag; this must happen before a new instance is recorded, because
 * functionDic.Add throws on a duplicate key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class EquipmentManager : SingletonBehaviour<EquipmentManager>
{
    [SerializeField] InventorySkillPage inventorySkillPage;
    [SerializeField] InventoryFramePage inventoryFramePage;
    [SerializeField] InventoryEquipmentPage inventoryEquipmentPage;

    [Header("AssetReference")]
    [SerializeField] AssetReference[] weaponAssetReference;
    [SerializeField] AssetReference[] upwardAssetReference;
    [SerializeField] AssetReference[] dashAssetReference;
    [SerializeField] AssetReference[] shieldAssetReference;

    [Header("Sprite")]
    [SerializeField] EquipmentImage weaponImage;
    [SerializeField] EquipmentImage upwardImage;
    [SerializeField] EquipmentImage dashImage;
    [SerializeField] EquipmentImage shieldImage;

    [Header("Device")]
    [SerializeField] Weapon weaponDevice;
    [SerializeField] Move moveDevice;
    [SerializeField] Upward upwardDevice;
    [SerializeField] Armor armorDevice;
    [SerializeField] Dash dashDevice;
    [SerializeField] Shield shieldDevice;

    /// <summary>
    /// Asset index of the last completed load for each slot, read by GetEquipmentIndex.
    /// </summary>
    int weaponIndex;
    int upwardIndex;
    int dashIndex;
    int shieldIndex;

    [Header("Item")]
    [SerializeField] ItemAbility ability;
    /// <summary>
    /// Grade passed only to the initial weapon load; the other slots start with the default grade
    /// value.
    /// </summary>
    [SerializeField] WeaponGrade defaultWeaponGrade;

    /// <summary>
    /// One flag per slot, true from a completed load until Release clears it. Only these four types
    /// are keys, so Release throws for any other type because the indexer finds no entry.
    /// </summary>
    Dictionary<EquipmentType, bool> instantiateState = new Dictionary<EquipmentType, bool>()
    {
        { EquipmentType.WeaponDevice, false },
        { EquipmentType.UpwardDevice, false },
        { EquipmentType.DashDevice, false },
        { EquipmentType.ShieldDevice, false },
    };
    /// <summary>
    /// Loaded instance per slot; a type is present exactly while IsEquipment returns true for it.
    /// </summary>
    Dictionary<EquipmentType, GameObject> functionDic = new Dictionary<EquipmentType, GameObject>();

    public InventorySkillPage GetInventorySkillPage { get { return inventorySkillPage; } }
    public InventoryFramePage GetInventoryFramePage { get { return inventoryFramePage; } }
    public InventoryEquipmentPage GetInventoryEquipmentPage { get { return inventoryEquipmentPage; } }
    public bool IsInstantiateComplete
    {
        get
        {
            // True only when all four flags are set; after any Release it stays false until that
            // slot's new load completes.
            foreach (var item in instantiateState.Values)
            {
                if (!item)
                {
                    return false;
                }
            }
            return true;
        }
    }
    public Weapon WeaponDevice { get { return weaponDevice; } }
    public Move MoveDevice { get { return moveDevice; } }
    public Upward UpwardDevice { get { return upwardDevice; } }
    public Armor ArmorDevice { get { return armorDevice; } }
    public Dash DashDevice { get { return dashDevice; } }
    public Shield ShieldDevice { get { return shieldDevice; } }
    public ItemAbility Ability { get { return ability; } }

    private void Awake()
    {
        MakeSingleton();
    }
    /// <summary>
    /// The first load runs in Start, after Awake has registered the singleton.
    /// </summary>
    private void Start()
    {
        LoadEquipment();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        inventorySkillPage = null;
        inventoryEquipmentPage = null;
        instantiateState.Clear();
        functionDic.Clear();
        instantiateState = null;
        functionDic = null;

        for (int i = 0; i < weaponAssetReference.Length; i++)
        {
            weaponAssetReference[i] = null;
        }
        for (int i = 0; i < upwardAssetReference.Length; i++)
        {
            upwardAssetReference[i] = null;
        }
        for (int i = 0; i < dashAssetReference.Length; i++)
        {
            dashAssetReference[i] = null;
        }
        for (int i = 0; i < shieldAssetReference.Length; i++)
        {
            shieldAssetReference[i] = null;
        }
        weaponAssetReference = null;
        upwardAssetReference = null;
        dashAssetReference = null;
        shieldAssetReference = null;

        weaponImage = null;
        upwardImage = null;
        dashImage = null;
        shieldImage = null;

        weaponDevice = null;
        moveDevice = null;
        upwardDevice = null;
        armorDevice = null;
        dashDevice = null;
        shieldDevice = null;

        ability = null;

        Resources.UnloadUnusedAssets();
    }
    public Sprite GetEquipmentSprite(EquipmentType _equipmentType, int _index)
    {
        switch (_equipmentType)
        {
            case EquipmentType.WeaponDevice:
                return weaponImage.image[_index];
            case EquipmentType.UpwardDevice:
                return upwardImage.image[_index];
            case EquipmentType.DashDevice:
                return dashImage.image[_index];
            case EquipmentType.ShieldDevice:
                return shieldImage.image[_index];
            default:
                Debug.LogWarning("GetEquipmentSprite 오류");
                return null;
        }
    }
    public bool IsEquipment(EquipmentType _equipmentType)
    {
        return functionDic.ContainsKey(_equipmentType);
    }

    void LoadEquipment()
    {
        // Index 0 is the default asset in every slot. The loads are asynchronous, so they may
        // finish in any order.
        Instantiate(0, EquipmentType.WeaponDevice, defaultWeaponGrade);
        Instantiate(0, EquipmentType.UpwardDevice, default(WeaponGrade));
        Instantiate(0, EquipmentType.DashDevice, default(WeaponGrade));
        Instantiate(0, EquipmentType.ShieldDevice, default(WeaponGrade));
    }
    public void Instantiate(int _key, EquipmentType _equipmentType, WeaponGrade _weaponGrade = default)
    {
        // -1 is treated as the default index 0.
        if (_key == -1)
            _key = 0;

        switch (_equipmentType)
        {
            case EquipmentType.WeaponDevice:
                // The weapon slot releases its old instance before the load starts, so between
                // this call and the callback the slot is empty and IsInstantiateComplete is false.
                Release(EquipmentType.WeaponDevice);
                Addressables.InstantiateAsync(weaponAssetReference[_key], weaponDevice.transform).Completed += (AsyncOperationHandle<GameObject> handle) =>
                {
                    Weapon weapon = handle.Result.GetComponent<Weapon>();
                    // The loaded Weapon's data, together with the requested grade, is copied into
                    // the persistent weaponDevice. _weaponGrade and _key are captured by the
                    // lambda and read when the load finishes.
                    weaponDevice.DeepCopy(weapon, _weaponGrade);

                    handle.Result.SetActive(true);
                    functionDic.Add(EquipmentType.WeaponDevice, handle.Result);
                    instantiateState[EquipmentType.WeaponDevice] = true;

                    weaponIndex = _key;
                    // The page receives the grade first and then the equipped weapon index.
                    inventoryEquipmentPage.SetWeaponGrade(_weaponGrade.grade);
                    inventoryEquipmentPage.WeaponEquip(weaponIndex);

                };
                break;
            case EquipmentType.UpwardDevice:
                Addressables.InstantiateAsync(upwardAssetReference[_key], upwardDevice.transform).Completed += (AsyncOperationHandle<GameObject> handle) =>
                {
                    // The other slots release inside the callback, so the old instance stays in
                    // use until the new one is ready. Release must run before functionDic.Add, or
                    // the existing key makes Add throw.
                    Release(EquipmentType.UpwardDevice);
                    Upward upward = handle.Result.GetComponent<Upward>();
                    upwardDevice.DeepCopy(upward);

                    handle.Result.SetActive(true);
                    functionDic.Add(EquipmentType.UpwardDevice, handle.Result);
                    instantiateState[EquipmentType.UpwardDevice] = true;

                    upwardIndex = _key;
                    inventoryEquipmentPage.JumpEquip(upwardIndex);
                };
                break;
            case EquipmentType.DashDevice:
                Addressables.InstantiateAsync(dashAssetReference[_key], dashDevice.transform).Completed += (AsyncOperationHandle<GameObject> handle) =>
                {
                    Release(EquipmentType.DashDevice);
                    Dash dash = handle.Result.GetComponent<Dash>();
                    dashDevice.DeepCopy(dash);

                    handle.Result.SetActive(true);
                    functionDic.Add(EquipmentType.DashDevice, handle.Result);
                    instantiateState[EquipmentType.DashDevice] = true;

                    dashIndex = _key;
                    inventoryEquipmentPage.DashEquip(dashIndex);
                };
                break;
            case EquipmentType.ShieldDevice:
                Addressables.InstantiateAsync(shieldAssetReference[_key], shieldDevice.transform).Completed += (AsyncOperationHandle<GameObject> handle) =>
                {
                    Release(EquipmentType.ShieldDevice);
                    Shield shield = handle.Result.GetComponent<Shield>();
                    shieldDevice.DeepCopy(shield);

                    handle.Result.SetActive(true);
                    functionDic.Add(EquipmentType.ShieldDevice, handle.Result);
                    instantiateState[EquipmentType.ShieldDevice] = true;

                    shieldIndex = _key;
                    inventoryEquipmentPage.ShieldEquip(shieldIndex);
                };
                break;
            // Any other type loads nothing.
            default:
                break;
        }
    }
    /// <summary>
    /// Returns the index from the most recent completed load for that slot; until a load completes,
    /// the value is 0, the field's default.
    /// </summary>
    public int GetEquipmentIndex(EquipmentType _type)
    {
        switch (_type)
        {
            case EquipmentType.WeaponDevice:
                return weaponIndex;
            case EquipmentType.UpwardDevice:
                return upwardIndex;
            case EquipmentType.DashDevice:
                return dashIndex;
            case EquipmentType.ShieldDevice:
                return shieldIndex;
            default:
                Debug.LogWarning("장비 인덱스 오류");
                return 0;
        }
    }
    public void Release(EquipmentType equipmentType)
    {
        // There is nothing to release when the slot has no completed load, as with the weapon
        // slot's first load at startup.
        if (!instantiateState[equipmentType])
            return;

        if (equipmentType == EquipmentType.WeaponDevice)
        {
            //기존에 쏘고 있던 총알 회수
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("Bullet");
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("BulletHit");
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("BulletWallHit");
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("ThroughHit");
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("DisasterHit");
            SingletonBehaviour<ObjectPoolManager>.Instance.ReturnAllObject("DisasterThroughHit");
        }

        // The instance is released through Addressables, then the entry and the flag are cleared
        // so the next load can Add the same key again.
        Addressables.ReleaseInstance(functionDic[equipmentType]);
        functionDic.Remove(equipmentType);
        instantiateState[equipmentType] = false;
    }
}
