/*
 * A pooled homing missile that starts at strBullet.startPoint and curves toward
 * strBullet.targetPoint. FixedUpdate eases a random offset angle of 30 to 140 degrees down to zero
 * over five seconds and passes it to Move. Move turns the target direction by that angle to a
 * randomly chosen side, blends it with the straight direction and sets the velocity. Steering
 * stops (lock-on) once the angle reaches zero or the missile is within about 0.32 units of the
 * target. Update casts two short lines at the nose and hands any hit to HitObject, and oncetry
 * keeps removal to once per activation.
 */
using System;
using UnityEngine;

public class MissileHandlerDrone : MonoBehaviour, IMobExternalPrjc
{
    #region Field
    StrMobExtrnPrjc strBullet;
    float Angle;
    [SerializeField] Rigidbody2D rigid;
    int randomFactor; // 0: AntiClockWise | 1: ClockWise
    int layerNumber;    // 탐지대상 layer
    Vector2 curdir;
    Vector2 vectorForTarget;
    /// <summary>
    /// Seconds since OnEnable; drives the angle easing in FixedUpdate.
    /// </summary>
    float curTimeForAngle;
    /// <summary>
    /// Once true, Move stops steering and only keeps speed along the current velocity.
    /// </summary>
    bool isLockOn;
    /// <summary>
    /// Set by BulletDisable so the effect and the pool enqueue happen at most once per activation;
    /// OnEnable clears it.
    /// </summary>
    bool oncetry;
    #endregion
    #region Property
    public StrMobExtrnPrjc inform { set => strBullet = value; }
    #endregion

    #region Cycle
    private void Awake()
    {
        layerNumber = 1 << UnionFactorRead.getLayerNumberInforms.forGround | 1 << UnionFactorRead.getLayerNumberInforms.forPlayer | 1 << UnionFactorRead.getLayerNumberInforms.shieldForPlayer;
    }
    private void OnEnable()
    {
        transform.position = strBullet.startPoint;                  // SetPos
        transform.eulerAngles = Vector3.zero;                       // 초기 방향값
        // Float Random.Range includes both ends, so the starting offset is anywhere in 30..140
        // degrees.
        Angle = UnityEngine.Random.Range(30f, 140f);                // 적용될 값
        curTimeForAngle = 0;                                        // 앵글변환에 들어가는 시간 초기화
        // Integer Random.Range excludes the max, so this is 0 or 1 with equal chance.
        randomFactor = UnityEngine.Random.Range(0, 2);              // 회전 방향값
        isLockOn = false;                                           // 타겟팅상태 초기화
        oncetry = false;                                            // 한번만 사용하도록 하는 변수
    } 

    void Update()
    {
        curTimeForAngle += Time.deltaTime;

        // 정면 다리 양옆을 검출하기 위한 벡터
        Vector2 vecLegForUtoD = transform.up * 0.15f;
        // (x,y) to (-y,x) turns the nose vector 90 degrees counterclockwise; the next line turns
        // it 90 degrees clockwise.
        Vector2 vecLegForRtoL = new Vector2(-vecLegForUtoD.y, vecLegForUtoD.x);
        Vector2 vecLegForLtoR = new Vector2(vecLegForUtoD.y, -vecLegForUtoD.x);

        // Each linecast runs from a point 0.0525 units (0.15 × 0.35) to one side of the centre to
        // the nose tip 0.15 ahead, so the two lines form a narrow V over the front.
        RaycastHit2D hittedFromDown = Physics2D.Linecast((Vector2)transform.position + vecLegForRtoL * 0.35f, (Vector2)transform.position + vecLegForUtoD, layerNumber);
        RaycastHit2D hitttedFromLeft = Physics2D.Linecast((Vector2)transform.position + vecLegForLtoR * 0.35f, (Vector2)transform.position + vecLegForUtoD, layerNumber);
        // Raycast로 감지된 instance의 layer 탐색 및 수행 동작
        HitObject(hittedFromDown);
        // If the first result already removed the missile, oncetry makes this second call do
        // nothing.
        HitObject(hitttedFromLeft);
    }

    void FixedUpdate()
    {
        // Lerp clamps t to 0..1. With Angle 90, curAngle is 45 after 2.5 seconds, and it is
        // exactly 0 from five seconds on, which triggers lock-on.
        float curAngle = Mathf.Lerp(Angle, 0, curTimeForAngle / 5);
        // targeting 지점에 도달했을 시 isLockOn true로 변환하는 조건
        if(curAngle == 0 )
            isLockOn = true;
        // Move Function
        Move(curAngle);
    }

