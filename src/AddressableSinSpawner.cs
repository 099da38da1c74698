/*
 * When the linked monster dies, plays the Sin_Drop animation unless skill skillIndex is already
 * reported unlocked. Public Spawn rechecks that and loads the skill asset under this object,
 * moving it to spawnPoint once loading completes.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableSinSpawner : MonoBehaviour
{
	#region Fields

	[Header("Skill Info")]
	[SerializeField]
	private AssetReference skillAsset;

	[SerializeField]
	private int skillIndex;

	[Header("Spawn Info")]
	[SerializeField]
	private MonsterController monsterController;

	[SerializeField]
	private Transform spawnPoint;

	[Header("Animator")]
	[SerializeField]
	private Animator animator;

	#endregion

	#region UnityMethods

	private void Start()
	{
		if(monsterController != null)
		{
			monsterController.refCollector.funcsRunAfterDeath += CheckCondition;
		}
	}

	#endregion

	#region Methods

	private void CheckCondition()
	{
		if (IsUnlockSkill()) return;

		animator.Play("Sin_Drop");
	}

	public void Spawn()
	{
		if (IsUnlockSkill()) return;

		Addressables.InstantiateAsync(skillAsset, transform).Completed += (handle) =>
		{
			handle.Result.transform.position = spawnPoint.position;
		};
	}

	private bool IsUnlockSkill()
	{
		// True means the skill counts as unlocked, which suppresses both the animation and the
		// spawn.
		return SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(skillIndex);
	}
	#endregion
}
