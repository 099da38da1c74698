/*
 * Drops a boss's rewards when its monster dies: Start hooks Spawn onto the monster's after-death
 * callbacks, and Spawn drains spawnList, rolling one reward per entry from the item, equipment or
 * weapon table that the entry names. Each roll renormalizes that table's weights, picks one asset
 * with a uniform roll over the cumulative weights, and instantiates it at the next spawn point.
 * Chosen assets and used spawn points are removed, so later rolls cannot repeat them, and every
 * instance is kept in spawnObj for release in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableBossSpawner : MonoBehaviour
{
	#region Fileds

	/// <summary>
	/// Reward categories drawn without replacement: 0 means items, 1 equipment and 2 weapons, so a
	/// full drain gives two item rolls, one equipment roll and one weapon roll in random order.
	/// </summary>
	private List<int> spawnList = new List<int> { 0, 0, 1, 2 };

	[Header("Assets")]
	[SerializeField]
	private List<SpawnAsset> itemAssets;

	[SerializeField]
	private List<SpawnAsset> equipmentAssets;

	[SerializeField]
	private List<SpawnAsset> weaponAssets;

	[Header("SpawnPoint")]
	[SerializeField]
	private List<Transform> spawnPoints;

	[Header("Monster")]
	[SerializeField]
	private MonsterController monsterController;

	private List<GameObject> spawnObj = new List<GameObject>(4);

	#endregion

	#region UnityMethods

	private void Start()
	{
		if(monsterController != null)
		{
			monsterController.refCollector.funcsRunAfterDeath += Spawn;
		}
	}

	private void OnDestroy()
	{
		for (int i = 0; i < spawnObj.Count; i++)
		{
			if(spawnObj[i] == null) continue;

			if (Addressables.ReleaseInstance(spawnObj[i]))
			{
				Destroy(spawnObj[i]);
			}
		}
	}
	#endregion
	
	#region Methods

	public void Spawn()
	{
		if (spawnList.Count <= 0) return;

		int _index = Random.Range(0, spawnList.Count);
		int _type = spawnList[_index];
		spawnList.RemoveAt(_index);

		switch (_type)
		{
			case 0:
				SetMultiplyPercentage(itemAssets);
				SpawnAssetList(itemAssets);
				break;
			case 1:
				SetMultiplyPercentage(equipmentAssets);
				SpawnAssetList(equipmentAssets);
				break;
			case 2:
				SetMultiplyPercentage(weaponAssets);
				SpawnAssetList(weaponAssets);
				break;
            default:
				Debug.LogWarning("Boss Reward Spawner Index Default Error");
				break;
		}
		// Recurses until spawnList is empty, so one death callback produces all four rolls.
		Spawn();
	}

	private void SpawnAssetList(List<SpawnAsset> _list)
	{
		float _random = Random.Range(0, 1f);
		float _firstPercent = 0;

		for (int i = 0; i < _list.Count; i++)
		{
			// Bands are half-open: with weights 0.4 and 0.6, a roll of 0.4 falls in the second
			// band [0.4, 1.0). If the roll passes every band, nothing spawns.
			if(_firstPercent <= _random && _random < _firstPercent + _list[i].percentage)
			{
				if (CheckCondition(_list[i]))
				{
					Instantiate(_list[i].asset);
					_list.RemoveAt(i);
					break;
				}
				else
				{
					// A reward whose condition fails is dropped and the roll retried over the
					// renormalized rest.
					_list.RemoveAt(i);
					SetMultiplyPercentage(_list);
					SpawnAssetList(_list);
					return;
				}
			}

			_firstPercent += _list[i].percentage;
		}
	}

	private void SetMultiplyPercentage(List<SpawnAsset> _list)
	{
		float _percent = 0;
		for (int i = 0; i < _list.Count; i++)
		{
			_percent += _list[i].percentage;
		}

		if (_percent >= 1) return;

		float _mulPercent = 1 / _percent;

		for (int i = 0; i < _list.Count; i++)
		{
			_list[i].percentage *= _mulPercent;
		}
	}

	private bool CheckCondition(SpawnAsset _spawnAsset)
	{
		switch (_spawnAsset.condition)
		{
			case SpawnAssetCondition.UnlockFrame:
				return !SingletonBehaviour<GameManager>.Instance.LoadFrameXMLFile(_spawnAsset.conditionIndex);

			case SpawnAssetCondition.UnlockSkill:
				return !SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(_spawnAsset.conditionIndex);

			case SpawnAssetCondition.UnlockEquipment:
				return !SingletonBehaviour<GameManager>.Instance.LoadEquipmentXMLFile(_spawnAsset.conditionIndex);
			
			case SpawnAssetCondition.UnlockStatus:
				return !SingletonBehaviour<GameManager>.Instance.LoadStatusXMLFile(_spawnAsset.conditionIndex);
			
			default:
				return true;
		}
	}

	private void Instantiate(AssetReference _asset)
	{
		if (!_asset.RuntimeKeyIsValid() || spawnPoints.Count == 0)
		{
			Debug.LogWarning("Asset Null Error");
			return;
		}

		GameObject _spawnObj = Addressables.InstantiateAsync(_asset, null).WaitForCompletion();
		_spawnObj.transform.position = new Vector3(spawnPoints[0].position.x, spawnPoints[0].position.y + 0.3f, spawnPoints[0].position.z);
		spawnObj.Add(_spawnObj);

		// Each spawn consumes the front point; once the list is empty, Instantiate logs a warning
		// and skips.
		spawnPoints.RemoveAt(0);
	}

	#endregion
}
