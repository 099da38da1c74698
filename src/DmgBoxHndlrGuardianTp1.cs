/*
 * Pooled projectile that stays pinned to its configured start point and puts a strong-catch debuff
 * on the player it touches. Once its duration runs out it updates the player's catch timer,
 * returns itself to the shared pool and deactivates. Its settings arrive through the inform
 * setter.
 */
using UnityEngine;

public class DmgBoxHndlrGuardianTp1 : MonoBehaviour, IMobExternalPrjc
{
    public StrMobExtrnPrjc inform
    {
        set
        {
            strBullet = value;
        }
    }
    public StrMobExtrnPrjc strBullet;
    private float lifeTime;

    private float valueRandom;

    private void OnEnable()
    {
        lifeTime = 0;
        transform.position = Vector2.zero;
    }

    private void Update()
    {
        lifeTime += Time.deltaTime;
        if (lifeTime >= strBullet.duration)
        {
            DeactivateBullet();
        }
    }

    private void FixedUpdate()
    {
        // Overwritten every physics step, so the projectile never moves away from startPoint while
        // active.
        transform.position = strBullet.startPoint;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform != null)
        {
            if (col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                UnionFactorRead.player.GetComponent<DebuffController>().StartStrongCatch(strBullet.duration, transform);
            }
        }
    }

    public void InitPrjc()
    {

    }

    private void DeactivateBullet()
    {
        // Queued back into the pool for its code before deactivating, so the spawner can take it
        // out again.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);

        UnionFactorRead.player.GetComponent<DebuffController>().ChangeStrongCatchTimer(strBullet.duration);

        gameObject.SetActive(false);
    }
}
