/*
 * Calls Death on the player the first time a collider with a player-type HitSensor stays in this
 * trigger after an enable. isHitOnce, cleared in OnEnable, blocks repeats.
 */
using UnityEngine;

public class DmgBoxBlaspBurstLaser : MonoBehaviour, IdamageBox
{
    private float curDamage;
    private float curKnockBack;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    private bool isHitOnce;

    private void OnEnable()
    {
        isHitOnce = false;
    }

    private void OnTriggerStay2D(Collider2D _col)
    {
        HitSensor hitSensor;

        if (_col != null && !isHitOnce && 
            _col.TryGetComponent<HitSensor>(out hitSensor))
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                // Acts on the global player object rather than on the collider's own object.
                UnionFactorRead.player.GetComponent<Player>().Death();
                isHitOnce = true;
            }
        }
    }

}
