/*
 * Carries a thrown shield until it lands, then puts a ShieldBody in its place. SetHealth and
 * SetScale only store values for later. Each frame, Update casts a ray down from the bottom edge
 * and one right from the right edge. When it finds ground below and nothing to the right, it
 * fetches a "Shield" from the pool, passes on the stored values and calls returnObject.Return.
 */
using UnityEngine;

public class ShieldProjectile : MonoBehaviour
{
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float rayDistance;

    [SerializeField] private ReturnObject returnObject;

    private Rigidbody2D rigid2D;
    private CircleCollider2D col2D;

    private float shieldHealth;
    private float shieldRatio;
    private float shieldScale;

    private void Awake()
    {
        rigid2D = GetComponent<Rigidbody2D>();
        col2D = GetComponent<CircleCollider2D>();
    }

    private void Update()
    {
        if (Physics2D.Raycast(transform.position + new Vector3(0, -col2D.bounds.extents.y, 0), Vector2.down, rayDistance, layerMask))
        {
            // Something within rayDistance to the right holds off deployment, and the check
            // repeats the next frame.
            if (!Physics2D.Raycast(transform.position + new Vector3(col2D.bounds.extents.x, 0, 0), Vector2.right, rayDistance, layerMask))
            {
                ShieldBody shieldBody = ObjectPoolManager.Instance.GetObject("Shield", transform.position).GetComponent<ShieldBody>();
                shieldBody.SetHealth(shieldHealth, shieldRatio);
                shieldBody.SetScale(shieldScale);

                returnObject.Return();
            }
        }
    }

    public void SetHealth(float _health, float _shieldRate)
    {
        shieldHealth = _health;
        shieldRatio = _shieldRate;
    }

    public void SetScale(float _scale)
    {
        shieldScale = _scale;
    }

    public void AddForce(Vector3 _dirWithPower, ForceMode2D _forceMode)
    {
        rigid2D.AddForce(_dirWithPower, _forceMode);
    }
}
