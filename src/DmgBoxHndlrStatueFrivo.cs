/*
 * Hitbox that probes three points each frame against the player layer: its centre and 0.25 to
 * either side on the x axis. On contact it damages and knocks back the player once per activation.
 * damage and knockBack start at 0, so they have effect only after being set.
 */
using UnityEngine;

public class DmgBoxHndlrStatueFrivo : MonoBehaviour
{
    private float curDamage;

    private float curKnockBack;

    private bool hitOnce;

    public float damage
    {
        get
        {
            return curDamage;
        }
        set
        {
            curDamage = value;
        }
    }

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

    private void OnEnable()
    {
        hitOnce = false;
    }

    private void Update()
    {
        bool flag = Physics2D.OverlapPoint((Vector2)base.transform.position + Vector2.right * 0.25f, 1 << UnionFactorRead.getLayerNumberInforms.forPlayer) || Physics2D.OverlapPoint((Vector2)base.transform.position + Vector2.left * 0.25f, 1 << UnionFactorRead.getLayerNumberInforms.forPlayer) || Physics2D.OverlapPoint((Vector2)base.transform.position, 1 << UnionFactorRead.getLayerNumberInforms.forPlayer);
        if (hitOnce)
        {
            return;
        }
        // The HitSensor is taken from UnionFactorRead.player, not from the collider found, and
        // Shield sensors also count.
        if (flag && UnionFactorRead.player.TryGetComponent<HitSensor>(out var component))
        {
            if (component.objectType == ObjectType.Player || component.objectType == ObjectType.Shield)
            {
                hitOnce = true;
                component.Hit(curDamage);
                component.KnockBack(base.transform, curKnockBack);
            }
        }
    }
}
