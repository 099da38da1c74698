/*
 * Hits and knocks back the player when a short downward ray from this object touches the player
 * layer. The hit lands only once per activation, because the flag is cleared each time the object
 * is enabled.
 */
using UnityEngine;

public class HitObjectHandler : MonoBehaviour, IdamageBox
{
    private float curDamage;
    public float damage {
        get
        {
            return curDamage;
        }
        set
        {
            curDamage = value;
        }
    }

    private float curKnockBack;
    public float knockBack
    {
        get
        {
            return curKnockBack;
        }
        set
        {
            curKnockBack = value;
        }
    }

    private bool onceHit;
    private void Update()
    {
        // Damage goes to the HitSensor on UnionFactorRead.player, not to whichever player-layer
        // collider the 0.02-unit ray struck.
        if (!onceHit && Physics2D.Raycast(transform.position, Vector2.down, 0.02f,
            1 << UnionFactorRead.getLayerNumberInforms.forPlayer) && UnionFactorRead.player.TryGetComponent(out HitSensor tbHit))
        {
            if (tbHit.objectType == ObjectType.Player || tbHit.objectType == ObjectType.Shield)
            {
                onceHit = true;
                tbHit.Hit(curDamage, 0f, true);
                tbHit.KnockBack(transform, curKnockBack);
            }
        }
    }

    private void OnEnable()
    {
        onceHit = false;
    }
}
