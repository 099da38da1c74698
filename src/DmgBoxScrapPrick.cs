/*
 * Each frame casts a 0.1-unit ray sideways toward the player on the player layer. When the ray
 * hits, it damages the player once per enable and knocks them back along that sideways direction.
 */
using UnityEngine;

public class DmgBoxScrapPrick : MonoBehaviour, IdamageBox
{
    private float curDamage;
    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }    
    private float curKnockBack;
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }
    private bool onceHit;

    private void Update() 
    {
        Vector2 dirForTarget = UnionFactorRead.getPlayerPosition
        -(Vector2)transform.position;
        dirForTarget = dirForTarget.normalized;
        // Clearing y after normalizing leaves a shorter, purely horizontal vector. For example,
        // (0.6,0.8) becomes (0.6,0).
        dirForTarget.y = 0;
        if(!onceHit && Physics2D.Raycast(transform.position, dirForTarget, 0.1f,
        1 << UnionFactorRead.getLayerNumberInforms.forPlayer) &&
        UnionFactorRead.player.TryGetComponent(out HitSensor hitSensor))
        {
            if(hitSensor.objectType == ObjectType.Player ||
            hitSensor.objectType == ObjectType.Shield)
            {
                onceHit = true;
                hitSensor.Hit(curDamage, 0, true);
                hitSensor.KnockBack(dirForTarget, curKnockBack);
            }
        }
    }

    private void OnEnable() 
    {
        onceHit = false;
    }
}
