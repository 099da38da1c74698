/*
 * Pooled damage box that is placed and rotated from strBullet when enabled. It hits the first
 * Player HitSensor to enter during the first 30 % of strBullet.duration, applying strBullet.damage
 * and a knockback along dirForPunch with punchPower. After the full duration it returns itself to
 * the MonsterPrjctManager pool.
 */
using UnityEngine;

public class DamageBoxHandlerMagmaCinder : MonoBehaviour, IMobExternalPrjc
{
    #region 
    private StrMobExtrnPrjc strBullet;
    #endregion
    #region flag
    bool onceHit;
    #endregion
    float activeDelay;
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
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
    public void InitPrjc()
    {

    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;
        transform.eulerAngles = strBullet.rotation;
        onceHit = false;
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        // Hit window example: duration 2 accepts hits only in the first 0.6 s, though the box
        // stays active until 2 s.
        if (_col != null && onceHit == false &&
            activeDelay < strBullet.duration * 0.3f &&
            _col.TryGetComponent(out HitSensor hitSensor) == true)
        {
            if (hitSensor.objectType ==
                ObjectType.Player)
            {
                onceHit = true;
                hitSensor.Hit(strBullet.damage, 0f, true);
                hitSensor.KnockBack(strBullet.dirForPunch,
                    strBullet.punchPower);
            }
        }
    }
    void Update()
    {
        activeDelay += Time.deltaTime;

        if (activeDelay > strBullet.duration)
        {
            DeActiveDmgBox();
        }
    }
    private void DeActiveDmgBox()
    {
        activeDelay = 0f;

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        // Clears the settings and sets dirForPunch to up, so inform has to be assigned again
        // before the next enable places the box.
        strBullet = new StrMobExtrnPrjc();
        strBullet.dirForPunch = Vector2.up;
        gameObject.SetActive(false);
        transform.eulerAngles = Vector3.zero;
    }
}
