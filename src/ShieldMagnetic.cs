/*
 * Deals pulses of damage to nearby monsters. Every 0.25 s it gathers the colliders in layerMask
 * that overlap col2D's bounds and hits each robot or disaster monster for 3.5 times the player's
 * damage. isActivate follows the component's enabled state, and hits only land while it is true.
 */
using UnityEngine;

public class ShieldMagnetic : MonoBehaviour
{
    private const float Damage = 3.5f;
    private const float DelayTime = 0.25f;

    [Header("Layer")]
    [SerializeField] private Collider2D col2D;
    [SerializeField] private LayerMask layerMask;

    /// <summary>
    /// The non-allocating query fills at most these 32 slots; overlaps beyond that are left out of
    /// the pulse.
    /// </summary>
    private Collider2D[] collider2Ds = new Collider2D[32];

    private bool isActivate;

    private Player player;

    private float timer;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnEnable()
    {
        isActivate = true;
    }

    private void OnDisable()
    {
        isActivate = false;
    }

    private void Update()
    {
        CheckTime();
    }

    private void CheckTime()
    {
        timer += Time.deltaTime;

        if (timer < DelayTime) { return; }
        // The timer resets to 0, so time beyond 0.25 s in a long frame is dropped.
        timer = 0;

        int count = Physics2D.OverlapBoxNonAlloc(col2D.bounds.center, col2D.bounds.size, 0, collider2Ds, layerMask);

        // Only the hits are skipped here; the pulse timer keeps running.
        if (count == 0 || isActivate == false) { return; }

        for(int i = 0; i < count; i++)
        {
            Hit(collider2Ds[i]);
        }
    }

    private void Hit(Collider2D enemy2D)
    {
        if (enemy2D.TryGetComponent(out HitSensor enemy))
        {
            if(enemy.objectType == ObjectType.RobotMonster || enemy.objectType == ObjectType.DisasterMonster)
            {
                enemy.Hit(player.Damage * Damage, _isSound: true);
            }
        }
    }
}
