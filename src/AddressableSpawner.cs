/*
 * Chooses one addressable asset from a weighted list each time the component is enabled,
 * instantiates it synchronously at a spawn point, and releases that instance when the component is
 * destroyed. Spawn normalizes the weights, rolls a random value and walks the cumulative ranges.
 * If the chosen entry fails CheckCondition, it is dropped from the list and the draw repeats.
 * CheckCondition consults the GameManager and DropTableManager singletons.
 */
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AddressableSpawner: MonoBehaviour
{
    [SerializeField]
    private Transform parentTransform;
    [SerializeField]
    private Transform spawnPoint;
    [SerializeField]
    private List<SpawnAsset> spawnAssets;
    /// <summary>
    /// Holds the instance created by Instantiate so OnDestroy can hand it back through
    /// Addressables.ReleaseInstance.
    /// </summary>
    private GameObject spawnObject;

    private void OnEnable()
    {
        Spawn();
    }

    private void OnDestroy()
    {
        if (spawnObject != null)
        {
            Addressables.ReleaseInstance(spawnObject);
        }
    }

    private void Spawn()
    {
        if (spawnAssets.Count == 0)
        {
            return;
        }

        SetMultiplyPercentage();
        float percentage = Random.Range(0f, 1f);
        float accumPercentage = 0f;

        for (int i = 0; i < spawnAssets.Count; ++i)
        {
            // Entry i owns the range from the sum of the earlier weights up to that sum plus its
            // own, excluding the upper end. Example: weights 0.5, 0.3, 0.2 and a roll of 0.6
            // select the second entry, whose range is 0.5 to 0.8.
            if (accumPercentage <= percentage && percentage < accumPercentage + spawnAssets[i].percentage)
            {
                if (CheckCondition(spawnAssets[i]))
                {
                    Instantiate(spawnAssets[i].asset);
                    return;
                }
                else
                {
                    // Removing the rejected entry and recursing rescales the survivors. With 0.5
                    // and 0.2 left, their sum 0.7 is below 1, so they become about 0.714 and 0.286
                    // before a fresh roll. The removal persists in the list for this component's
                    // lifetime.
                    spawnAssets.RemoveAt(i);
                    Spawn();
                    return;
                }
            }

            accumPercentage += spawnAssets[i].percentage;
        }

        // Reached when no range holds the roll; Unity's float Random.Range can return exactly 1,
        // which weights summing to 1 leave uncovered. The last entry is then spawned without a
        // condition check.
        Instantiate(spawnAssets[spawnAssets.Count - 1].asset);
    }

    private void SetMultiplyPercentage()
    {
        float allSum = 0f;

        for (int i = 0; i < spawnAssets.Count; ++i)
        {
            allSum += spawnAssets[i].percentage;
        }

        // A sum of 1 or more is left as it is; only a smaller sum is scaled up to 1, e.g. 0.2 and
        // 0.3 become 0.4 and 0.6.
        if (allSum >= 1f)
        {
            return;
        }

        float multipleValue = 1 / allSum;

        for (int i = 0; i < spawnAssets.Count; ++i)
        {
            spawnAssets[i].percentage *= multipleValue;
        }
    }

    private void Instantiate(AssetReference _asset)
    {
        if (_asset.RuntimeKeyIsValid() == false)
        {
            Debug.LogWarning("Asset Null Error");
            return;
        }

        // WaitForCompletion blocks until the instance exists. The instance goes under the parent
        // of parentTransform with worldPositionStays false, then moves to spawnPoint's world
        // position.
        spawnObject = Addressables.InstantiateAsync(_asset, parentTransform.parent, false, true).WaitForCompletion();
        spawnObject.transform.position = spawnPoint.position;
    }

    private bool CheckCondition(SpawnAsset _spawnAsset)
    {
        switch (_spawnAsset.condition)
        {
            case SpawnAssetCondition.UniqueItem:
                return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUniqueItem(_spawnAsset.conditionIndex);
            // For each unlock condition, a true result from GameManager's load for that index
            // rejects the entry; otherwise DropTableManager decides.
            case SpawnAssetCondition.UnlockFrame:
                if (SingletonBehaviour<GameManager>.Instance.LoadFrameXMLFile(_spawnAsset.conditionIndex) == true)
                {
                    return false;
                }

                return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockFrame(_spawnAsset.conditionIndex);
            case SpawnAssetCondition.UnlockSkill:
                if (SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(_spawnAsset.conditionIndex) == true)
                {
                    return false;
                }

                return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockSkill(_spawnAsset.conditionIndex);
            case SpawnAssetCondition.UnlockEquipment:
                if (SingletonBehaviour<GameManager>.Instance.LoadEquipmentXMLFile(_spawnAsset.conditionIndex) == true)
                {
                    return false;
                }

                return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockEquipment(_spawnAsset.conditionIndex);
            case SpawnAssetCondition.UnlockStatus:
                if (SingletonBehaviour<GameManager>.Instance.LoadStatusXMLFile(_spawnAsset.conditionIndex) == true)
                {
                    return false;
                }

                return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockStatus(_spawnAsset.conditionIndex);
            // Conditions without a case never block an entry.
            default:
                return true;
        }
    }
}
