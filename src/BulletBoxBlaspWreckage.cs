/*
 * Debris hitbox that jumps to a random spot on each activation and moves by type in FixedUpdate:
 * type 1 drops straight down, and type 2 rises with a slight sideways drift, each while spinning.
 * It ends after 5 seconds, on a player hit, or, when isAllowedColGround is set, after touching
 * ground once its world y is below 0. BulletDisable plays the effect made in Start at the current
 * position, clears the hit and ground flags and deactivates the object.
 */
using System;
using UnityEngine;

public class BulletBoxBlaspWreckage : MonoBehaviour, IdamageBox
{
    private float curDamage = 40f;

    private float curKnockBack;

    public GameObject EffectWreckagePrefab;

    [HideInInspector]
    public int type = 1;

    public bool isAllowedColGround;

    private bool isCollistionGround;

    private bool isHitOnce;

    private float accumRotationSize;

    private float rotationSize;

    private float aliveTime;

    private float projectileSpeed;

    private Rigidbody2D rigid;

    private GameObject refEffect;

    private ParticleSystem effectParic;

    public float damage
    {
        get
        {
            return curDamage;
        }
        set
        {
            curDamage = value;
        }
    }

    public float knockBack
    {
        get
        {
            return curKnockBack;
        }
        set
        {
            curKnockBack = value;
        }
    }

    private void OnEnable()
    {
        // The position is local, so the spawn area (x from -10 to 10.5, y from 11 to 12.5) is
        // relative to the parent. The integer Random.Range below gives a speed of 10 to 13.
        base.transform.localPosition = new Vector2(UnityEngine.Random.Range(-10f, 10.5f), UnityEngine.Random.Range(11f, 12.5f));
        base.transform.eulerAngles = Vector3.zero;
        accumRotationSize = 0f;
        aliveTime = 5f;
        projectileSpeed = UnityEngine.Random.Range(10, 14);
        rotationSize = UnityEngine.Random.Range(-0.1f, 0.1f);
    }

    private void Start()
    {
        rigid = base.transform.GetComponent<Rigidbody2D>();
        refEffect = UnityEngine.Object.Instantiate(EffectWreckagePrefab, GameObject.Find("AllMobExternalEffects").transform);
        effectParic = refEffect.GetComponent<ParticleSystem>();
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (!(_col != null))
        {
            return;
        }
        if (!isHitOnce && _col.TryGetComponent<HitSensor>(out var component))
        {
            if (component.objectType == ObjectType.Player)
            {
                isHitOnce = true;
                component.Hit(curDamage);
                BulletDisable();
                UnionFactorRead.player.GetComponent<DebuffController>().StartFainting(0.8f);
            }
        }
        else if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround && isAllowedColGround)
        {
            // Ground is only noted when the player branch above is skipped, that is after a hit or
            // for colliders without a HitSensor.
            isCollistionGround = true;
        }
    }

    private void FixedUpdate()
    {
        MovingWreckage(type);
        if (isCollistionGround && base.transform.position.y < 0f)
        {
            BulletDisable();
        }
    }

    public void DropWreckage()
    {
        // Each physics step adds a tenth of the speed in degrees, for example 1.2 at speed 12; the
        // sign of rotationSize only picks the spin direction. Inside FixedUpdate, Time.deltaTime
        // is the fixed step, so aliveTime counts seconds.
        accumRotationSize += projectileSpeed * 0.1f;
        aliveTime -= Time.deltaTime;
        rigid.velocity = new Vector2(0f, -1f * projectileSpeed);
        base.transform.eulerAngles = new Vector3(0f, 0f, accumRotationSize * Mathf.Sign(rotationSize));
        if (aliveTime <= 0f)
        {
            BulletDisable();
        }
    }

    public void RiseWreckage()
    {
        accumRotationSize += projectileSpeed * 0.1f;
        aliveTime -= Time.deltaTime;
        float z = accumRotationSize * Mathf.Sign(rotationSize);
        rigid.velocity = new Vector2(Mathf.Sign(rotationSize) * 0.5f, 1f * projectileSpeed);
        base.transform.eulerAngles = new Vector3(0f, 0f, z);
        if (aliveTime <= 0f)
        {
            BulletDisable();
        }
    }

    public void MovingWreckage(int _type)
    {
        if (_type == 1)
        {
            DropWreckage();
        }
        else if (_type == 2)
        {
            RiseWreckage();
        }
    }

    public void InitLimitTime()
    {
        aliveTime = 5f;
    }

    private void BulletDisable()
    {
        refEffect.transform.position = base.transform.position;
        effectParic.Play();
        isHitOnce = false;
        isCollistionGround = false;
        base.gameObject.SetActive(false);
    }
}
