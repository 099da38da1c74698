/*
 * Slows player bullets inside a moving area. When enabled, it starts from the data passed through
 * inform, which must be set before enabling, and is thrown with a random impulse. Each frame it
 * finds nearby colliders on the player-bullet layer and damps any that move fast. When the
 * countdown from strBullet.duration runs out, it returns to the MonsterPrjctManager pool and
 * deactivates.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class areaForSlowPrjcHandler : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }

    public Rigidbody2D rigid;
    public Collider2D collider2d;
    private float power;
    private float duration;

    /// <summary>
    /// Reused overlap buffer of 30. Entries past the latest result count still hold earlier
    /// colliders, which Update filters out by activity and distance.
    /// </summary>
    private Collider2D[] cols = new Collider2D[30];

    public void InitPrjc()
    {
    }

    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        var _dir = strBullet.dirForPunch;
        rigid.velocity = Vector2.zero;
        power = Random.Range(8f, 10.4f);
        duration = strBullet.duration;
        rigid.AddForce(_dir.normalized * power, ForceMode2D.Impulse);
    }

    private void Update()
    {
        duration -= Time.deltaTime;
        // Release happens before the scan, which still runs once more this frame.
        if (duration <= 0)
            BulletDisable();

        Physics2D.OverlapCircleNonAlloc(transform.position, collider2d.bounds.extents.x, cols,
            (1 << UnionFactorRead.getLayerNumberInforms.bulletForPlayer));

        for (int i = 0; i < cols.Length; i++)
        {
            if (cols[i] != null)
            {
                if (cols[i].transform.gameObject.activeSelf == false || !CheckDistance(cols[i]))
                {
                    cols[i] = null;
                    continue;
                }
            }

            if (cols[i] != null && cols[i].transform.gameObject.layer ==
                UnionFactorRead.getLayerNumberInforms.bulletForPlayer)
            {
                cols[i].transform.TryGetComponent(out Rigidbody2D _rig);
                if (_rig != null)
                {
                    // Fast bullets lose 15% of their speed per frame, not scaled by time (for
                    // example, 10 then 8.5), until their speed is at most 2.5.
                    if (_rig.velocity.magnitude > 2.5f)
                    {
                        _rig.velocity = new Vector2(_rig.velocity.x * 0.85f, _rig.velocity.y * 0.85f);
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i] = null;
        }

        cols = null;
        rigid = null;
    }

    private bool CheckDistance(Collider2D _col)
    {
        if (Vector2.Distance(_col.transform.position, transform.position) <
            collider2d.bounds.extents.x)
            return true;

        return false;
    }

    private void BulletDisable()
    {
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i] = null;
        }

        // The pool queue is looked up by strBullet.code.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
