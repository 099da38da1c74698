/*
 * Unlocks after taking enough damage while a matching weapon device is equipped. The
 * EnableCollision coroutine, started in Start, keeps col2D enabled only while the lock object is
 * active and a code in weaponCode matches, so hits land only then. When health reaches zero, the
 * lock object is swapped for the unlock object and the collider is turned off.
 */
using System.Collections;
using UnityEngine;

public class SpecificWeaponSpawner : MonoBehaviour, IHitSensor
{
    #region Fields
    
	///<summary>이 무기오브젝트가 스폰되기 위한 무기 코드</summary>
    [SerializeField]
    private int[] weaponCode = null;

    [SerializeField]
    private float health = 0;
    
    ///<summary>콜라이더</summary>
    [Header("Components")]
	[SerializeField]
    private Collider2D col2D = null;
    
    [SerializeField]
	private GameObject m_LockObject = null;
    
    [SerializeField]
	private GameObject m_UnlockObject = null;

    #endregion

	private void Start()
	{
        StartCoroutine(EnableCollision());
    }

	public float HitDetection(float _damage, float _penetrate = 0, bool _isSound = true)
	{
        if (!IsEquipWeapon()) return 0;
		// Example: health 30 and hits of 12 unlock on the third hit (30, 18, 6, -6); the full
		// damage is returned even past zero.
		health -= _damage;
		if (health <= 0)
		{
            ActivateEffect();
		}
		return _damage;
	}

    private void ActivateEffect()
    {
	    m_LockObject.SetActive(false);
		m_UnlockObject.SetActive(true);
		col2D.enabled = false;
    }

    public void KnockBack(Transform _target, float _power) { }
    public void KnockBack(Vector3 _direct, float _power) { }

    private bool IsEquipWeapon()
    {
	    for (var i = 0; i < weaponCode.Length; i++) 
	    {
			if (weaponCode[i] == SingletonBehaviour<EquipmentManager>.Instance.GetEquipmentIndex(EquipmentType.WeaponDevice)) return true;
		}
	    return false;
    }
    
    private IEnumerator EnableCollision()
    {
	    while (true)
	    {
		    yield return new WaitUntil(() => m_LockObject.activeSelf && 
		        ((IsEquipWeapon() && !col2D.enabled) || (!IsEquipWeapon() && col2D.enabled)));
		    if (IsEquipWeapon() && !col2D.enabled) col2D.enabled = true;
		    else if(!IsEquipWeapon() && col2D.enabled) col2D.enabled = false;
		    yield return null;
	    }
    }
}
