/*
 * Damages a player in this trigger, then re-arms after 0.12 s, but only while the assigned
 * particle system is playing.
 */
using UnityEngine;

public class DmgBoxBlaspGrdThunder : MonoBehaviour, IdamageBox
{
    private float curDamage;
    private float curKnockBack;

    public float damage { get => curDamage; set => curDamage = value; }
    public float knockBack { get => curKnockBack; set => curKnockBack = value; }
    private float allowTime;

    [SerializeField] private ParticleSystem particle;

    private void OnEnable()
    {
        // Arms the first hit and restarts the timer on each enable.
        isHitOnce = false;
        allowTime = 0;
    }

    private void OnTriggerStay2D(Collider2D _col)
    {
        HitSensor hitSensor;

        if (_col != null && !isHitOnce && 
            _col.TryGetComponent<HitSensor>(out hitSensor))
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                hitSensor.Hit(curDamage, 0, true);
                isHitOnce = true;
                // Restarting the timer delays the next re-arm by at least 0.12 s.
                allowTime = 0;
            }
        }
    }

    /// <summary>
    /// Starts true, but OnEnable clears it before any trigger callback runs.
    /// </summary>
    bool isHitOnce = true;

    private void Update()
    {
        // The timer stops counting near 0.12 s, since only reaching that threshold matters.
        if (allowTime < 0.12f) allowTime += Time.deltaTime;

        // Once the particle stops playing, no re-arm happens until the object is enabled again.
        if (allowTime >= 0.12f && particle.isPlaying && isHitOnce)
        {
            isHitOnce = false;
        }
    }
}
