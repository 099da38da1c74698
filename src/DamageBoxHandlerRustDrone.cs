/*
 * Area damage that, every 0.2 s, hits the player through its HitSensor if the player's position is
 * closer to this object than half the width of the collider's world bounds.
 */
using UnityEngine;

public class DamageBoxHandlerRustDrone : MonoBehaviour, IdamageBox
{
    #region  property
    private float curDamage { get; set; }
    private float curKnockBack { get; set; }
    #endregion
    #region
    private float curDelayTime;
    private Collider2D circleCol;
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
    private void Awake()
    {
        circleCol = GetComponent<Collider2D>();
    }
    void Update()
    {
        curDelayTime += Time.deltaTime;

        if (curDelayTime < 0.2f)
        {
            return;
        }
        if((Vector2.Distance(UnionFactorRead.player.transform.position,
            transform.position)) < circleCol.bounds.extents.x)
        {
            UnionFactorRead.player.GetComponent<HitSensor>()
                .Hit(curDamage,0f,true);
        }
        // The timer restarts after every check whether or not the player was hit, so damage lands
        // at most once per 0.2 s.
        curDelayTime = 0;
    }
}
