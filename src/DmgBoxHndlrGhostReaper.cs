/*
 * Pooled damage box that moves to its start point on enable and lives for a little over 0.2 s. It
 * then returns itself to the shared pool under its code.
 */
using UnityEngine;

public class DmgBoxHndlrGhostReaper : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    private float lifeTime;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    public void InitPrjc() {}

    private void OnEnable() 
    {
        lifeTime = 0;
        transform.position = strBullet.startPoint;
    }

    private void Update() 
    {
        lifeTime += Time.deltaTime;

        // lifeTime goes back to 0 in OnEnable, so each use from the pool gets the full 0.2 s.
        if(lifeTime > 0.2f)
        {
            DmgBoxDisable();
        }
    }

    private void OnTriggerEnter2D(Collider2D col) 
    {
        if(col != null)
        {
            GameObject _obj = col.transform.gameObject;
            // Ground-layer colliders are skipped. There is no once-only flag, so every player or
            // shield collider that enters takes damage, each time it enters.
            if(col.transform.gameObject.layer != UnionFactorRead.getLayerNumberInforms.forGround &&
            _obj.TryGetComponent(out HitSensor hitSensor))
            {
                if(hitSensor.objectType == ObjectType.Player ||
                hitSensor.objectType == ObjectType.Shield)
                {
                    hitSensor.Hit(strBullet.damage, 0, true);
                }
            }
        }
    }
    private void DmgBoxDisable()
    {
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
