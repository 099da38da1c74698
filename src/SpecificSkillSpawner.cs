using UnityEngine;

/// <summary>
/// Unlocks once when the player's equipment skill currently equals skillIndex.
/// </summary>
public class SpecificSkillSpawner : MonoBehaviour, IInteractable
{
    #region Fields
    
    ///<summary>체크할 장비 스킬의 인덱스</summary>
    [SerializeField]
    private int skillIndex = 0;
    
    ///<summary>장비 스킬의 위치</summary>
    EquipmentSkill skill;
    
    ///<summary>상호작용 UI</summary>
    InteractionUI interactionUI;
    
    ///<summary>플레이어 콜라이더</summary>
    Collider2D playerCol2D;
    
    ///<summary>비활성화되어 잠겨있는 오브젝트</summary>
    [SerializeField]
    private GameObject m_LockImage = null;
    
    ///<summary>활성화되어 해제되있는 오브젝트</summary>
    [SerializeField]
    private GameObject m_UnlockImage = null;
	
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
	    // Requires an object tagged Player with a Player component to exist before this Awake
	    // runs.
	    var player = GameObject.FindWithTag("Player").GetComponent<Player>();
	    // The EquipmentSkill is looked up on the fourth child of the player; reordering the
	    // player's children breaks this lookup.
	    skill = player.transform.GetChild(3).GetComponent<EquipmentSkill>();
	    playerCol2D = player.transform.GetComponent<Collider2D>();
    }

    private void Start()
    {
	    // Fetched in Start rather than Awake so the UIManager singleton has had its own Awake.
	    interactionUI = SingletonBehaviour<UIManager>.Instance.interactionUI.GetComponent<InteractionUI>();
    }
    
    /// <summary>
    /// 상호작용
    /// </summary>
    public bool Interact()
    {
	    // isActivate keeps the swap from repeating after the first successful interaction.
	    if (skill.GetCurrentSkill != skillIndex || isActivate) return false;
	    isActivate = true;
        col2D.enabled = false;
        m_LockImage.SetActive(false);
        m_UnlockImage.SetActive(true);
        return true;
    }
    #endregion
}
