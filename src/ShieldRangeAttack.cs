/*
 * Strikes back when the player is hit. RangeAttack is subscribed to player.damagedAction. When the
 * cooldown has run out and the shield is up, it replays the particle effect, damages each robot or
 * disaster monster within radius by damage times the player's damage, and restarts the cooldown.
 * The Timer coroutine counts the cooldown down by one frame's time per frame.
 */
using System.Collections;
using UnityEngine;

public class ShieldRangeAttack : MonoBehaviour
{
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float radius;
    [SerializeField] private float damage;
    [SerializeField] private float coolTime;
    [SerializeField] private GameObject particleObj;

    private Player player;
    private Shield shield;
    private ShieldBody shieldBody;

    /// <summary>
    /// Only the first 30 overlaps per strike are checked.
    /// </summary>
    private Collider2D[] collider2Ds = new Collider2D[30];

    private float timer;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        shield = transform.parent.GetComponent<Shield>();
        shieldBody = GetComponent<ShieldBody>();
    }

    private void Start()
    {
        StartCoroutine(Timer());
        // The subscription is removed in OnDestroy.
        player.damagedAction += RangeAttack;
    }

    private void OnDestroy()
    {
        if (player != null)
        {
            player.damagedAction -= RangeAttack;
        }
    }

    private IEnumerator Timer()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();

        // The wait condition is timer > 0.
        CustomWaitUntil.AssighCondition(waitUntil, () => { return timer > 0; });

        while (true)
        {
            yield return waitUntil;
            timer -= Time.deltaTime;
            yield return null;
        }
    }

    public void RangeAttack(float _damage)
    {
        if (timer <= 0 && shield.IsShield == true)
        {
            // Switching the object off and on makes it enable again, which replays the effect.
            particleObj.SetActive(false);
            particleObj.SetActive(true);

            int count = Physics2D.OverlapCircleNonAlloc(transform.position, radius, collider2Ds, layerMask);

            // The cooldown starts even when nothing is in range.
            if (count == 0)
            {
                timer = coolTime;
                return;
            }

            for (int i = 0; i < count; i++)
            {
                if (collider2Ds[i].TryGetComponent(out HitSensor enemy))
                {
                    if (enemy.objectType == ObjectType.RobotMonster || enemy.objectType == ObjectType.DisasterMonster)
                    {
                        enemy.Hit(player.Damage * damage, _isSound: true);
                    }
                }
            }

            timer = coolTime;
        }
    }
}
