/*
 * Every duration seconds, launches three projectiles with codes 16100302, 16100303 and 16100304.
 * Each starts at its own random point on the top edge of this object's scaled box. Each gets the
 * given damage, a 10 second lifetime and a speed between 80 and 100 percent of speed.
 */
using UnityEngine;

/// <summary>
/// 날라 다니는 파편을 시간 마다 생성해주는 역할
/// </summary>
public class MobAreaRainningWreckage : MonoBehaviour
{
    public float damage;
    public float duration;
    public float speed;
    private Vector2 leftTopPoint;
    private Vector2 rightTopPoint;
    private float curTime;
    private void Start()
    {
        // The top corners come from lossyScale, so the area is one world unit per unit of scale.
        // At position (0,0) with scale (10,4), the edge runs from (-5,2) to (5,2).
        leftTopPoint = (Vector2)transform.position + new Vector2(-transform.lossyScale.x * 0.5f, transform.lossyScale.y * 0.5f);
        rightTopPoint = (Vector2)transform.position + new Vector2(transform.lossyScale.x * 0.5f, transform.lossyScale.y * 0.5f);
    }

    private void Update()
    {
        curTime += Time.deltaTime;
        if (curTime >= duration)
        {
            // Setting the timer back to zero instead of subtracting duration drops any time that
            // overshot it.
            curTime = 0f;
            StrMobExtrnPrjc in1 = new StrMobExtrnPrjc() {
                code = 16100302, startPoint = Vector2.Lerp(leftTopPoint, rightTopPoint, Random.Range(0, 1f)),
                damage = damage, duration = 10f, Speed = speed * Random.Range(0.8f,1f)
            };
            MonsterPrjctManager.ShotPrjc(in1.code, in1);

            in1 = new StrMobExtrnPrjc()
            {
                code = 16100303, startPoint = Vector2.Lerp(leftTopPoint, rightTopPoint, Random.Range(0, 1f)),
                damage = damage, duration = 10f, Speed = speed * Random.Range(0.8f, 1f)
            };
            MonsterPrjctManager.ShotPrjc(in1.code, in1);

            in1 = new StrMobExtrnPrjc()
            {
                code = 16100304, startPoint = Vector2.Lerp(leftTopPoint,rightTopPoint,Random.Range(0,1f)),
                damage = damage, duration = 10f, Speed = speed * Random.Range(0.8f, 1f)
            };
            MonsterPrjctManager.ShotPrjc(in1.code, in1);
        }
    }

}
