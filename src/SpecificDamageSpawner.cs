/*
 * Unlocks an area once it has taken enough damage. Each hit subtracts its damage from health. At
 * zero or below, the collider is disabled and the locked object is swapped for the unlocked one.
 * The full damage is returned whatever the remaining health, and knockback has no effect here.
 */
using UnityEngine;

public class SpecificDamageSpawner : MonoBehaviour, IHitSensor
{
    [SerializeField] private float health;

    [Header("Components")]
    [SerializeField] private Collider2D col2D;
    [SerializeField] private GameObject m_LockObject;
    [SerializeField] private GameObject m_UnlockObject;
    
    public float HitDetection(float _damage, float _penetrate = 0, bool _isSound = true)
    {
        health -= _damage;

        if(health <= 0)
            ActivateEffect();
        
        return _damage;
    }

    private void ActivateEffect()
    {
        col2D.enabled = false;
        m_LockObject.SetActive(false);
        m_UnlockObject.SetActive(true);
    }

    public void KnockBack(Transform _target, float _power)
    {
    }

    public void KnockBack(Vector3 _direct, float _power)
    {
    }
}
