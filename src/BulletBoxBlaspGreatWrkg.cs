/*
 * Damage box that hits the player once per activation: the first trigger contact with a HitSensor
 * of type Player deals curDamage (200 unless it is set through damage), and later contacts are
 * ignored until OnEnable clears isHitOnce.
 */
using UnityEngine;

public class BulletBoxBlaspGreatWrkg : MonoBehaviour, IdamageBox
{
    private float curDamage = 200f;

    private float curKnockBack;

    private bool isHitOnce;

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
        isHitOnce = false;
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if ((object)_col != null && !isHitOnce && _col.TryGetComponent<HitSensor>(out var component) && component.objectType == ObjectType.Player)
        {
            isHitOnce = true;
            component.Hit(curDamage);
        }
    }
}
