/*
 * Pooled detection box placed at strBullet.startPoint when enabled. It marks any MonsterController
 * entering its trigger with isPlayerInSight = true and deals no damage. After strBullet.duration
 * it returns itself to the MonsterPrjctManager pool.
 */
using UnityEngine;

public class DetectBoxHandlerDronePunch : MonoBehaviour, IMobExternalPrjc
{
    #region 
    private StrMobExtrnPrjc strBullet;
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
    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        // The flag is set on whatever MonsterController enters and is never cleared here.
        if (_col != null && _col.TryGetComponent(out MonsterController
            minion) == true)
        {
            minion.isPlayerInSight = true;
        }
    }
    void Update()
    {
        // activeDelay resets only in DeActiveDmgBox, so each activation gets the full duration.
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
        gameObject.SetActive(false);
    }
}
