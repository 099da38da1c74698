/*
 * Pooled hook field whose circle collider shrinks from radius 8 to 0.1 over strBullet.duration.
 * Once the player enters it, every frame pushes the player toward the box plus an equal sideways
 * part, dragging them in along a slanted path until the box is deactivated.
 */
using UnityEngine;
public class HookBoxHandlerGiantRobot : MonoBehaviour, IMobExternalPrjc
{
    #region 
    private StrMobExtrnPrjc strBullet;
    private float curDuration;

    [SerializeField]
    private CircleCollider2D circleCollider;
    private HitSensor hitSensor;
    #endregion

    #region flag
    private bool hooking;
    #endregion
    private Vector2 temp;
    public StrMobExtrnPrjc inform
    {
        set { strBullet = value; }
    }
    public void InitPrjc()
    {

    }
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(_col != null)
        {
            if (_col.transform.gameObject == 
                UnionFactorRead.player)
            {
                // Once set, hooking stays on until the next enable, even if the player leaves the
                // shrinking circle.
                hooking = true;
            }
        }
    }
    private void Update()
    {
        if (curDuration > strBullet.duration)
        {
            DeActiveBox();
        }
        curDuration += Time.deltaTime;

        // The radius goes from 8 to 0.1 over the duration.
        float Range = Mathf.Lerp(8, 0.1f, curDuration / strBullet.duration);
        circleCollider.radius = Range;

        if(hooking == true)
        {
            // Points from the player toward the box.
            Vector2 toPlayerDir = transform.position - 
                UnionFactorRead.player.transform.position;

            // The perpendicular is chosen so that, for a purely horizontal offset, the sideways
            // part always points up. A box at (2,0) from the player gives (0,2) and a total of
            // (2,2); a box at (-2,0) gives (0,2) and a total of (-2,2).
            if(Mathf.Sign(toPlayerDir.x) == 1)
            {
                temp = new Vector2(-toPlayerDir.y, toPlayerDir.x);
            }
            else
            {
                temp = new Vector2(toPlayerDir.y, -toPlayerDir.x);
            }
            UnionFactorRead.player.transform
                        .GetComponent<HitSensor>().
                        KnockBack(
                        (toPlayerDir + temp).normalized, 
                        8f);
        }
    }
    private void OnEnable()
    {
        hooking = false;
        curDuration = 0f;
        transform.position = strBullet.startPoint;
    }
    private void DeActiveBox()
    {
        gameObject.SetActive(false);

        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
    }
}
