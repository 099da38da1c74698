/*
 * Builds up a count for a room while the player is away from it, and damages the player inside the
 * room in proportion to that count. Trigger callbacks set shared flags, and two coroutines started
 * in Start poll them every frame. One coroutine raises the count every IncreaseTime seconds, up to
 * LimitCount, and thickens a fog effect. The other hits the player every DamageTime seconds once
 * the count is positive.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class RoomMagneticField : MonoBehaviour
{
    const float IncreaseTime = 2f;
    const int LimitCount = 6;
    const float Damage = 1.0f;
    const float DamagePerCount = 1.0f;
    const float DamageTime = 1.0f;

    int currentCount = 0;
    bool isPlayerEnter = false;
    bool isOtherRoom = false; // ÇÃ·¹ÀÌ¾î°¡ È£±â¸¦ ³ª°¬´Â°¡?
    bool isIncreaseCount = false;

    float m_IncreaseTimer = 0.0f;
    float m_DamageTimer = 0.0f;

    Player player;
    MobLocalSpawnManager spawnerObject;
    BrokenScreenUIAnim brokenScreenUIAnim;

    [Header("MagneticEffect")]
    [SerializeField]
    GameObject effectObject;
    [SerializeField]
    SpriteRenderer effectFogSprite;

    void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        // Requires a RoomController on the grandparent object; whether its spawn manager is active
        // decides whether exits are handled.
        spawnerObject = transform.parent.parent.GetComponent<RoomController>().mobLocalSpawnManager;
        brokenScreenUIAnim = SingletonBehaviour<UIManager>.Instance.brokenScreen;
    }

    private void Start()
    {
        StartCoroutine(CheckIncreaseTime());
        StartCoroutine(CheckMagneticDamage());
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerEnter = true;
            isOtherRoom = false;
            // Entering arms the counting for later absences and restarts both timers, so the first
            // hit comes a full DamageTime after entry.
            isIncreaseCount = true;

            m_IncreaseTimer = 0.0f;
            m_DamageTimer = 0.0f;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !spawnerObject.gameObject.activeSelf)
        {
            // During the hall transition the player still counts as inside, so the count stays
            // paused, but isOtherRoom stops the damage.
            if (SingletonBehaviour<GameManager>.Instance.HallFadeIn) // ÇÃ·¹ÀÌ¾î°¡ ´Ù¸¥ ¹æÀ¸ ³ª°¡°íÀÖÀ» ¶§
            {
                isOtherRoom = true;
            }
            else // ÇÃ·¹ÀÌ¾î°¡ ¹æ³ª°¡ºÁ¢
            {
                isPlayerEnter = false;
            }
        }
    }

    void IncreaseCount()
    {
        if (currentCount < LimitCount)
        {
            ++currentCount;
            m_IncreaseTimer = 0.0f;

            // ÀÌÆåÆ® È°¼ºÈ­
            if (currentCount > 0 && !effectObject.activeSelf)
            {
                effectObject.SetActive(true);
            }

            // ÀÌÆåÆ® ¾ËÆÄ°ª Á¶Á¤
            if (currentCount <= LimitCount)
            {
                // Alpha rises by 0.039 per step, from 0 at count 1 to 0.195 at count 6, fading
                // over one second.
                effectFogSprite.DOFade(0.039f * (currentCount - 1), 1f);
            }
        }
    }

    void HitPlayer() // ÇÃ·¹ÀÌ¾î °ø°Ý
    {
        float damage = GetDamage();
        // The broken-screen animation plays only when HitDetection returns a positive value.
        if(player.HitDetection(damage, 1.0f, true) > 0.0f)
        {
            brokenScreenUIAnim.Play();
        }
        m_DamageTimer = 0.0f;
    }

    float GetDamage() // ¹æ¿¡ ¸¹ÀÌ ³²¾ÆÀÖÀ»¼ö·Ï ÇÜ±Ý´õ ¾ÆÇÁ°í ÀÇ¹Ì¾ø°íÇÏ³ª¶ó °ø°ÝÀÛ¾÷Áßµñ
    {
        float damage = 0.0f;

        damage += Damage; // ±âº» µ¥¹ÌÁö
        // At the cap of 6, this gives 1 + 6 = 7 damage per hit.
        damage += DamagePerCount * currentCount; // Ãß°¡ µ¥¹ÌÁö x Ä«¿îÆ®

        return damage;
    }

    IEnumerator CheckIncreaseTime()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () => !isPlayerEnter && isIncreaseCount);

        while (true)
        {
            yield return waitUntil;

            m_IncreaseTimer += Time.deltaTime;
            // Once the cap is reached, IncreaseCount no longer resets this timer, so it keeps
            // growing but changes nothing.
            if(m_IncreaseTimer >= IncreaseTime)
            {
                IncreaseCount();
            }
            yield return null;
        }
    }

    IEnumerator CheckMagneticDamage()
    {
        CustomWaitUntil waitUntil = new CustomWaitUntil();
        CustomWaitUntil.AssighCondition(waitUntil, () => isPlayerEnter && !isOtherRoom && currentCount > 0);

        while (true)
        {
            yield return waitUntil;

            m_DamageTimer += Time.deltaTime;
            if(m_DamageTimer >= DamageTime)
            {
                HitPlayer();
            }
            yield return null;
        }
    }
}
