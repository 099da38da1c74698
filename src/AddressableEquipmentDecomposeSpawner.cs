/*
 * Rolls one reward from spawnAssets when Spawn is called and instantiates it at this object's
 * position under its grandparent. Spawn renormalizes the weights, rolls once and walks the
 * cumulative bands; an entry whose condition fails is removed from the list for good and the roll
 * restarts over what remains. Only the last instance is tracked in spawnObject and released in
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableEquipmentDecomposeSpawner : MonoBehaviour
{
	#region Fileds
	
	[SerializeField]
	private List<SpawnAsset> spawnAssets;

	private GameObject spawnObject;

	#endregion

	#region UnityMethods

	private void OnDestroy()
	{
		if(spawnObject != null)
		{
			Addressables.ReleaseInstance(spawnObject);
        }
	}
	#endregion

	#region Methods

	public void Spawn()
	{
		SetMultiplyPercentage();

		float _random = Random.Range(0, 1f);
		float _firstPercent = 0;

		for (int i = 0; i < spawnAssets.Count; i++)
		{
			// Example after renormalizing 0.2 and 0.3 to 0.4 and 0.6: a roll of 0.5 skips the
			// first band [0, 0.4) and lands in [0.4, 1.0).
			if (_firstPercent <= _random && _random < _firstPercent + spawnAssets[i].percentage)
			{
				if (CheckCondition(spawnAssets[i]))
				{
					// Returns at once, so each call spawns at most one asset.
					Instantiate(spawnAssets[i].asset);
					return;
				}
				else
				{
					spawnAssets.RemoveAt(i);
					Spawn();
                    return;
                }
			}

			_firstPercent += spawnAssets[i].percentage;
        }

		// Reached when _random falls past the summed weights, e.g. because the total exceeds 1;
		// the last entry is the fallback. An empty list spawns nothing.
		if (spawnAssets.Count == 0) return;
		Instantiate(spawnAssets[spawnAssets.Count - 1].asset);
	}

	private void SetMultiplyPercentage()
	{
		float _percent = 0;
		for (int i = 0; i < spawnAssets.Count; i++)
		{
			_percent += spawnAssets[i].percentage;
		}

		if (_percent >= 1) return;

		// Scales the weights up only when they sum below 1; totals of 1 or more are used
		// unchanged.
		float _mulPercent = 1 / _percent;

		for (int i = 0; i < spawnAssets.Count; i++)
		{
			spawnAssets[i].percentage *= _mulPercent;
		}
	}

	private void Instantiate(AssetReference _asset)
	{
		if(!_asset.RuntimeKeyIsValid())
		{
			Debug.LogWarning("Asset Null Error");
			return;
		}
		
		// Blocks until the load finishes, so spawnObject is set before Spawn returns.
		spawnObject = Addressables.InstantiateAsync(_asset, transform.parent.parent).WaitForCompletion();
		spawnObject.transform.position = transform.position;
		spawnObject.SetActive(true);
	}

	private bool CheckCondition(SpawnAsset _spawnAsset)
	{
		switch (_spawnAsset.condition)
		{
			// UniqueItem asks only DropTableManager; each Unlock case also requires the matching
			// GameManager load call to return false.
			case SpawnAssetCondition.UniqueItem:
				return SingletonBehaviour<DropTableManager>.Instance.IsSpawnUniqueItem(_spawnAsset.conditionIndex);
			case SpawnAssetCondition.UnlockFrame:
				return !SingletonBehaviour<GameManager>.Instance.LoadFrameXMLFile(_spawnAsset.conditionIndex) && 
					   SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockFrame(_spawnAsset.conditionIndex);

			case SpawnAssetCondition.UnlockSkill:
				return !SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(_spawnAsset.conditionIndex) && 
					   SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockSkill(_spawnAsset.conditionIndex);

			case SpawnAssetCondition.UnlockEquipment:
				return !SingletonBehaviour<GameManager>.Instance.LoadEquipmentXMLFile(_spawnAsset.conditionIndex) &&
					   SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockEquipment(_spawnAsset.conditionIndex);
			
			case SpawnAssetCondition.UnlockStatus:
				return !SingletonBehaviour<GameManager>.Instance.LoadStatusXMLFile(_spawnAsset.conditionIndex) && 
					   SingletonBehaviour<DropTableManager>.Instance.IsSpawnUnlockStatus(_spawnAsset.conditionIndex);
			
			default:
				return true;
		}
	}

	#endregion
}
