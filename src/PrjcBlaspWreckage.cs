/*
 * Pooled debris projectile driven by strBullet, which must be set through inform before activation
 * because OnEnable reads its start point, duration and speed. FixedUpdate moves it by type (1
 * falls, 2 rises with a small drift), counts down the duration, and ends it after ground contact
 * or when time runs out. A player hit deals strBullet.damage and a 0.8 second faint. BulletDisable
 * returns the object to the pool under strBullet.code, deactivates it and starts a debris effect
 * at its position.
 */
using System;
using UnityEngine;

public class PrjcBlaspWreckage : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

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

    public StrMobExtrnPrjc inform
    {
        set
        {
            strBullet = value;
        }
    }

    public void InitPrjc()
    {
    }

    private void OnEnable()
    {
        base.transform.position = strBullet.startPoint;
        base.transform.eulerAngles = Vector3.zero;
        accumRotationSize = 0f;
        aliveTime = strBullet.duration;
        projectileSpeed = strBullet.Speed;
        rotationSize = UnityEngine.Random.Range(-0.1f, 0.1f);
    }

    private void Start()
    {
        rigid = base.transform.GetComponent<Rigidbody2D>();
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
                component.Hit(strBullet.damage);
                BulletDisable();
                UnionFactorRead.player.GetComponent<DebuffController>().StartFainting(0.8f);
            }
        }
        else if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround && isAllowedColGround)
        {
            // Ground is only noted when the player branch is skipped and isAllowedColGround is
            // set; the next FixedUpdate then ends the debris at any height.
            isCollistionGround = true;
        }
    }

    private void FixedUpdate()
    {
        MovingWreckage(type);
        if (isCollistionGround || aliveTime <= 0f)
        {
            BulletDisable();
        }
    }

    private void DropWreckage()
    {
        // Each physics step adds a tenth of the speed in degrees to the spin. Time.deltaTime
        // inside FixedUpdate is the fixed step, so duration counts seconds.
        accumRotationSize += projectileSpeed * 0.1f;
        aliveTime -= Time.deltaTime;
        rigid.velocity = new Vector2(0f, -1f * projectileSpeed);
        base.transform.eulerAngles = new Vector3(0f, 0f, accumRotationSize * Mathf.Sign(rotationSize));
    }

    private void RiseWreckage()
    {
        accumRotationSize += projectileSpeed * 0.1f;
        aliveTime -= Time.deltaTime;
        float z = accumRotationSize * Mathf.Sign(rotationSize);
        rigid.velocity = new Vector2(Mathf.Sign(rotationSize) * 0.5f, 1f * projectileSpeed);
        base.transform.eulerAngles = new Vector3(0f, 0f, z);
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

    private void BulletDisable()
    {
        isHitOnce = false;
        isCollistionGround = false;
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(base.gameObject);
        base.gameObject.SetActive(false);
        StrMobExtrnEfc paramInform = new StrMobExtrnEfc
        {
            code = 16100301,
            duration = 0.8f,
            point = base.transform.position
        };
        MonsterEffectManager.RunExternalEfc(paramInform.code, paramInform);
    }
}
