/*
 * Physics projectile pushed every physics step along its own right axis with forcePower, and
 * turned to face its velocity while it moves under gravity. It is handed to
 * runFuncWhenObjectDisable when it touches an object with a HitSensor on one of the layers in
 * layers, or when it has lived lifeLimitTime seconds. It deals no damage itself, and both
 * delegates default to doing nothing, so the owner decides what disabling means.
 */
using UnityEngine;

public class ProjectileHandlerPot : MonoBehaviour , IdamageBox
{
    #region
    [HideInInspector]
    public float forcePower;
    [HideInInspector]
    public float impulsePower;
    [HideInInspector]
    public float lifeLimitTime;
    #endregion

    #region
    private Rigidbody2D bulletRigid;
    #endregion
    #region delegate
    public UnionFactorRead.UnionDelegateVoid<GameObject>
        runFuncWhenObjectDisable = (GameObject _object) => { return; };
    public UnionFactorRead.UnionDelegateVoid<GameObject>
        runFuncWhenObjectTimeOut = (GameObject _object) => { return; };
    #endregion
    #region
    public LayerMask layers;
    float curKnockBack;
    float curDamage;
    float curLifeTime;
    #endregion

    public float damage
    {
        get { return curDamage; }
        set { curDamage = value; }
    }
    public float knockBack
    {
        get { return curKnockBack; }
        set { curKnockBack = value; }
    }

    void Start()
    {
        bulletRigid = transform.GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        UpdatingRotation();
        UpdatingTimeForLife();
    }
    private void FixedUpdate()
    {
        bulletRigid.AddForce(transform.right * forcePower, 
            ForceMode2D.Force);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // True when the other object's layer bit is already inside the mask, because OR-ing it in
        // then leaves layers unchanged.
        if(((1 << other.gameObject.layer) | (int)layers) == (int)layers)
        {
            if(other.gameObject.TryGetComponent(out HitSensor hitSensor))
            {
                curLifeTime = 0f;
                runFuncWhenObjectDisable(gameObject);
            }
        }
    }

    private void UpdatingRotation()
    {
        // Skips near-still bodies (speed under about 0.32) and bodies without gravity, whose
        // facing stays as it was.
        if (bulletRigid.velocity.sqrMagnitude >= 0.1f &&
                bulletRigid.gravityScale != 0)
        {
            Vector2 vector2 = bulletRigid.velocity.normalized;
            // Atan2 gives radians; 57.29578 converts them to degrees for Quaternion.Euler.
            float atan2 = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f;

            transform.rotation =
                 Quaternion.Euler(0f, 0f, atan2);
        }
    }
    void UpdatingTimeForLife()
    {
        curLifeTime += Time.deltaTime;
        if (curLifeTime >= lifeLimitTime)
        {
            curLifeTime = 0f;
            // Stops the body before the handler runs.
            bulletRigid.velocity = Vector2.zero;
            runFuncWhenObjectDisable(gameObject);
        }
    }
}
