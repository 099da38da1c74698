/*
 * Each frame until it lands a hit, checks whether a player-layer collider covers this object's own
 * position. If one does, it deals the given damage once per enable. Any HitSensor on that layer
 * counts; its object type is not checked.
 */
using UnityEngine;

public class DmgBoxHndlrGhostPhantom : MonoBehaviour, IMobExternalPrjc
{
    private StrMobExtrnPrjc strBullet;
    private bool isHitOnce;

    public StrMobExtrnPrjc inform { set => strBullet = value; }

    private void OnEnable() 
    {
        isHitOnce = false;
    }

    private void Update() 
    {
        if(isHitOnce) return;
        
        Collider2D _col = Physics2D.OverlapPoint(transform.position,
        1 << UnionFactorRead.getLayerNumberInforms.forPlayer);
        
        if(_col != null && _col.transform.TryGetComponent(out HitSensor hitSensor))
        {
            isHitOnce = true;
            hitSensor.Hit(strBullet.damage, 0f, true);
        }
    }

    public void InitPrjc() { }
    public void setDamage(float _value)
    {
        // Sets the damage on the projectile data held by this component, which the next hit reads.
        strBullet.damage = _value;
    }
}
