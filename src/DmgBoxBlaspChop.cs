/*
 * Damages the player and knocks them upward, only once per enable, and only during the first 0.2
 * seconds after the object is enabled.
 */
using UnityEngine;

public class DmgBoxBlaspChop : MonoBehaviour, IdamageBox
{
    private float curDamage;
    private float curKnockBack;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }
    private bool isHitOnce;
    private float allowTime;

    private void OnEnable()
    {
        isHitOnce = false;
        // Restarts the 0.2 s hit window each time the object is enabled.
        allowTime = 0;
    }

    private void OnTriggerStay2D(Collider2D _col)
    {
        HitSensor hitSensor;

        // A player who reaches the trigger after 0.2 s is never hit during this activation.
        if (_col != null && allowTime < 0.2f && !isHitOnce && 
            _col.TryGetComponent<HitSensor>(out hitSensor))
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                hitSensor.Hit(curDamage, 0, true);
                // Knock-back always points world up, with the knockBack value as its strength.
                hitSensor.KnockBack(Vector2.up, knockBack);
                isHitOnce = true;
            }
        }
    }

    private void Update()
    {
        allowTime += Time.deltaTime;
    }
}
