/*
 * Damages a player who stays in this trigger repeatedly. The delay timer must pass 0.25 s, and it
 * only advances inside stay callbacks.
 */
using UnityEngine;

public class DmgBoxBlaspCrackLaser : MonoBehaviour, IdamageBox
{
    public float curDamage;
    private float curKnockBack;
    private float delay;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    private void OnTriggerStay2D(Collider2D _col)
    {
        // In a physics callback, Time.deltaTime returns the fixed step. At 0.02 s per step, the
        // timer passes 0.25 on the 13th call, and it also advances once for every other collider
        // staying.
        delay += Time.deltaTime;
        if (delay <= 0.25f) return;

        HitSensor hitSensor;

        if (_col != null &&
            _col.TryGetComponent<HitSensor>(out hitSensor))
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                hitSensor.Hit(curDamage, 0, true);
                delay = 0;
            }
        }
    }

}
