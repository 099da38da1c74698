/*
 * Unlocks on interaction only while the equipped weapon device's index matches one of weaponCode:
 * Interact then turns the collider off and swaps the lock object for the unlock object. A mismatch
 * returns false and changes nothing.
 */
using UnityEngine;

public class SpecificInteractorWeaponSpawner : MonoBehaviour, IInteractable
{
    #region Fields
    
	///<summary>이 아이템이 스폰되기 위한 아이템 코드</summary>
    [SerializeField]
    private int[] weaponCode = null;
    
    ///<summary>아이템 스프라이트</summary>
    [Header("Sprite")]
    [SerializeField]
    private SpriteRenderer[] spriteRenderers = null;
    
    ///<summary>콜라이더</summary>
    [Header("Components")]
	[SerializeField]
    private Collider2D col2D = null;
    
    [SerializeField]
	private GameObject m_LockObject = null;
    
    [SerializeField]
	private GameObject m_UnlockObject = null;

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

    /// <summary>플레이어 상호작용</summary>
    public bool Interact()
    {
	    // No flag guards repeat calls; a second successful Interact just reapplies the same state.
	    if (!IsEquipWeapon()) return false;
        ActivateEffect();
        return true;
    }

    private void ActivateEffect()
    {
	    col2D.enabled = false;
		m_LockObject.SetActive(false);
		m_UnlockObject.SetActive(true);
    }

    /// <summary>
    /// Empty knockback handlers; this object does not move when hit.
    /// </summary>
    public void KnockBack(Transform _target, float _power) { }
    public void KnockBack(Vector3 _direct, float _power) { }

    private bool IsEquipWeapon()
    {
	    // Queries EquipmentManager on each pass; an empty weaponCode array never matches, so
	    // Interact always fails.
	    for (var i = 0; i < weaponCode.Length; i++) 
	    {
			if (weaponCode[i] == SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentIndex(EquipmentType.WeaponDevice)) return true;
		}
	    return false;
    }
    
    #endregion
}
