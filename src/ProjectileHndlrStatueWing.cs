/*
 * A pooled projectile that starts at the point given through inform, aims roughly at the player
 * and flies at a fixed 27 units per second. Each frame it linecasts from its position to
 * objEndPoint against the ground, player and shield layers. Ground ends it, while a player or
 * shield hit deals damage first. BulletDisable plays an impact effect, returns the object to the
 * pool queue for its code and deactivates it.
 */
using UnityEngine;

public class ProjectileHndlrStatueWing : MonoBehaviour, IMobExternalPrjc
{
    StrMobExtrnPrjc strBullet;
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
    

    [SerializeField] GameObject objEndPoint;
    Rigidbody2D rigid;
    private Vector2 getVecFromTarget => transform.position - UnionFactorRead.player.transform.position;
    Vector2 dir;
    Vector2 startPoint;
    public UnionFactorRead.UnionDelegateVoid<GameObject> funcDisableBullet;
    private const float allowLength = 13;
    private int layerNumber;
    private void Awake()
    {
        layerNumber = 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.forPlayer 
            | 1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer;
        rigid = gameObject.GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        // Reads strBullet, so inform must be set before the object is enabled.
        transform.position = strBullet.startPoint;

        startPoint = transform.position;
        Vector2 vecControl = getVecFromTarget;
        // The offset points from the player to the projectile, and each axis gets up to 0.3 of
        // jitter before renormalising. For example, (0,1) plus (0.3,-0.3) gives (0.3,0.7), a tilt
        // of about 23 degrees.
        vecControl = vecControl.normalized + new Vector2(Random.Range(-0.3f,0.3f), Random.Range(-0.3f, 0.3f));
        Vector2 directVector = vecControl.normalized;
        // Vector2.Angle is unsigned, so the sign of x picks the side of the rotation. dir is then
        // negated so the projectile flies toward the player.
        float wingAngle = Vector2.Angle(directVector, Vector2.down) * Mathf.Sign(directVector.x);
        transform.rotation = Quaternion.Euler(0, 0, wingAngle);
        dir = -directVector;
    }

    void Update()
    {
        float difXP = Mathf.Pow(transform.position.x - startPoint.x,2);
        float difXY = Mathf.Pow(transform.position.y - startPoint.y, 2);
        RaycastHit2D hitBullet = Physics2D.Linecast(transform.position, objEndPoint.transform.position, layerNumber);
        // Compares squared distances, so no square root is needed. From a start of (0,0) at
        // (10,9), 100+81=181 exceeds 169, so the projectile is retired.
        if (difXP + difXY > allowLength * allowLength)
        {
            BulletDisable();
        }
        else if (hitBullet.transform && hitBullet.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
        {
            BulletDisable();
        }
        else if (hitBullet.transform && hitBullet.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
        {
            hitBullet.transform.TryGetComponent(out HitSensor tbHitSensor);
            tbHitSensor.Hit(strBullet.damage, 0f, true);
            BulletDisable();
        }
        else if (hitBullet.transform && hitBullet.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
        {
            hitBullet.transform.TryGetComponent(out HitSensor tbHitSensor);
            tbHitSensor.Hit(strBullet.damage, 0f, true);
            BulletDisable();
        }
    }

    private void FixedUpdate()
    {
        rigid.velocity = dir * 27f;
    }

    public void InitPrjc()
    {

    }

    void BulletDisable()
    {
        StrMobExtrnEfc tbEffect = new StrMobExtrnEfc() { code = 1109001, duration = 1f, 
            rotation = transform.eulerAngles, point = objEndPoint.transform.position };
        MonsterEffectManager.RunExternalEfc(tbEffect.code, tbEffect);
        // The object is queued before it is deactivated, so the pool for this code can hand it out
        // again.
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
    }
}
