/*
 * Landing hitbox active for about 0.1 s. A Player or Shield HitSensor entering takes curDamage and
 * a knockback relative to this transform at curKnockBack, and the box switches off at once.
 * Otherwise Update switches it off after 0.1 s.
 */
using UnityEngine;

public class LandBoxHandlerScrap : MonoBehaviour, IdamageBox
{
    #region
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }
    #endregion
    #region
    public UnionFactorRead.UnionDelegateBool funcIsOverLand;
    #endregion
    #region
    float activeDelay;
    #endregion
    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }

    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null&& _col.TryGetComponent(out HitSensor hitSensor) ==
            true)
        {
            if(hitSensor.objectType == 
                ObjectType.Player || 
                hitSensor.objectType == ObjectType.Shield)
            {
                // Resetting the timer before deactivating means the next activation starts its 0.1
                // s from zero.
                activeDelay = 0f;
                hitSensor.Hit(curDamage, 0f, true);
                hitSensor.KnockBack(transform, curKnockBack); 
                gameObject.SetActive(false);
            }
        }
    }
    void Update()
    {
        activeDelay += Time.deltaTime;

        if(activeDelay > 0.1f)
        {
            activeDelay = 0f;
            gameObject.SetActive(false);
        }
    }
}
