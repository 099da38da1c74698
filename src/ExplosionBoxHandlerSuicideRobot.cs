/*
 * Pooled explosion hitbox whose collider is found and switched off by InitPrjc and turns on 0.05 s
 * after activation. The first Player HitSensor entering during the first half of
 * strBullet.duration takes strBullet.damage and is pushed away from the blast center at
 * punchPower. At the full duration the box disables its collider and returns to the
 * MonsterPrjctManager pool.
 */
using UnityEngine;

public class ExplosionBoxHandlerSuicideRobot : MonoBehaviour, IMobExternalPrjc
{
    #region 
    private StrMobExtrnPrjc strBullet;
    #endregion
    #region 
    private Collider2D explosionCol;
    /// <summary>
    /// Delay before the collider turns on; delayStartTime counts seconds since activation and is
    /// reset only in DisableObject.
    /// </summary>
    private float startEnableTime = 0.05f;
    private float delayStartTime;
    #endregion
    #region flag
    bool isOnlyOneHit;
    #endregion
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }

    private void OnEnable()
    {
        isOnlyOneHit = false;
        transform.position = strBullet.startPoint;
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col != null && _col.TryGetComponent(out HitSensor hitSensor))
        {
            if (delayStartTime < strBullet.duration * 0.5f && 
                        hitSensor.objectType ==
                        ObjectType.Player && isOnlyOneHit == false)
            {
                isOnlyOneHit = true;
                hitSensor.Hit(strBullet.damage, 0f, true);
                Vector2 knockBackDir =
                    (UnionFactorRead.getPlayerPosition - (Vector2)transform.position).normalized;
                hitSensor.KnockBack(knockBackDir,
                    strBullet.punchPower);
            }
        }
    }
    void Update()
    {
        delayStartTime += Time.deltaTime;
        // InitPrjc must have run before the first Update, since both checks use explosionCol.
        // Example: duration 1 means the collider is on at 0.05 s, hits count until 0.5 s, and the
        // box is pooled at 1 s.
        CheckStartEnableTime();
        CheckMaxEnableTime();
    }
    public void InitPrjc()
    {
        explosionCol = transform.GetComponent<Collider2D>();
        explosionCol.enabled = false;
    }

    private void CheckStartEnableTime()
    {
        if(startEnableTime <= delayStartTime)
        {
            explosionCol.enabled = true;
        }
    }
    private void CheckMaxEnableTime()
    {
        if(strBullet.duration <= delayStartTime)
        {
            DisableObject();
        }
    }
    private void DisableObject()
    {
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        explosionCol.enabled = false;
        delayStartTime = 0f;
        gameObject.SetActive(false); 
    }
}
