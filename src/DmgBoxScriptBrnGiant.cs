/*
 * Pooled punch box that moves to its start point on enable. It lives for strBullet.duration
 * seconds but can hit only during the first half of that time. The first Player or Shield sensor
 * to enter takes the projectile's damage and is pushed along dirForPunch with punchPower. The
 * damage and knockBack properties are not used for that hit.
 */
using UnityEngine;

public class DmgBoxScriptBrnGiant : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;

    private bool onceHit = false;
    private float activeDelay = 0f;

    private float curDamage;
    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }

    private float curKnockBack;
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    public void InitPrjc(){}

    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        onceHit = false;
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        // For example, with a duration of 1, a hit counts only while activeDelay is below 0.5, and
        // the box switches off once it passes 1.
        if(_col != null && !onceHit && activeDelay < strBullet.duration * 0.5f)
        {
            if(_col.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player ||
                hitSensor.objectType == ObjectType.Shield)
                {
                    onceHit = true;
                    hitSensor.Hit(strBullet.damage, 0, true);
                    hitSensor.KnockBack(strBullet.dirForPunch, strBullet.punchPower);
                }
            }
        }
    }

    private void Update() 
    {
        activeDelay += Time.deltaTime;
        if(activeDelay > strBullet.duration)
        {
            DeActiveDmgBox();
        }
    }

    private void DeActiveDmgBox()
    {
        // activeDelay is reset only here, not in OnEnable.
        activeDelay = 0f;
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(this.gameObject);
        // Replaces the stored data with a fresh value whose punch direction is up. If inform is
        // not set again before the next enable, OnEnable reads the start point of this fresh
        // value.
        strBullet = new StrMobExtrnPrjc(){dirForPunch = Vector2.up};
        gameObject.SetActive(false);
    }
}
