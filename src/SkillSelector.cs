/*
 * Interactable that opens the start-skill selection UI and applies the chosen skill. After the
 * first scene load, it caches the player, the player's Rigidbody2D and the EquipmentSkill on the
 * player's fourth child, then unsubscribes. Interact stops the player, disables equipment, marks
 * each UI slot with its saved skill data and shows the UI. SelectSkill or CancelSkill clears
 * isInteractOn so the selector can be opened again.
 */
using UnityEngine;

public class SkillSelector : MonoBehaviour, IInteractable
{
	[SerializeField] StartSkill startSkillUI;
	[SerializeField] SpriteRenderer[] spriteRenderers;
	[SerializeField] AudioController audioController;
	[SerializeField] AudioController selectAudio;

	#region get_set

	public InteractorType GetInteractorType => InteractorType.Default;
	public int GetInteractorIndex => 0;
	public int GetWeaponGrade => 0;
	public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

	#endregion


	private EquipmentSkill skill;

	Player player;
	Rigidbody2D rig2D;

	/// <summary>
	/// Makes Interact return false while the selection UI is open.
	/// </summary>
	bool isInteractOn = false;

	void Awake()
	{
		SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += LoadCompletedAwake;
	}

	void LoadCompletedAwake()
	{
		player = GameObject.FindWithTag("Player").GetComponent<Player>();
		rig2D = player.gameObject.GetComponent<Rigidbody2D>();

		skill = player.transform.GetChild(3).GetComponent<EquipmentSkill>();

		SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= LoadCompletedAwake;
	}

	public bool Interact()
	{
		if (isInteractOn)
			return false;

		audioController.PlayAudio(true);

		isInteractOn = true;

		rig2D.velocity = Vector2.zero;
		SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);
		SetActiveSkill();
		startSkillUI.OnOffUI(true);

		return true;
	}

	void SetActiveSkill()
	{
		for (int i = 0; i < startSkillUI.GetItemLength; i++)
		{
			startSkillUI.AvailableEquipment(i, SingletonBehaviour<GameManager>.Instance.LoadSkillXMLFile(i));
		}
	}

	public void SelectSkill()
	{
		selectAudio.StopAudio();
		selectAudio.PlayAudio(false);

		isInteractOn = false;

		// The same slot index is passed to EquipmentSkill and to the inventory skill page, so both
		// record the same skill.
		skill.SelectSkill(startSkillUI.currentSlotNum);
		SingletonBehaviour<EquipmentManager>.Instance.GetInventorySkillPage.SkillEquip(startSkillUI.currentSlotNum);
	}

	public void CancelSkill()
	{
		isInteractOn = false;
	}
}