    /// <summary>
    /// Scene-view aid: red is the nose probe; blue and green are the nose direction turned by the
    /// full starting Angle each way.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, transform.up * 0.15f);
        Gizmos.color = Color.blue;
        Vector2 curdirF = GetAntiClockWiseDirection(transform.up, Angle);
        Gizmos.DrawRay(transform.position, curdirF * 0.15f * 0.35f);
        Gizmos.color = Color.green;
        curdirF = GetClockWiseDirection(transform.up, Angle);
        Gizmos.DrawRay(transform.position, curdirF * 0.15f * 0.35f);
    }
    #endregion

    #region Method
    public void InitPrjc()
    {

    }

    /// <summary>
    /// Standard 2D rotation counterclockwise by _angle degrees: (x cos − y sin, x sin + y cos). At
    /// 90 degrees, (1,0) gives (0,1); a zero input stays zero after normalising.
    /// </summary>
    private static Vector2 GetAntiClockWiseDirection(Vector2 _standardVector, float _angle)
    {
        float cosValue = Mathf.Cos(Mathf.Deg2Rad * _angle);
        float sinValue = Mathf.Sin(Mathf.Deg2Rad * _angle);
        float newX = cosValue * _standardVector.x - sinValue * _standardVector.y;
        float newY = sinValue * _standardVector.x + cosValue * _standardVector.y;
        return new Vector2(newX, newY).normalized;
    }
    /// <summary>
    /// Same rotation with the sine terms flipped, turning clockwise: at 90 degrees, (1,0) gives
    /// (0,-1).
    /// </summary>
    private static Vector2 GetClockWiseDirection(Vector2 _standardVector, float _angle)
    {
        float cosValue = Mathf.Cos(Mathf.Deg2Rad * _angle);
        float sinValue = Mathf.Sin(Mathf.Deg2Rad * _angle);
        float newX = cosValue * _standardVector.x + sinValue * _standardVector.y;
        float newY = -sinValue * _standardVector.x + cosValue * _standardVector.y;
        return new Vector2(newX, newY).normalized;
    }
    /// <summary>
    /// 0 picks counterclockwise; any other value picks clockwise.
    /// </summary>
    private Vector2 GetStandardDirection(int _value, Vector2 _standardVector, float _angle)
    {
        if (_value == 0)
        {
            return GetAntiClockWiseDirection(_standardVector, _angle);
        }
        else
        {
            return GetClockWiseDirection(_standardVector, _angle);
        }
    }
    private void Move(float _curAngle)
    {
        // Degrees from +y to the velocity, negated when moving right, so the sprite's up axis
        // points along the motion. Velocity (1,0) gives -90. At zero velocity the angle is 0.
        float computedAngle = Vector2.Angle(Vector2.up, rigid.velocity) * -Mathf.Sign(rigid.velocity.x);

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, computedAngle);

        if (!isLockOn)      // Lock이 걸리지 않았을 때 
        {
            // Recomputed each step from the current position while steering.
            vectorForTarget = strBullet.targetPoint - (Vector2)transform.position;
            curdir = GetStandardDirection(randomFactor, vectorForTarget, _curAngle);

            // 0.1 is a squared distance, about 0.32 units.
            if (vectorForTarget.sqrMagnitude > 0.1f)
            {
                // Adding two unit vectors and normalising gives their bisector, so the heading is
                // half of curAngle off the target line. At curAngle 90, the velocity points 45
                // degrees off.
                rigid.velocity = (curdir + vectorForTarget.normalized).normalized * strBullet.Speed;
            }
            else
            {
                // Lock-on here keeps the last velocity, so the missile carries on past the target
                // in a straight line.
                isLockOn = true;
            }
        }
        else
        {
            // After lock-on only the speed is restored; the direction is no longer changed.
            rigid.velocity = rigid.velocity.normalized * strBullet.Speed;
        }
    }
    private void HitObject(RaycastHit2D _hitted)
    {
        // Hits are ignored once BulletDisable has run in this activation.
        if (_hitted.transform != null && !oncetry)
        {
            if(_hitted.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround)
            {
                BulletDisable();
                return;
            }
            if (_hitted.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.shieldForPlayer)
            {
                _hitted.transform.TryGetComponent(out HitSensor hitter);
                hitter.Hit(strBullet.damage, 0, true);
                BulletDisable();
                return;
            }
            if(_hitted.transform.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forPlayer)
            {
                _hitted.transform.TryGetComponent(out HitSensor hitter);
                hitter.Hit(strBullet.damage, 0, true);
                BulletDisable();
                return;
            }
        }
    }
    private void BulletDisable()
    {
        // Guards against a second call in the same frame, such as when both linecasts report hits.
        if (oncetry) 
        {
            return;
        }

        // Local Field
        StrMobExtrnEfc effect = new StrMobExtrnEfc
        {
            code = 1102101,
            duration = 0.4f,
            rotation = transform.eulerAngles,
            point = transform.position
        };
        // efc call
        MonsterEffectManager.RunExternalEfc(effect.code, effect);
        MonsterPrjctManager.dicAllExternalPrj[strBullet.code].Enqueue(gameObject);
        gameObject.SetActive(false);
        oncetry = true;
    }
    #endregion
}
