/*
 * A pooled beam placed at strBullet.startPoint and turned by strBullet.rotation. Each frame it
 * raycasts from its position at the z angle with a distance argument of -7 against player, shield
 * and ground layers. It stretches the line renderer to the hit distance or to 7 and places a dot
 * object at the end. It damages a player or shield it touches no more often than every
 * strBullet.punchPower seconds. Its width shrinks to zero over strBullet.duration, after which it
 * is enqueued under strBullet.code and deactivated along with its dot.
 */
using UnityEngine;

public class ProjectileScriptDroneRust : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    public StrMobExtrnPrjc strBullet;
    [SerializeField] LineRenderer lineRenderer;
    [SerializeField] GameObject dotObjForTarget;
    float maxDuration;
    float curDuration;
    float curHitDelay;          // 히트 딜레이
    const float maxWirth = 0.07f;
    /// <summary>
    /// Built in Start, which runs before the first Update, so the first raycast already uses it.
    /// </summary>
    int layerCode;        // 플레이어, 실드, 지면의 layernumber 조정
    #endregion

    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    #endregion

    #region Method
    void OnEnable()
    {
        curDuration = 0;                    // 초기화 값 대입
        curHitDelay = 0;
        // Rotation and scale are applied before the spawn position; a zero scale in strBullet
        // becomes one.
        SettDefaultValue();                 // 생성 조건값 초기화
        maxDuration = strBullet.duration;   // 지속시간 초기 반영
        lineRenderer.startWidth = maxWirth; // 램더러 초기화
        // Index 1 is the line's far end; OnEnable pulls it back onto the origin until the first
        // Update.
        lineRenderer.SetPosition(1, Vector3.zero);  // 위치값 초기화
        transform.position = strBullet.startPoint;  // Spawn Pos
    }
    void Start()
    {
        layerCode = 1 << UnionFactorRead.getLayerNumberInforms.forPlayer | 1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer | 1 << UnionFactorRead.getLayerNumberInforms.forGround;
    }

    void Update()
    {
        curDuration += Time.deltaTime;
        curHitDelay += Time.deltaTime;
        // Reapplied every frame, so any other change to the transform's rotation is overwritten.
        transform.eulerAngles = strBullet.rotation;         // 회전값 대입
        
        // Unit vector at angle z from +x: z of 90 gives (0,1).
        Vector2 direction = new Vector2(Mathf.Cos(strBullet.rotation.z * Mathf.Deg2Rad), Mathf.Sin(strBullet.rotation.z * Mathf.Deg2Rad));
        RaycastHit2D hitter = Physics2D.Raycast(transform.position, direction, -1 * 7, layerCode);

        if(hitter.collider != null)     // 감지 갯수 0보다 클 경우
        {
            // The far end sits at the hit distance along -x in the renderer's point space.
            lineRenderer.SetPosition(1, Vector2.left * hitter.distance);
            if (dotObjForTarget.activeSelf == false)
                dotObjForTarget.SetActive(true);

            // The dot is full size on a hit and half size when nothing is hit.
            dotObjForTarget.transform.localScale = Vector3.one;
            dotObjForTarget.transform.position = hitter.point;

            // Hit Calc
            if((hitter.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer || hitter.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
                && (hitter.transform.gameObject.TryGetComponent(out HitSensor hitted)))
            {
                // punchPower acts as a cooldown in seconds. curHitDelay starts at 0, so the first
                // damage waits that long. With punchPower 0.5 over a two-second beam, there are at
                // most 4 hits.
                if (curHitDelay >= strBullet.punchPower)
                {
                    hitted.Hit(strBullet.damage, 0f, true);
                    curHitDelay = 0f;
                }
            }
        }
        else
        {
            lineRenderer.SetPosition(1, Vector2.left * 7);
            if (dotObjForTarget.activeSelf == false)
                dotObjForTarget.SetActive(true);

            dotObjForTarget.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            dotObjForTarget.transform.position = (Vector2)transform.position + direction * -1 * 7;
        }

        if (curDuration > maxDuration)
        {
            DisableEfc();
        }
        // Lerp clamps its third argument to 0..1, so smoothwirth reaches 1 at maxDuration and the
        // width shrinks from maxWirth to zero over the whole duration. With maxDuration 2 at 0.5
        // seconds, the value is 0.25 and the width is 0.0525.
        float smoothwirth = Mathf.Lerp(0, 1, curDuration / maxDuration);
        lineRenderer.startWidth = maxWirth * (1 - smoothwirth);
    }

    private void DisableEfc()
    {
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
        // The dot stays hidden while pooled; Update shows it again on the next use.
        dotObjForTarget.SetActive(false);
    }
    #region Iface
    void SettDefaultValue()
    {
        // A zero rotation leaves the current rotation here; Update sets strBullet.rotation every
        // frame anyway.
        if (strBullet.rotation != Vector3.zero)
        {
            transform.eulerAngles = strBullet.rotation;
        }
        if (strBullet.scale == Vector3.zero)
        {
            // Writes back into strBullet, so the default stays until inform is set again.
            strBullet.scale = Vector3.one;
        }
        transform.localScale = strBullet.scale;
    }

    public void InitPrjc()
    {

    }
    #endregion
    #endregion
}
