/*
 * Calls StartTimeStop on the player's DebuffController when the player enters this trigger between
 * 0.5 and 4.5 s, then resets its timer and deactivates. It also deactivates once its particle
 * system is no longer alive.
 */
using UnityEngine;

public class DmgBoxBlaspTimeStop : MonoBehaviour
{
    ParticleSystem particle;

    float curTime;
    float maxDelayTime = 0.5f;
    float maxAllowTime = 4.5f;

    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        HitSensor hitSensor;

        // Each condition must hold, so a player entering before 0.5 s or after 4.5 s is ignored.
        if (_col != null &&
            _col.TryGetComponent<HitSensor>(out hitSensor) &&
            curTime > maxDelayTime && curTime < maxAllowTime &&
            hitSensor.objectType == ObjectType.Player)
        {
            RunStopPlayer();
            formDisable();
        }
    }

    private void Update()
    {
        curTime += Time.deltaTime;
        if (!particle.IsAlive())
        {
            formDisable();
        }
    }

    private void formDisable()
    {
        // Resets the timer before deactivating, so the next activation starts counting from zero.
        curTime = 0;
        gameObject.SetActive(false);
    }

    private void RunStopPlayer()
    {
        UnionFactorRead.player.GetComponent<DebuffController>().StartTimeStop(1);
    }
}
