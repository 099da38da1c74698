/*
 * Thunder hitbox whose visible parts are its child objects. Awake caches the children and clones
 * the thunderDisappear effect from the scene's BulletPannelBlasp panel, and OnEnable shows every
 * child again. The first player contact deals curDamage and calls DisableBullet, which plays the
 * effect at the thunder's position and rotation and hides the children; the thunder's own
 * GameObject stays active.
 */
using System;
using UnityEngine;

public class BulletBoxBlaspThunder : MonoBehaviour, IdamageBox
{
    private float curDamage = 0.1f;

    private float curKnockBack;

    private bool isHitOnce;

    private GameObject refEffect;

    private GameObject[] childObjects;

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
        isHitOnce = false;
        for (int i = 0; i < childObjects.Length; i++)
        {
            childObjects[i].SetActive(true);
        }
    }

    private void Awake()
    {
        childObjects = new GameObject[base.transform.childCount];
        // The effect is created once per thunder and reused on every disable, parented under the
        // AllMobExternalEffects object.
        refEffect = UnityEngine.Object.Instantiate(GameObject.Find("BulletPannelForBoss").GetComponent<BulletPannelBlasp>().thunderDisappear, GameObject.Find("AllMobExternalEffects").transform);
        refEffect.transform.position = base.transform.position;
        for (int i = 0; i < childObjects.Length; i++)
        {
            childObjects[i] = base.transform.GetChild(i).gameObject;
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if ((object)_col != null && !isHitOnce && _col.TryGetComponent<HitSensor>(out var component) && component.objectType == ObjectType.Player)
        {
            component.Hit(curDamage);
            DisableBullet();
        }
    }

    public void DisableBullet()
    {
        // This guard lets the effect play at most once per activation, whether DisableBullet is
        // called by a hit or from outside.
        if (base.gameObject.activeSelf && !isHitOnce)
        {
            isHitOnce = true;
            refEffect.transform.position = base.transform.position;
            refEffect.transform.rotation = base.transform.rotation;
            refEffect.GetComponent<ParticleSystem>().Play();
            for (int i = 0; i < childObjects.Length; i++)
            {
                childObjects[i].SetActive(false);
            }
        }
    }
}
