/*
 * Pushes a Rigidbody2D (the inspector one, otherwise the Player-tagged object's) away from this
 * object when something on layerMask touches it, and tracks how long the knockback lasts.
 * KnockBackCoroutine keeps isKnockBack true until knockBackTime elapses or speed drops below 1.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 플레이어가 어떤 것(Ex. Rigidbody, Trigger)과 닿였을 때
/// Player에 Knockback을 해주는 스크립트
/// </summary>
public class KnockBack : MonoBehaviour
{
    [Header("Layer")]
    public LayerMask layerMask;

    [Header("KnockBack")]
    public bool knockBackActivation;
    public bool isKnockBack;
    public float knockBackPower;
    public float knockBackMaxPower;
    public float knockBackTime;

    [Header("Components")]
    [SerializeField] private Rigidbody2D rig;
    private float timer;

    private void Awake()
    {
        if (rig == null)
            rig = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        StartCoroutine(KnockBackCoroutine());
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // The mask test shifts 1 by the other object's layer: layer 8 checks bit value 256.
        // Direction points from the other object toward this one, and the clamp caps speed at
        // knockBackMaxPower.
        if (knockBackActivation && (layerMask.value & (1 << other.gameObject.layer)) > 0)
        {
            Vector2 direction = (this.transform.position - other.transform.position).normalized;
            rig.AddForce(direction * knockBackPower, ForceMode2D.Impulse);
            rig.velocity = Vector2.ClampMagnitude(rig.velocity, knockBackMaxPower);
            // Resetting timer restarts the duration even when a knockback is already running.
            timer = 0;
            isKnockBack = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (knockBackActivation && (layerMask.value & (1 << other.gameObject.layer)) > 0)
        {
            Vector2 direction = (this.transform.position - other.transform.position).normalized;
            rig.AddForce(direction * knockBackPower, ForceMode2D.Impulse);
            rig.velocity = Vector2.ClampMagnitude(rig.velocity, knockBackMaxPower);
            timer = 0;
            isKnockBack = true;
        }
    }

    private IEnumerator KnockBackCoroutine()
    {
        WaitUntil waitUntil = new(() => { return isKnockBack; });

        while (true)
        {
            yield return waitUntil;

            while(timer <= knockBackTime && rig.velocity.sqrMagnitude >= 1) //넉백 지속 시간동안만큼 동작하도록
            {
                timer += Time.deltaTime;
                yield return null;
            }

            isKnockBack = false;
            yield return null;
        }
    }

    /// <summary>
    /// With _plus true the value is added: power 5 and _distance 2 give 7; otherwise power becomes
    /// 2.
    /// </summary>
    public void SetKnockBackPower(float _distance, bool _plus = false)
    {
        knockBackPower = _plus ? knockBackPower + _distance : _distance;
    }
}
