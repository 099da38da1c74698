/*
 * Slows the player when they enter the trigger between 0.5 s and 4.5 s of the timer, then notifies
 * funcDisable and deactivates. The damage and knockBack properties set the slow ratio and the slow
 * duration. The form also disables itself once its particle system is no longer alive.
 */
using UnityEngine;

public class DmgBoxBlaspTimeSlow : MonoBehaviour, IdamageBox
{
    ParticleSystem particle;
    /// <summary>
    /// Callback handed this GameObject just before it deactivates. It defaults to an empty lambda.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid<GameObject> funcDisable = (GameObject _obj) => { };

    float curTime;
    float maxDelayTime = 0.5f;
    float maxAllowTime = 4.5f;
    float slowRatio = 0.2f;
    float slowMaxTime = 2f;

    /// <summary>
    /// damage is stored as slowRatio, which RunSlowPlayer passes negated.
    /// </summary>
    public float damage { get => slowRatio; set => slowRatio = value; }

    public float knockBack { get => slowMaxTime; set => slowMaxTime = value; }

    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        HitSensor hitSensor;

        if (_col != null &&
            _col.TryGetComponent<HitSensor>(out hitSensor) &&
            curTime > maxDelayTime && curTime < maxAllowTime)
        {
            if (hitSensor.objectType == ObjectType.Player)
            {
                RunSlowPlayer();
                formDisable();
            }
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
        // The timer is reset here rather than in OnEnable, so the 0.5 s delay restarts only after
        // a deactivation that goes through this method.
        curTime = 0;
        funcDisable(gameObject);
        gameObject.SetActive(false);
    }

    private void RunSlowPlayer()
    {
        // Example: with slowRatio 0.2 and slowMaxTime 2, StartSlowDown receives -0.2 and 2.
        UnionFactorRead.player.GetComponent<DebuffController>().StartSlowDown(-slowRatio, slowMaxTime);
    }
}
