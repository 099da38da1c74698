/*
 * Each time this object is enabled, spawns under parentTransform's parent at spawnPoint either the
 * consumable, when skill skillIndex counts as unlocked, or the skill asset itself.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;


public class AddressableSkillSpawner : MonoBehaviour
{
	#region Fields
	
	[SerializeField]
	private Transform parentTransform;

	[SerializeField]
	private Transform spawnPoint;

	[SerializeField]
	private AssetReference consumableAsset;

	[SerializeField]
	private AssetReference skillAsset;

	[SerializeField]
	private int skillIndex;

	#endregion

	#region UnityMethods

	private void OnEnable()
	{
		Spawn();
	}

	#endregion

	#region Methods

	private void Spawn()
	{
		if (IsUnlockSkill())
		{
			// Loading is asynchronous, so position and activation are applied in the completion
			// callback; each enable adds another instance.
			Addressables.InstantiateAsync(consumableAsset, parentTransform.parent).Completed += (handle) =>
			{
				handle.Result.transform.position = spawnPoint.position;
				handle.Result.SetActive(true);
			};
		}
		else
		{
			Addressables.InstantiateAsync(skillAsset, parentTransform.parent).Completed += (handle) =>
			{
				handle.Result.transform.position = spawnPoint.position;
			};
		}
	}

	private bool IsUnlockSkill()
	{
		return SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(skillIndex);
	}
	#endregion
}
