/*
 * Repeatedly pulls the player toward this object while it is enabled. It waits 1.1 s after an
 * enable, then knocks the player back toward the object about every 0.1 s.
 */
using UnityEngine;

public class DmgBoxBlaspGrabBckHall : MonoBehaviour, IdamageBox
{
    private float curDamage;
    private float curKnockBack;
    private float cycleTime;
    private HitSensor refHitSnsr;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }

    private void Update()
    {
        cycleTime += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if (cycleTime > 0.1f + 1f)
        {
            // Setting the timer to 1 rather than 0 makes later pulls follow 0.1 s apart instead of
            // waiting the full 1.1 s again.
            cycleTime = 1f;
            refHitSnsr.KnockBack(GetGrabDir(), knockBack);
        }
    }

    private void OnEnable()
    {
        cycleTime = 0;
        // Caches the player's HitSensor on each enable, which FixedUpdate then uses.
        refHitSnsr = UnionFactorRead.player.GetComponent<HitSensor>();
    }

    private Vector2 GetGrabDir()
    {
        // Unit vector from the player toward this object. When the two positions coincide,
        // normalized yields a zero vector.
        return ((Vector2)(transform.position - UnionFactorRead.player.transform.position)).normalized;
    }
}
