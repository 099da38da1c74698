using UnityEngine;

/// <summary>
/// Activates the spawner object once, only when every code in itemCode is a key in the drop table's
/// itemDic.
/// </summary>
public class SpecificItemSpawner : MonoBehaviour, IInteractable
{
	#region Fields

	///<summary>이 아이템이 스폰되기 위한 아이템 코드</summary>
	[SerializeField]
	private int[] itemCode = null;

	///<summary>스폰할 오브젝트</summary>
	[SerializeField]
	private GameObject spawner = null;

	///<summary>아이템 스프라이트</summary>
	[SerializeField]
	private SpriteRenderer[] spriteRenderers = null;

	///<summary>콜라이더</summary>
	private Collider2D col2D;
	
	///<summary>활성화 상태</summary>
	private bool isActivate;

	#endregion

	#region Properties

	/// <summary>상호작용 타입</summary>
	public InteractorType GetInteractorType => InteractorType.Default;

	/// <summary>상호작용 UI에 필요한 인덱스</summary>
	public int GetInteractorIndex => 0;
	
	/// <summary>상호작용 UI에 필요한 무기 등급</summary>
	public int GetWeaponGrade => 0;

	/// <summary>스프라이트 랜더러</summary>
	public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

	#endregion

	#region Methods

	private void Awake()
	{
		col2D = GetComponent<Collider2D>();
	}

	/// <summary>플레이어 상호작용</summary>
	public bool Interact()
	{
		// isActivate makes the spawn happen at most once even if the collider is re-enabled
		// elsewhere.
		if (!IsActivateItem() || isActivate) return false;
		isActivate = true;
		col2D.enabled = false;
		spawner.SetActive(true);
		return true;
	}

	/// <summary>아이템 활성화 조건 체크</summary>
	private bool IsActivateItem()
	{
		// All codes are required; an empty itemCode array passes, so the spawner activates on
		// first interaction.
		for (var i = 0; i < itemCode.Length; i++)
		{
			if (!SingletonBehaviour<DropTableManager>.Instance.itemDic.ContainsKey(itemCode[i])) return false;
		}

		return true;
	}

	#endregion
}
