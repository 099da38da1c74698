/*
 * Moves a projectile at a fixed speed along a set direction and retires it on contact. Update
 * rewrites the velocity every frame. The trigger handler reports the end of the shot through
 * OverFunc before switching the object off.
 */
using UnityEngine;

public class BulletBoxHandlerDrone : MonoBehaviour
{
    [HideInInspector]
    public int arrayIndex;
    [HideInInspector]
    public float damage;
    [HideInInspector]
    public float curKnockBackPower;
    [HideInInspector]
    public Rigidbody2D bulletRigid;
    public UnionFactorRead.UnionDelegateVoid OverFunc;

    [HideInInspector] public Vector2 dirVector = new Vector2(0f, 0f);

    private void Update()
    {
        // Normalizing makes the speed 10 units per second whatever the length of dirVector. A zero
        // dirVector normalizes to zero and leaves the bullet standing still.
        bulletRigid.velocity = dirVector.normalized * 10;
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if (_col != null)
        {
            if (_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround || 
                _col.transform.gameObject.layer ==  UnionFactorRead.getLayerNumberInforms.flatform)
            {
                OverFunc();
                this.gameObject.SetActive(false);
            }

            HitSensor playerHitSnsr;
            if (_col.TryGetComponent(out playerHitSnsr))
            {
                if (playerHitSnsr.objectType == ObjectType.Player || playerHitSnsr.objectType == ObjectType.Shield)
                {
                    playerHitSnsr.Hit(damage, 0f, true);
                    playerHitSnsr.KnockBack(transform , curKnockBackPower);
                    OverFunc();
                    this.gameObject.SetActive(false);
                }
            }
        }
    }
}
