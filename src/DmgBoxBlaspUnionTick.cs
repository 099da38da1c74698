/*
 * Damages a player staying in this trigger with repeated ticks. Ticks start 0.6 s after an enable
 * and then land whenever more than 0.12 s has passed since the last one.
 */
using UnityEngine;

public class DmgBoxBlaspUnionTick : MonoBehaviour, IdamageBox
{
    private float curDamage;
    private float curKnockBack;
    private float cycleTime;
    private float tickDelay;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    private void OnTriggerStay2D(Collider2D _col)
    {
        HitSensor hitSensor;

        // tickDelay is reset only on a hit, so it passes 0.12 before cycleTime passes 0.6, making
        // the first tick land at 0.6 s.
        if (_col != null && cycleTime > 0.6f && 
            _col.TryGetComponent<HitSensor>(out hitSensor) && tickDelay > 0.12f)
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                tickDelay = 0;
                hitSensor.Hit(curDamage, 0, true);
            }
        }
    }

    private void Update()
    {
        cycleTime += Time.deltaTime;
        tickDelay += Time.deltaTime;
    }

    private void OnEnable()
    {
        // Both timers restart on every enable, delaying the first tick again.
        cycleTime = 0;
        tickDelay = 0;
    }
}
