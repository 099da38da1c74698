/*
 * A pooled projectile that, each time it is enabled, moves to the start point held in the assigned
 * StrMobExtrnPrjc and gets a random sideways impulse. It returns itself to the pool when its
 * duration runs out or when its trigger touches ground, a Player HitSensor or a Shield HitSensor.
 * OnEnable reads strBullet, so inform has to be set before the object is activated.
 */
using UnityEngine;

public class BulletBoxHandlerNomalDust : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    StrMobExtrnPrjc strBullet;
    [SerializeField] Rigidbody2D rigid;
    
    float speedX;
    float curDuration;
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    #endregion

    #region Method
    public void InitPrjc()
    {

    }

    private void OnEnable()
    {
        // Float Random.Range includes both ends, so the sideways impulse is anywhere in -1.5..1.5
        // and each reuse drifts a different amount left or right.
        speedX = UnityEngine.Random.Range(-1.5f, 1.5f);
        // Velocity left over from the last use is cleared here, so the impulse starts from rest.
        rigid.velocity = Vector2.zero;
        rigid.AddForce(Vector2.right * speedX, ForceMode2D.Impulse);   // 타원운동 만들기
        // AddForce only changes velocity, so moving the transform after the impulse does not alter
        // the motion.
        transform.position = strBullet.startPoint;
        curDuration = 0;
    }

    private void Update()
    {
        curDuration += Time.deltaTime;
        // Elapsed seconds since OnEnable against strBullet.duration; a duration of zero or less
        // ends the bullet on its first frame.
        if (curDuration >= strBullet.duration)
        {
            DeactiveBullet();
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null)
        {
            // Ground contact does not return early, so the HitSensor checks below still run for
            // the same collider.
            if(_col.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                DeactiveBullet();
            }
            if(_col.TryGetComponent(out HitSensor hitter))
            {
                // Player and Shield hits both deal strBullet.damage; a HitSensor of any other type
                // is ignored.
                if(hitter.objectType == ObjectType.Player)
                {
                    hitter.Hit(strBullet.damage, 0, true);
                    DeactiveBullet();
                    return;
                }
                if(hitter.objectType == ObjectType.Shield)
                {
                    hitter.Hit(strBullet.damage, 0, true);
                    DeactiveBullet();
                }
            }
        }
    }
    private void DeactiveBullet()
    {
        StrMobExtrnEfc effect = new StrMobExtrnEfc
        {
            code = 1101201,
            duration = 0.5f,
            point = transform.position
        };
        // Effect Call
        MonsterEffectManager.RunExternalEfc(effect.code, effect);
        // Bullet Release
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        // While inactive the object gets no Update or trigger callbacks; reactivation by the pool
        // reruns OnEnable.
        gameObject.SetActive(false);
    }

    #endregion
}
