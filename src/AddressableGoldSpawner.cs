/*
 * Spawns one priced pickup for a shop: Start rolls an asset from goldSpawnAssets, instantiates it
 * with its collider off, and sets its price from the entry's gold plus a random spread and a
 * scene-level bonus. Interact sells it when the player has enough gold, enabling the pickup's
 * collider, disabling the spawner's and marking it bought. Until then Respawn may release the
 * current pickup and roll again; isBuy blocks this after a purchase.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Roll-table entry shaped like SpawnAsset, plus the base price of the spawned pickup.
/// </summary>
[System.Serializable]
public class GoldSpawnAsset
{
	public AssetReference asset;
	public int gold;
	public float percentage;
	public SpawnAssetCondition condition;
	public int conditionIndex;
}

public class AddressableGoldSpawner : MonoBehaviour, IInteractable
{
	#region Fields

	[Header("SpriteRenderer")]
	[SerializeField]
	private SpriteRenderer[] spriteRenderers = null;

	[Header("Transform")]
	[SerializeField]
	private Transform parentTransform;

	[SerializeField]
	private Transform spawnPoint;

	[SerializeField]
	private ShopFieldGoldUIObject shopFieldGoldUIObject;

	[Header("Gold")]
	[SerializeField]
	private int randomGold;

	[SerializeField]
	private int goldToSceneLevel;

	[SerializeField]
	private List<GoldSpawnAsset> goldSpawnAssets;

	private GameObject spawnObject;
	private int gold;

	private Player player;

	private Collider2D spawnerCol2D;
	
	private Collider2D spawnObjectCol2D;

	private DOTweenVisualManager visualManager;

	private bool isBuy;

	#endregion

	#region Properties

	public InteractorType GetInteractorType => InteractorType.Default;
	
	public int GetInteractorIndex => 0;
	public int GetWeaponGrade => 0;
	public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

	#endregion

	#region UnityMethods

	private void Awake()
	{
		player = GameObject.FindWithTag("Player").GetComponent<Player>();

		spawnerCol2D = GetComponent<Collider2D>();
	}

	private void Start()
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
	#endregion

	#region Methods

	public bool Interact()
	{
		// An enabled pickup collider means it was already bought, which stops a second charge.
		if (spawnObject == null || player.Gold < gold || spawnObjectCol2D.enabled) return false;

		isBuy = true;
		player.Gold -= gold;
		spawnObjectCol2D.enabled = true;
		// Re-enables the tween visuals that Instantiate switched off after one second.
		visualManager.enabled = true;
		spawnerCol2D.enabled = false;

		shopFieldGoldUIObject.OffUI();
		return true;
	}

	public bool IsPossibleSpawn()
	{
		return !isBuy;
	}

	public bool Respawn()
	{
		if (!IsPossibleSpawn()) return false;

		Addressables.ReleaseInstance(spawnObject);
		spawnerCol2D.enabled = true;

		Spawn();
		return true;
	}

	private void Spawn()
	{
		// An empty table spawns nothing and leaves spawnObject unset, so Interact returns false.
		if (goldSpawnAssets.Count == 0) return;

		SetMultiplyPercentage();

		float _random = Random.Range(0, 1f);
		float _firstPercent = 0;

		for (int i = 0; i < goldSpawnAssets.Count; i++)
		{
			if (_firstPercent <= _random && _random < _firstPercent + goldSpawnAssets[i].percentage)
			{
				if (CheckCondition(goldSpawnAssets[i]))
				{
					Instantiate(goldSpawnAssets[i].asset);
					SetGold(goldSpawnAssets[i].gold);
					return;
				}
				else
				{
					// The removal is permanent in the serialized list, so later Respawn rolls skip
					// this entry too.
					goldSpawnAssets.RemoveAt(i);
					Spawn();
					return;
				}
			}

			_firstPercent += goldSpawnAssets[i].percentage;
		}

		// Fallback when the roll passes every band; the list cannot be empty here, because each
		// removal is followed by a return.
		Instantiate(goldSpawnAssets[goldSpawnAssets.Count - 1].asset);
		SetGold(goldSpawnAssets[goldSpawnAssets.Count - 1].gold);
	}

	private void SetGold(int _gold)
	{
		gold = _gold;
		// Integer Random.Range excludes the upper bound: base 100, randomGold 10, goldToSceneLevel
		// 20 and SceneLevel 3 give 100 + [-10, 9] + 40, that is 130 to 149.
		gold += Random.Range(-randomGold, randomGold);

		if (SingletonBehaviour<GameManager>.Instance.SceneLevel >= 1)
		{
			gold += (SingletonBehaviour<GameManager>.Instance.SceneLevel - 1) * goldToSceneLevel;
        }
		shopFieldGoldUIObject.InputMoney(gold);
	}

	private void SetMultiplyPercentage()
	{
		float _percent = 0;
		for (int i = 0; i < goldSpawnAssets.Count; i++)
		{
			_percent += goldSpawnAssets[i].percentage;
		}

		// A zero total is skipped to avoid dividing by zero; the walk then finds no band, and the
		// last entry is used.
		if (_percent >= 1 || _percent <= 0) return;

		float _mulPercent = 1 / _percent;

		for (int i = 0; i < goldSpawnAssets.Count; i++)
		{
			goldSpawnAssets[i].percentage *= _mulPercent;
		}
	}

	private void Instantiate(AssetReference _asset)
	{
		spawnObject = Addressables.InstantiateAsync(_asset, parentTransform.parent).WaitForCompletion();
		spawnObject.transform.position = spawnPoint.position;
		visualManager = spawnObject.GetComponent<DOTweenVisualManager>();
		// An empty tween from 0 to 1 over one second acts as a timer that turns the visual manager
		// off.
		DOTween.To(x => { return; }, 0f, 1f, 1f).OnComplete(() =>
		{
			visualManager.enabled = false;
		});

		spawnObjectCol2D = spawnObject.GetComponent<Collider2D>();
		// The pickup cannot be collided with until Interact buys it.
		spawnObjectCol2D.enabled = false;
	}

	private bool CheckCondition(GoldSpawnAsset _spawnAsset)
	{
		switch (_spawnAsset.condition)
		{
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
