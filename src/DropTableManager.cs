/*
 * Keeps the run's drop rules and spawns drop objects through Addressables. Unique items, shop
 * items and unlock objects each use one-shot bookkeeping: a query returns true the first time an
 * id is allowed and marks it as used, so callers ask before spawning. Item pickups are
 * instantiated synchronously, registered under an increasing number and released by that number,
 * while changer devices are picked from four per-type asset arrays. Weapon grades are rolled from
 * inspector-set probability tables per level, which OnValidate keeps the same length as the first
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DropTableManager : SingletonBehaviour<DropTableManager>
{
    [Header("UniqueItem DropTable")]
    [SerializeField] int[] uniqueItem;
    /// <summary>
    /// Built in Awake from uniqueItem; entries are removed as they are spawned, so the set holds
    /// the unique ids still available to drop.
    /// </summary>
    HashSet<int> uniqueItemHashSet;
    /// <summary>
    /// Asset GUIDs already offered by a shop; it starts empty on every Awake.
    /// </summary>
    HashSet<string> shopUniqueItemHashSet;

    [Header("UnlockObject DropTable")]
    [SerializeField] bool[] spawnUnlockFrame;
    [SerializeField] bool[] spawnUnlockSkill;
    [SerializeField] bool[] spawnUnlockEquipment;
    [SerializeField] bool[] spawnUnlockStatus;

    [Header("Grade Probability")]
    [SerializeField] List<WeaponGrade> storyWeaponGradeLevel;
    [SerializeField] WeaponGrade infiniteWeaponGradeLevel;

    [Header("AssetReference")]
    [SerializeField] AssetReference[] itemAssetReference;
    [SerializeField] AssetReference[] weaponChangerAssetReference;
    [SerializeField] AssetReference[] upwardChangerAssetReference;
    [SerializeField] AssetReference[] dashChangerAssetReference;
    [SerializeField] AssetReference[] shieldChangerAssetReference;

    [Header("Item")]
    [SerializeField] InventoryItemEquip inventoryItemEquip;
    [SerializeField] Transform itemTransform;
    [SerializeField] EquipmentImage itemImage;

    public Dictionary<int, ItemObject> itemDic = new Dictionary<int, ItemObject>();
    /// <summary>
    /// Live item instances keyed by the registration number handed out in InstantiateItemObject.
    /// </summary>
    public Dictionary<int, GameObject> itemRegistrationDic = new Dictionary<int, GameObject>();
    public System.Action itemChangeAction;

    /// <summary>
    /// Next registration number; it only grows, so keys in itemRegistrationDic are not reused
    /// within the life of this component.
    /// </summary>
    int uniqueItemNumber;

    public Transform ItemTransform {  get { return itemTransform; } }

    private void OnValidate()
    {
        // Every level is resized to the entry count of level 0. WeaponGrade is a struct, so the
        // indexer returns a copy, but the copy shares the same list reference, so the resize
        // reaches the stored data.
        for (int i = 0; i < storyWeaponGradeLevel.Count; i++)
        {
            storyWeaponGradeLevel[i].InitArray(storyWeaponGradeLevel[0].gradePercentageList.Count);
        }
    }

    private void Awake()
    {
        MakeSingleton();
        // Built here so the set exists before the first query; a call that reached the set before
        // Awake would find it null.
        InitUniqueItemHashSet();

        shopUniqueItemHashSet = new HashSet<string>();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();

        uniqueItemHashSet.Clear();
        shopUniqueItemHashSet.Clear();
        uniqueItem = null;
        uniqueItemHashSet = null;
        shopUniqueItemHashSet = null;
        spawnUnlockFrame = null;
        spawnUnlockSkill = null;
        spawnUnlockEquipment = null;
        spawnUnlockStatus = null;

        storyWeaponGradeLevel.Clear();
        storyWeaponGradeLevel = null;

        for (int i = 0; i < itemAssetReference.Length; i++)
        {
            itemAssetReference[i] = null;
        }
        for (int i = 0; i < weaponChangerAssetReference.Length; i++)
        {
            weaponChangerAssetReference[i] = null;
        }
        for (int i = 0; i < upwardChangerAssetReference.Length; i++)
        {
            upwardChangerAssetReference[i] = null;
        }
        for (int i = 0; i < dashChangerAssetReference.Length; i++)
        {
            dashChangerAssetReference[i] = null;
        }
        for (int i = 0; i < shieldChangerAssetReference.Length; i++)
        {
            shieldChangerAssetReference[i] = null;
        }
        itemAssetReference = null;
        weaponChangerAssetReference = null;
        upwardChangerAssetReference = null;
        dashChangerAssetReference = null;
        shieldChangerAssetReference = null;

        inventoryItemEquip = null;
        itemTransform = null;
        itemImage = null;

        itemDic = null;

        itemRegistrationDic.Clear();
        itemRegistrationDic = null;

        itemChangeAction = null;

        Resources.UnloadUnusedAssets();
    }

    public GameObject InstantiateItemObject(int _index, Transform _parent, Vector3 _pos)
    {
        // WaitForCompletion blocks until the Addressables load finishes, so the caller gets a
        // ready object in the same frame. _index picks the prefab, while the registration key
        // comes from uniqueItemNumber.
        GameObject go = Addressables.InstantiateAsync(itemAssetReference[_index], _parent).WaitForCompletion();
        go.transform.position = _pos;

        // The instance is given its registration key so it can later be passed to ReleaseItem; for
        // example, the third item spawned gets key 2 and the counter moves on to 3.
        go.GetComponent<ItemRegistration>().index = uniqueItemNumber;
        itemRegistrationDic.Add(uniqueItemNumber, go);
        uniqueItemNumber++;
        return go;
    }
    public void ReleaseItem(int _index)
    {
        // Unknown or already released keys are ignored, so a second release of the same key does
        // nothing.
        if (!itemRegistrationDic.ContainsKey(_index))
            return;

        GameObject go = itemRegistrationDic[_index];
        itemRegistrationDic.Remove(_index);
        // The entry is removed before the instance is released, so the dictionary never holds a
        // released object.
        Addressables.ReleaseInstance(go);
    }
    public void PushItemUI(int _itemId, int _num)
    {
        inventoryItemEquip.ItemPush(_itemId, _num);
    }

    void InitUniqueItemHashSet()
    {
        uniqueItemHashSet = new HashSet<int>();
        for (int i = 0; i < uniqueItem.Length; i++)
        {
            uniqueItemHashSet.Add(uniqueItem[i]);
        }
    }
    /// <summary>
    /// Adding an id makes it spawnable again through IsSpawnUniqueItem; adding an id already
    /// present or removing one that is missing changes nothing.
    /// </summary>
    public void ChangeUniqueItemHashSet(int _index, bool _isAdd)
    {
        if (_isAdd)
        {
            uniqueItemHashSet.Add(_index);
        }
        else
        {
            uniqueItemHashSet.Remove(_index);
        }
    }
    /// <summary>
    /// Consumes the id: the first call for an id in the set returns true and removes it, so later
    /// calls return false until ChangeUniqueItemHashSet adds it back.
    /// </summary>
    public bool IsSpawnUniqueItem(int _index)
    {
        if (uniqueItemHashSet.Contains(_index))
        {
            uniqueItemHashSet.Remove(_index);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true only the first time a GUID is seen and records it; every later call with that
    /// GUID returns false.
    /// </summary>
    public bool IsShopUniqueItem(string _AssetGUID)
    {
        if (shopUniqueItemHashSet.Contains(_AssetGUID))
        {
            return false;
        }
        shopUniqueItemHashSet.Add(_AssetGUID);
        return true;
    }

    /// <summary>
    /// The same one-shot pattern is used by all four unlock arrays: false if the flag is already
    /// set, otherwise the flag is set and true is returned.
    /// </summary>
    public bool IsSpawnUnlockFrame(int _index)
    {
        if (spawnUnlockFrame[_index])
            return false;

        spawnUnlockFrame[_index] = true;
        return true;
    }
    public bool IsSpawnUnlockSkill(int _index)
    {
        if (spawnUnlockSkill[_index])
            return false;

        spawnUnlockSkill[_index] = true;
        return true;
    }
    public bool IsSpawnUnlockEquipment(int _index)
    {
        if (spawnUnlockEquipment[_index])
            return false;

        spawnUnlockEquipment[_index] = true;
        return true;
    }
    public bool IsSpawnUnlockStatus(int _index)
    {
        if (spawnUnlockStatus[_index])
            return false;

        spawnUnlockStatus[_index] = true;
        return true;
    }

    /// <summary>
    /// Picks the asset from the array for the equipment type and instantiates it synchronously at
    /// _pos; any type other than the four devices logs a warning and throws. Unlike item instances,
    /// changers are not registered here and are released with ReleaseChanger.
    /// </summary>
    public GameObject InstantiateChanger(EquipmentType _equipmentType, int _index, Transform _parent, Vector3 _pos)
    {
        AssetReference changerAsset = null;

        switch (_equipmentType)
        {
            case EquipmentType.WeaponDevice:
                changerAsset = weaponChangerAssetReference[_index];
                break;
            case EquipmentType.UpwardDevice:
                changerAsset = upwardChangerAssetReference[_index];
                break;
            case EquipmentType.DashDevice:
                changerAsset = dashChangerAssetReference[_index];
                break;
            case EquipmentType.ShieldDevice:
                changerAsset = shieldChangerAssetReference[_index];
                break;
            default:
                Debug.LogWarning("EquipmentType 스위치 오류");
                throw new System.Exception();
        }
        GameObject go = Addressables.InstantiateAsync(changerAsset, _parent).WaitForCompletion();
        go.transform.position = _pos;
        return go;
    }
    /// <summary>
    /// Uses the same lookup and synchronous load as InstantiateChanger, then resets the new object:
    /// its decompose flag is cleared, and a switchable equipment receives a fresh grade value.
    /// </summary>
    public GameObject InstantiateDefaultChanger(EquipmentType _equipmentType, int _index, Transform _parent, Vector3 _pos)
    {
        AssetReference changerAsset = null;

        switch (_equipmentType)
        {
            case EquipmentType.WeaponDevice:
                changerAsset = weaponChangerAssetReference[_index];
                break;
            case EquipmentType.UpwardDevice:
                changerAsset = upwardChangerAssetReference[_index];
                break;
            case EquipmentType.DashDevice:
                changerAsset = dashChangerAssetReference[_index];
                break;
            case EquipmentType.ShieldDevice:
                changerAsset = shieldChangerAssetReference[_index];
                break;
            default:
                Debug.LogWarning("EquipmentType 스위치 오류");
                throw new System.Exception();
        }
        GameObject go = Addressables.InstantiateAsync(changerAsset, _parent).WaitForCompletion();
        go.transform.position = _pos;

        if (go.TryGetComponent(out IHoldDecompose iHoldDecompose))
        {
            iHoldDecompose.GetDecompose = false;
        }
        if (go.TryGetComponent(out SwitchEquipment switchEquipment))
        {
            // global:: selects the top-level WeaponGrade type, because inside this class the
            // nested struct of the same name would otherwise be used.
            switchEquipment.WeaponGrade = new global::WeaponGrade();
        }
        return go;
    }
    public AssetReference GetEquipmentAsset(EquipmentType _equipmentType, int _index)
    {
        switch (_equipmentType)
        {
            case EquipmentType.WeaponDevice:
                return weaponChangerAssetReference[_index];
            case EquipmentType.UpwardDevice:
                return upwardChangerAssetReference[_index];
            case EquipmentType.DashDevice:
                return dashChangerAssetReference[_index];
            case EquipmentType.ShieldDevice:
                return shieldChangerAssetReference[_index];
            default:
                // An unknown type falls back to the first weapon asset instead of throwing.
                return weaponChangerAssetReference[0];
        }
    }
    public Sprite GetItemImage(int _index)
    {
        return itemImage.image[_index];
    }
    public bool ReleaseChanger(GameObject _obj)
    {
        return Addressables.ReleaseInstance(_obj);
    }

    /// <summary>
    /// Rolls a grade for a level from that level's table, restricted to entries _minIndex through
    /// _maxIndex. Any level past the last table uses the last table.
    /// </summary>
    public int GetWeaponGrade(int _level, int _minIndex, int _maxIndex)
    {
        WeaponGrade copy;
        // The entries are copied into a new list, so trimming below does not change the serialized
        // table.
        copy.gradePercentageList = new List<WeaponGradePercentage>();
        _level = (_level >= storyWeaponGradeLevel.Count) ? storyWeaponGradeLevel.Count - 1 : _level;

        for (int i = 0; i < storyWeaponGradeLevel[_level].gradePercentageList.Count; i++)
        {
            copy.gradePercentageList.Add(storyWeaponGradeLevel[_level].gradePercentageList[i]);
        }
        // Entries after _maxIndex are dropped first, then _minIndex entries are dropped from the
        // front, so both bounds refer to positions in the original table.
        for (int i = copy.gradePercentageList.Count - 1; i > _maxIndex; i--)
        {
            copy.gradePercentageList.RemoveAt(i);
        }
        for (int i = 0; i < _minIndex; i++)
        {
            copy.gradePercentageList.RemoveAt(0);
        }
        float sum = 0;
        for (int i = 0; i < copy.gradePercentageList.Count; i++)
        {
            sum += copy.gradePercentageList[i].percentage;
        }
        // Multiplying by this factor scales the kept percentages to sum to 1; the factor is
        // rounded to three decimals. Example: a table of 0.5, 0.3 and 0.2 with min 1 and max 2
        // keeps 0.3 and 0.2, and their sum of 0.5 gives a factor of 2.
        sum = Mathf.Round((1f / sum) * 1000f) * 0.001f;

        // The roll is matched against cumulative bands: the first entry takes values below its own
        // cumulative share, the last entry takes values above the previous cumulative share, and
        // the others take values between the two. In the example the bands are below 0.6 and above
        // 0.6, so a roll of 0.7 returns the second grade. result starts as the first grade, so a
        // roll that matches no band returns it.
        float value = Random.Range(0f, 1f);
        int result = copy.gradePercentageList[0].grade;
        for (int i = 0; i < copy.gradePercentageList.Count; i++)
        {
            if ((i == 0 && value < copy.GetSumPercentage(i) * sum) ||
                (i == copy.gradePercentageList.Count - 1 && value > copy.GetSumPercentage(i - 1) * sum) ||
                value > copy.GetSumPercentage(i - 1) * sum && value < copy.GetSumPercentage(i) * sum)
            {
                result = copy.gradePercentageList[i].grade;
                break;
            }
        }
        return result;
    }

    [System.Serializable]
    struct WeaponGrade
    {
        public List<WeaponGradePercentage> gradePercentageList;

        /// <summary>
        /// Leaves the list alone when the count already matches; otherwise clears it and refills it
        /// with default entries, discarding the values entered before.
        /// </summary>
        public void InitArray(int _value)
        {
            if (gradePercentageList.Count == _value)
                return;

            gradePercentageList.Clear();
            for (int i = 0; i < _value; i++)
            {
                gradePercentageList.Add(new WeaponGradePercentage());
            }
        }
        /// <summary>
        /// Cumulative percentage of entries 0 through _index. GetWeaponGrade can call it with -1,
        /// in which case the loop does not run and the result is 0.
        /// </summary>
        public float GetSumPercentage(int _index)
        {
            float sum = 0;
            for (int i = 0; i <= _index; i++)
            {
                sum += gradePercentageList[i].percentage;
            }
            return sum;
        }
    }
    [System.Serializable]
    struct WeaponGradePercentage
    {
        public int grade;
        public float percentage;
    }
}
