/*
 * Pooled boss bullet that curves toward a target point using the settings in strBullet, which must
 * be set through inform before the object is enabled because OnEnable reads it. OnEnable picks one
 * of two motion modes from strBullet.punchPower, and FixedUpdate steers the rigidbody by that
 * mode. Update sends the bullet back once HitBoss1stBlaspHoleShot reports bullets switched off. A
 * player contact deals strBullet.damage once per activation. DisableBullet stops the particle,
 * enqueues the object in the MonsterPrjctManager pool under strBullet.code and deactivates it.
 */
using System;
using UnityEngine;

public class BulletBoxBlaspHole : MonoBehaviour, IdamageBox, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

    private float curDamage = 0.1f;

    private float curKnockBack;

    [HideInInspector]
    public Vector2 outPosition;

    [HideInInspector]
    public Vector2 inPosition;

    /// <summary>
    /// Mode read by Move: 1 homes in and halts near the target, 2 curves at half speed with no
    /// stop, and any other value leaves the velocity as it is.
    /// </summary>
    [HideInInspector]
    private int moveTypeIndex;

    [SerializeField]
    private Rigidbody2D rigid;

    [SerializeField]
    private Collider2D _col;

    [SerializeField]
    private ParticleSystem particle;

    private float randomValue;

    private float randomSign;

    private bool isHitOnce;

    private Vector2 targetPositon;

    public StrMobExtrnPrjc inform
    {
        set
        {
            strBullet = value;
        }
    }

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

    public void InitPrjc()
    {
    }

    private void OnEnable()
    {
        if (strBullet.punchPower == 1f)
        {
            SettingFromOutToInside();
        }
        else
        {
            SettingFromInToOutside();
        }
        isHitOnce = false;
    }

    private void FixedUpdate()
    {
        Move(moveTypeIndex);
    }

    private void Update()
    {
        if (!HitBoss1stBlaspHoleShot.getIsEnableAllBullet)
        {
            DisableBullet();
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if ((object)_col != null && !isHitOnce && _col.TryGetComponent<HitSensor>(out var component) && component.objectType == ObjectType.Player)
        {
            component.Hit(strBullet.damage);
            isHitOnce = true;
        }
    }

    private void Move(int _type)
    {
        switch (_type)
        {
            case 1:
                {
                    // The direction to the target, weighted by randomValue (0.5 to 1), is added to
                    // a unit perpendicular whose side is set by randomSign (+1 or -1). The path
                    // therefore bends 45 degrees (randomValue 1) to about 63 degrees (0.5) off the
                    // straight line, and it spirals in because the direction is recomputed every
                    // step.
                    Vector2 normalized3 = (targetPositon - (Vector2)base.transform.position).normalized;
                    Vector2 b2 = new Vector2(normalized3.y * randomSign, normalized3.x * (0f - randomSign));
                    rigid.velocity = (normalized3 * randomValue + b2).normalized * 12f;
                    if (InspectDistance(targetPositon - (Vector2)base.transform.position))
                    {
                        particle.Play();
                        moveTypeIndex = 0;
                        rigid.velocity = Vector2.zero;
                    }
                    break;
                }
            case 2:
                {
                    Vector2 normalized = (targetPositon - (Vector2)base.transform.position).normalized;
                    Vector2 b = new Vector2(normalized.y * randomSign, normalized.x * (0f - randomSign));
                    rigid.velocity = (normalized * randomValue + b).normalized * 6f;
                    break;
                }
        }
    }

    /// <summary>
    /// Both cross products with Vector2.down reduce to minus the x component, so the test is |v.x|
    /// &lt; |v.x| / |v|, which holds when the vector is shorter than 1. For (0.6, 0.3): 0.6 &lt;
    /// 0.89, true. For (3, 4): 3 &lt; 0.6, false. If v.x is exactly 0, both sides are 0 and it
    /// returns false.
    /// </summary>
    private bool InspectDistance(Vector2 _vector)
    {
        Vector2 normalized = _vector.normalized;
        Vector2 lhs = Vector2.down;
        float num = normalized.x * lhs.y - normalized.y * lhs.x;
        float num2 = _vector.x * lhs.y - _vector.y * lhs.x;
        num = Mathf.Abs(num);
        if (Mathf.Abs(num2) < num)
        {
            return true;
        }
        return false;
    }

    public void SettingFromOutToInside()
    {
        randomValue = UnityEngine.Random.Range(0.5f, 1f);
        randomSign = UnityEngine.Random.Range(-0.1f, 0.1f);
        randomSign = Mathf.Sign(randomSign);
        moveTypeIndex = 1;
        base.transform.position = strBullet.startPoint;
        targetPositon = strBullet.targetPoint;
    }

    public void SettingFromInToOutside()
    {
        randomValue = UnityEngine.Random.Range(0.5f, 1f);
        randomSign = UnityEngine.Random.Range(-0.1f, 0.1f);
        randomSign = Mathf.Sign(randomSign);
        moveTypeIndex = 2;
        base.transform.position = strBullet.startPoint;
        targetPositon = strBullet.targetPoint;
    }

    public void DisableBullet()
    {
        particle.Stop();
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(base.gameObject);
        base.gameObject.SetActive(false);
    }
}
