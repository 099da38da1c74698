/*
 * Spawns a skill pickup by one of two routes chosen in Awake: with a monster assigned, it spawns
 * when that monster's death starts; otherwise it spawns at once if the death count is at least 10.
 * Either route is skipped when the skill is already unlocked.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableSkillDeathCountAndBossSpawner : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private MonsterController monsterController;

	[SerializeField]
	private GameObject blockObj;

	[SerializeField]
	private AssetReference skillAsset;
	
	[SerializeField]
	private int skillIndex;

	#endregion

	#region UnityMethods

	private void Awake()
	{
		if (monsterController != null)
		{
			monsterController.refCollector.funcsRunWhenDeathStart += SpawnFirstBoss;
		}
		else
		{
            SpawnDeathCount();
        }
	}

	#endregion

	#region Methods

	private void SpawnDeathCount()
	{
		if (SingletonBehaviour<GameManager>.Instance.LoadCountXMLFile(Count.DeathCount) < 10 || IsUnlockSkill()) return;

		Addressables.InstantiateAsync(skillAsset, transform).Completed += (handle) =>
		{
			handle.Result.transform.position = transform.position;
			// Only the death-count route hides blockObj, after the asset has loaded.
			blockObj.SetActive(false);
		};
	}

	private void SpawnFirstBoss()
	{
		if (IsUnlockSkill()) return;

		Addressables.InstantiateAsync(skillAsset, transform).Completed += (handle) =>
		{
			handle.Result.transform.position = transform.position;
		};
	}

	private bool IsUnlockSkill()
	{
		return SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(skillIndex);
	}
	#endregion
}
