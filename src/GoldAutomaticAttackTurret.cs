/*
 * A turret that the player buys with gold and that then shoots pooled bullets at the nearest enemy
 * on a fixed interval. Interact takes the price and turns off the turret's collider. It then
 * starts ActiveTurret, which on every tick runs CheckEnemy to pick a target, Attack to launch
 * bullets toward it and CheckParticle to keep the firing particle running while shots continue.
 */
using System.Collections;
using UnityEngine;

public class GoldAutomaticAttackTurret : MonoBehaviour, IInteractable
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    [Header("Gold")]
    [SerializeField] private int gold;
    [SerializeField] private ShopFieldGoldUIObject shopFieldGoldUIObject;

    [Header("Turret")]
    [SerializeField] private float delayTime;
    [SerializeField] private Animator animator;

    [Header("Bullet")]
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private BulletGroup bulletGroup;

    [Header("Sound")]
    [SerializeField] private AudioController interactorAudio;
    [SerializeField] private AudioSourceController attackAudio;

    [Header("Particle")]
    [SerializeField] private ParticleSystem particle;
    /// <summary>
    /// Set to delayTime + 0.1 so the particle survives exactly one tick without a shot. With
    /// delayTime 1, a shot sets the timer to 1.1. The next tick with no shot leaves 0.1, which
    /// keeps the particle on, and the following one leaves -0.9, which stops it.
    /// </summary>
    private float m_ParticleTime;
    private float particleTimer;

    private bool isActivate;

    private Player player;
    private Collider2D currentCol2D;
    /// <summary>
    /// The last aim rotation, kept between attacks.
    /// </summary>
    private Quaternion rotation = Quaternion.identity;

    public InteractorType GetInteractorType => InteractorType.Default;
    public int GetInteractorIndex => 0;
    public int GetWeaponGrade => 0;
    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        m_ParticleTime = delayTime + 0.1f;
    }

    private void Start()
    {
        // Shows the price on the field UI once at start.
        shopFieldGoldUIObject.InputMoney(gold);
    }

    public bool Interact()
    {
        // Refuses purchase when the player cannot afford it or it is already bought.
        if (player.Gold < gold || isActivate)
            return false;

        interactorAudio.PlayAudio(true);
        isActivate = true;
        shopFieldGoldUIObject.OffUI();
        player.Gold -= gold;
        animator.Play("TeamTurret_TurnOn");

        GetComponent<Collider2D>().enabled = false;

        StartCoroutine(ActiveTurret());
        return true;
    }

    private IEnumerator ActiveTurret()
    {
        CustomWaitForSeconds waitForSeconds = new CustomWaitForSeconds();
        // One wait object is built and reused for every tick.
        CustomWaitForSeconds.AssighDelayTime(waitForSeconds, delayTime);

        while (true)
        {
            yield return waitForSeconds;
            CheckEnemy();
            Attack();
            CheckParticle();
            // An extra frame after each tick makes the real period delayTime plus one frame.
            yield return null;
        }
    }

    private void CheckEnemy()
    {
        // At most 64 overlaps are recorded; any beyond that are ignored.
        Collider2D[] colliders = new Collider2D[64];
        int countOverlap = Physics2D.OverlapCircleNonAlloc
        (bulletGroup.bulletPosition.position, bulletGroup.bulletRange, colliders, layerMask);

        if (countOverlap == 0)
        {
            currentCol2D = null;
            return;
        }

        // Drops the previous target once it is no longer among the colliders in range.
        if (!System.Array.Exists(colliders, element => element == currentCol2D))
            currentCol2D = null;

        for (int i = 0; i < countOverlap; i++)
        {
            if (colliders[i].CompareTag("Enemy"))
            {
                // Keeps the closest Enemy-tagged collider and keeps the current one on ties: a
                // current target at squared distance 9 is replaced by one at 4.
                if (currentCol2D == null || SqrDistance(currentCol2D) > SqrDistance(colliders[i]))
                {
                    currentCol2D = colliders[i];
                }
            }
        }
    }

    private void Attack()
    {
        if (currentCol2D == null) return;

        // Each shot refreshes the particle timer.
        particleTimer = m_ParticleTime;
        attackAudio.StopAudio();
        attackAudio.PlayAudio(false);

        // Angle in degrees from the muzzle to the target, for example 90 for a target straight
        // above.
        float angle = Mathf.Atan2(currentCol2D.transform.position.y - bulletGroup.bulletPosition.transform.position.y,
        currentCol2D.transform.position.x - bulletGroup.bulletPosition.transform.position.x) * Mathf.Rad2Deg;

        rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // All bullets of one attack start at the muzzle and share the same angle.
        TurretBullet[] bullet = new TurretBullet[bulletGroup.countPerAttack];

        for (int i = 0; i < bullet.Length; i++)
        {
            bullet[i] = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(
                "TurretBullet", bulletGroup.bulletPosition.position, null).GetComponent<TurretBullet>();

            bullet[i].SetLaunchBullet(bulletGroup, rotation.eulerAngles);
        }
    }

    private void CheckParticle()
    {
        if (particle.isPlaying)
        {
            particleTimer -= delayTime;

            if (particleTimer <= 0)
            {
                particle.Stop();
            }
        }

        else if (!particle.isPlaying && particleTimer > 0)
        {
            particle.Play();
        }
    }

    /// <summary>
    /// The squared distance is enough for comparing targets and avoids a square root.
    /// </summary>
    private float SqrDistance(Collider2D targetPos)
    {
        float sqrDistance = (targetPos.transform.position - bulletGroup.bulletPosition.position).sqrMagnitude;
        return sqrDistance;
    }
}
