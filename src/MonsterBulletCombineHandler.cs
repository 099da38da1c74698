/*
 * Drives one pooled monster projectile from launch to release, with the hit test chosen by the
 * inspector mode. LaunchBullet places the projectile and then does one of three things: HeatScan
 * casts an instant ray, Explosion releases it at once, and the other modes give the Rigidbody2D an
 * impulse. Each physics step then runs the swept linecast picked in Awake for SingleRay and
 * MultipleRay, while Trigger and Collision rely on Unity's contact callbacks. Every hit path
 * shares targets and hitCount, scales damage by distance from the launch point, and spawns pooled
 * effects. Range, lifetime, a wall or the hit cap all end in DisableBullet, which resets the
 * counters and calls runFuncWhenObjectDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonsterBulletCombineHandler : MonoBehaviour, IdamageBox
{
    /// <summary>
    /// Reads and writes go straight through to the damage stored in bullet, so setting it changes
    /// the base that GetBulletDamage uses for every later hit.
    /// </summary>
    public float damage
    {
        get => bullet.damage;
        set => bullet.damage = value;
    }
    /// <summary>
    /// Backed by curKnockBack alone, which is separate from the bullet's data.
    /// </summary>
    public float knockBack
    {
        get => curKnockBack;
        set => curKnockBack = value;
    }
    private float curKnockBack;

    #region Instance
    [Header("Bullet Information")]
    public MobBulletInformation bullet;

    /// <summary>
    /// Read once in Awake to choose the per-step detection, and read again in LaunchBullet and in
    /// both contact callbacks.
    /// </summary>
    [Header("Layer Setting")]
    [SerializeField] private MobBulletMode bulletMode; //HeatScan을 체크할 경우, 이펙트 잔상에 필요한 Line Renderer컴포넌트가 필요하다
    /// <summary>
    /// Only layers in this mask count for the linecasts, the raycast and the contact callbacks' (1
    /// &lt;&lt; layer) &amp; layerMask test. For the ray modes to see walls, the ground layer must
    /// be in this mask.
    /// </summary>
    [SerializeField] private LayerMask layerMask;

    [Header("HeatScan")]
    [SerializeField] private LineRenderer[] line; //HeatScan용 LineRenderer

    [Header("Components")]
    [SerializeField] private Rigidbody2D rig;
    [SerializeField] private Collider2D col2D;
    #endregion

    #region Events
    /// <summary>
    /// 탄환이 비 활성화되기 (초기화) 되기 전에 실행할 함수
    /// </summary>
    /// <typeparam name="GameObject">탄환 자기자신</typeparam>
    public UnionFactorRead.UnionDelegateVoid<GameObject> runFuncWhenObjectDisable = (_object) => { };
    public UnionFactorRead.UnionDelegateVoid<GameObject> runFuncWhenObjectTimeOut = (_object) => { };
    #endregion

    #region Private Variable
    /// <summary>
    /// Holds the hitObject of each HitSensor struck since the last LaunchBullet. An object reached
    /// through several sensors or over several steps is damaged once per launch. The capacity of 5
    /// is only a starting size.
    /// </summary>
    private List<GameObject> targets; //탄성마다 또는 Ray탐지를 통해 충돌한 적들을 담아둘 리스트

    /// <summary>
    /// Shared by SingleDetection, the centre ray of MultipleDetection and HeatScanDetection. With a
    /// length of 5, each NonAlloc cast reports at most five hits.
    /// </summary>
    private RaycastHit2D[] rayHit2DCenter; //중심 Ray의 Hit정보를 담을 배열
    private RaycastHit2D[] rayHit2DLeft; //다중 Ray중, 좌측 Ray의 Hit 정보를 담을 배열
    private RaycastHit2D[] rayHit2DRight; //다중 Ray중, 우측 Ray의 Hit 정보를 담을 배열

    /// <summary>
    /// Null for every mode except SingleRay and MultipleRay, so FixedUpdate's null-conditional call
    /// does nothing for the others.
    /// </summary>
    private Action bulletModeAction; //Awake시 등록한 Detection을 실행할 Action
    /// <summary>
    /// Launch point, used as the origin for range checks, damage falloff and the HeatScan line.
    /// </summary>
    private Vector3 enablePosition; //탄환이 활성화된 위치
    /// <summary>
    /// Counts up in LimitTime and returns to zero only in DisableBullet.
    /// </summary>
    private float limitTimer; //제한시간 타이머
    /// <summary>
    /// Shared by every hit path and compared with bullet.limitHitCount. It is reset only in
    /// DisableBullet, not in LaunchBullet.
    /// </summary>
    private int hitCount; //탄환이 타격에 성공한 횟수
    #endregion

    enum MobBulletMode
    {
        SingleRay,
        MultipleRay,
        HeatScan,
        Explosion,
        Trigger,
        Collision
    }

    #region Unity Callback
    private void Awake()
    {
        // The buffers are allocated once per component, so the per-step casts reuse them without
        // new allocations.
        targets = new List<GameObject>(5);
        rayHit2DCenter = new RaycastHit2D[5];
        rayHit2DLeft = new RaycastHit2D[5];
        rayHit2DRight = new RaycastHit2D[5];

        switch (bulletMode)
        {
            case MobBulletMode.SingleRay:
                bulletModeAction = SingleDetection;
                break;
            case MobBulletMode.MultipleRay:
                bulletModeAction = MultipleDetection;
                break;
            default:
                bulletModeAction = null;
                break;
        }
    }

    private void OnDestroy()
    {
        bulletModeAction = null;
    }

    /// <summary>
    /// Runs once per rendered frame, so the range and time limits are tested at frame rate rather
    /// than at the physics step.
    /// </summary>
    private void Update()
    {
        VelocityRotation();
        LimitDistance();
        LimitTime();
    }

    private void FixedUpdate()
    {
        // Swept detection runs before this step's force is added, so it uses the velocity left by
        // the previous step.
        bulletModeAction?.Invoke();

        // A forcePower within 0.01 of zero skips the steady push. A negative value pushes against
        // transform.right.
        if (rig != null && Mathf.Abs(bullet.forcePower) > 0.01f)
            rig.AddForce(transform.right * bullet.forcePower);

    }
    #endregion

    #region Initialize
    /// <summary>
    /// 탄환 발사
    /// </summary>
    /// <param name="_position">활성화 위치</param>
    /// <param name="_rotation">탄환의 회전값 정보</param>
    public void LaunchBullet(Vector3 _position, Vector3 _rotation)
    {
        // Position, rotation and enablePosition must be set before the cast or impulse below,
        // because HeatScanDetection draws from enablePosition and both paths read transform.right.
        transform.position = _position;
        transform.eulerAngles = _rotation;
        enablePosition = _position;
        // Clearing here lets the pooled bullet hit the same enemies again on a new shot.
        targets.Clear();

        // HeatScan resolves every hit here at once, and Explosion releases without any hit test.
        // The remaining modes get one impulse here plus any steady force from FixedUpdate.
        if (bulletMode == MobBulletMode.HeatScan)
            HeatScanDetection();

        else if (bulletMode == MobBulletMode.Explosion)
            DisableBullet();

        else if (rig != null)
            rig.AddForce(transform.right * bullet.impulsePower, ForceMode2D.Impulse);
    }
    #endregion

    #region Detection
    /// <summary>
    /// Used only in Collision mode. Each contact either ends the bullet on ground or deals one hit
    /// to a new HitSensor target.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (bulletMode == MobBulletMode.Collision)
        {
            // With isWallThrough set, a ground contact skips this branch and is tested as a
            // possible target like any other layer.
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") &&
                bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                    _object.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
            }

            else if (((1 << other.gameObject.layer) & layerMask) != 0 &&
                other.gameObject.TryGetComponent<HitSensor>(out var hit) &&
                hitCount < bullet.limitHitCount)
            {
                // Checked after the sensor lookup, so a second sensor on an already struck object
                // is ignored without being counted.
                if (targets.Contains(hit.hitObject))
                    return;

                targets.Add(hit.hitObject);
                // Damage falloff here uses the other object's position, not the contact point.
                hit.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                // The hit that reaches the cap stops the bullet and shows the wall effect. Earlier
                // hits leave it flying and show the through effect.
                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                }

                else
                {
                    // The through effect is jittered by up to 0.1 horizontally and 0.12 vertically
                    // around the bullet.
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + UnityEngine.Random.Range(-0.1f, 0.1f), transform.position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
        }
    }

    /// <summary>
    /// Trigger-mode counterpart of OnCollisionEnter2D. Here the ground layer comes from
    /// UnionFactorRead rather than the layer name, and velocity is not touched before release.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (bulletMode == MobBulletMode.Trigger)
        {
            if (other.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround &&
                bullet.isWallThrough == false)
            {
                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                    _object.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
            }

            else if (((1 << other.gameObject.layer) & layerMask) != 0 &&
                other.gameObject.TryGetComponent<HitSensor>(out var hit) &&
                hitCount < bullet.limitHitCount)
            {
                if (targets.Contains(hit.hitObject))
                    return;

                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                if (hitCount >= bullet.limitHitCount)
                {
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                }

                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + UnityEngine.Random.Range(-0.1f, 0.1f), transform.position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
        }
    }

    /// <summary>
    /// FixedUpadate 마다 현 프레임에서 다음 프레임의 위치까지 Ray를 발생시켜 탐지
    /// </summary>
    private void SingleDetection()
    {
        // The segment runs from the collider centre to where that centre would be one physics step
        // later at the current velocity, so a fast bullet cannot pass a thin target between steps.
        // For example, velocity (20,0) with a 0.02 s step casts 0.4 units ahead.
        Vector3 direction = rig.velocity;
        Vector3 nextPosition = col2D.bounds.center + (direction * Time.fixedDeltaTime);

        // This local count shadows the field, so inside the loop the field is reached as
        // this.hitCount.
        int hitCount = Physics2D.LinecastNonAlloc(col2D.bounds.center, nextPosition, rayHit2DCenter, layerMask);
        if (hitCount <= 0) return;

        for (int i = 0; i < hitCount; i++)
        {
            // A ground hit ends the scan: the bullet is snapped to the hit point, stopped and
            // released, and later hits in this cast are ignored.
            if (i < rayHit2DCenter.Length &&
                rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") &&
                bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    _object.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
                return;
            }

            else if (i < hitCount &&
                rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hit) &&
                this.hitCount < bullet.limitHitCount &&
                !targets.Contains(hit.hitObject))
            {
                // Each new target takes one hit. A target already in targets is skipped, and the
                // next hit in the cast is tried.
                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                this.hitCount++;

                // Reaching the cap releases the bullet at once, so targets further along the same
                // segment are not hit.
                if (this.hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    return;
                }

                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
        }
    }

    /// <summary>
    /// FixedUpadate 마다 현 프레임에서 다음 프레임의 위치까지 3개의 Ray를 발생시켜 탐지
    /// </summary>
    private void MultipleDetection()
    {
        Vector3 direction = rig.velocity;
        Vector3 nextPosition = col2D.bounds.center + (direction * Time.fixedDeltaTime);

        int hitCountCenter = Physics2D.LinecastNonAlloc(col2D.bounds.center, nextPosition, rayHit2DCenter, layerMask);
        // The side rays are offset by the collider's vertical half-extent along transform.up to
        // cover the bullet's width. Left is on the +up side and Right on the -up side.
        int hitCountLeft = Physics2D.LinecastNonAlloc(col2D.bounds.center + (transform.up * col2D.bounds.extents.y), nextPosition + (transform.up * col2D.bounds.extents.y), rayHit2DLeft, layerMask);
        int hitCountRight = Physics2D.LinecastNonAlloc(col2D.bounds.center - (transform.up * col2D.bounds.extents.y), nextPosition - (transform.up * col2D.bounds.extents.y), rayHit2DRight, layerMask);


        if (hitCountCenter <= 0 && hitCountLeft <= 0 && hitCountRight <= 0) return;
        // The loop runs to the largest of the three counts, and each ray checks against its own
        // count. For example, counts of 2, 0 and 3 give three passes, and the third pass tests
        // only the right ray.
        int hitCount = hitCountCenter > hitCountLeft ? hitCountCenter : hitCountLeft;
        hitCount = hitCount > hitCountRight ? hitCount : hitCountRight;

        for (int i = 0; i < hitCount; i++)
        {
            #region Ray Center
            // Only the centre ray can stop the bullet on ground. The side rays never stop it and
            // only strike objects that have a HitSensor.
            if (i < hitCountCenter &&
                rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") &&
                bullet.isWallThrough == false)
            {
                rig.velocity = Vector2.zero;
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    _object.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
                return;
            }

            else if (i < hitCountCenter &&
                     rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hit) &&
                     this.hitCount < bullet.limitHitCount &&
                     !targets.Contains(hit.hitObject))
            {
                // An enemy already hit is passed over; the left and right checks still run for this index.

                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                this.hitCount++;

                if (this.hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    return;
                }

                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
            #endregion

            #region Left Ray Center
            // Within one index the centre, left and right hits are handled in that order. The
            // targets list keeps an object touched by two rays from being hit twice.
            if (i < hitCountLeft &&
                rayHit2DLeft[i].collider.gameObject.TryGetComponent<HitSensor>(out var hit1) &&
                this.hitCount < bullet.limitHitCount &&
                !targets.Contains(hit1.hitObject))
            {

                targets.Add(hit1.hitObject);
                hit1.Hit(GetBulletDamage(rayHit2DLeft[i].point), bullet.penetratingPower);
                hit1.KnockBack(transform.right, bullet.knockBackPower);
                this.hitCount++;

                if (this.hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DLeft[i].point);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    return;
                }

                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DLeft[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
            #endregion

            #region Right Ray Center
            if (i < hitCountRight &&
                rayHit2DRight[i].collider.gameObject.TryGetComponent<HitSensor>(out var hit2) &&
                this.hitCount < bullet.limitHitCount &&
                !targets.Contains(hit2.hitObject))
            {
                targets.Add(hit2.hitObject);
                hit2.Hit(GetBulletDamage(rayHit2DRight[i].point), bullet.penetratingPower);
                hit2.KnockBack(transform.right, bullet.knockBackPower);
                this.hitCount++;

                if (this.hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    transform.position = rayHit2DRight[i].point;

                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DRight[i].point);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    return;
                }

                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DRight[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 즉시 Ray를 발사하여 탐지 (연산 방식)
    /// </summary>
    private void HeatScanDetection()
    {
        // A single raycast from the bullet's position along transform.right, up to bulletRange,
        // resolves the whole shot at launch.
        int hitCount = Physics2D.RaycastNonAlloc(transform.position, transform.right, rayHit2DCenter, bullet.bulletRange, layerMask);

        // With no hit, the beam is drawn to full range and an end effect is spawned, but only when
        // hitEffectPoolingKey is set; otherwise the bullet is released at once. In the first case
        // the bullet is not released here.
        if (hitCount <= 0)
        {
            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
            {
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);

                if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + (transform.right * bullet.bulletRange));
            }
            else DisableBullet();

            return;
        }

        for (int i = 0; i < hitCount; i++)
        {
            // Ground ends the beam at the hit point. As in the other ending branches, the line and
            // effect appear only when a wall effect key is set; without one, the bullet is
            // released instead.
            if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") &&
                bullet.isWallThrough == false)
            {
                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    HeatScanAnim(enablePosition, rayHit2DCenter[i].point);
                    var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    _object.transform.localEulerAngles = transform.localEulerAngles;
                }

                else DisableBullet();
                return;
            }

            else if (rayHit2DCenter[i].collider.gameObject.TryGetComponent<HitSensor>(out var hit) &&
                     this.hitCount < bullet.limitHitCount &&
                     !targets.Contains(hit.hitObject))
            {
                // Enemies before any ground along the ray each take one hit, up to limitHitCount.
                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                this.hitCount++;

                if (this.hitCount >= bullet.limitHitCount)
                {
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        HeatScanAnim(enablePosition, rayHit2DCenter[i].point);
                        var _object = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        _object.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    else DisableBullet();
                    return;
                }

                else
                {
                    // Unlike the moving modes, the through effect here sits exactly at the hit
                    // point with no jitter.
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                        SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point);
                }
            }
        }

        // Reached only when the loop ended without a wall or the cap, so the beam passes every
        // target and is drawn to full range.
        if (this.hitCount < bullet.limitHitCount)
        {
            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
            {
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + (transform.right * bullet.bulletRange));
            }
            else DisableBullet();
        }
    }

    /// <summary>
    /// HeatScan 모드일 경우에만 사용되는 Line Renderer 이펙트
    /// </summary>
    /// <param name="startPoint">에너지 출력 시작 위치</param>
    /// <param name="endPoint">에너지 출력 종료 위치</param>
    private void HeatScanAnim(Vector3 startPoint, Vector3 endPoint)
    {
        // With fewer than two renderers nothing is drawn. Both renderers receive the same start
        // and end points.
        if (line.Length >= 2)
        {
            line[0].SetPosition(0, startPoint);
            line[0].SetPosition(1, endPoint);

            line[1].SetPosition(0, startPoint);
            line[1].SetPosition(1, endPoint);
        }
    }

    #endregion

    #region Miscellaneous

    /// <summary>
    /// 진행방향에 따른 탄환 이미지 변경
    /// </summary>
    private void VelocityRotation()
    {
        // Only bodies under gravity are turned to face their velocity; others keep their launch
        // rotation.
        if (rig != null && rig.gravityScale != 0)
        {
            // A squared speed below 0.1 (a speed of about 0.32) is skipped, which keeps the last
            // angle as the body nearly stops instead of normalizing a near-zero vector.
            if (rig.velocity.sqrMagnitude >= 0.1f)
            {
                Vector2 dir = rig.velocity.normalized;
                // For example, velocity (3,3) gives Atan2(1,1), which is 45 degrees about z.
                float _angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, _angle);
            }
        }
    }

    /// <summary>
    /// 탄환의 제한 사거리 타이머
    /// </summary>
    private void LimitDistance()
    {
        // The range is truncated to an int, so a bulletRange below 1 (0.8 becomes 0) turns this
        // check off. HeatScan bullets are never stopped here.
        if (rig != null && (int)bullet.bulletRange > 0 &&
            bulletMode != MobBulletMode.HeatScan &&
            Vector3.Distance(transform.position, enablePosition) >= bullet.bulletRange)
        {
            rig.velocity = Vector2.zero;

            Vector3 defaultPosition = Vector3.zero;

            // A gravityScale strictly between -1 and 1 truncates to 0, and such a body is snapped
            // to the exact range point along its facing. For example, launched at (0,0) facing
            // right with range 10, it ends at (10,0) even if it overshot. A body under gravity
            // stays where it is.
            if ((int)rig.gravityScale == 0)
            {
                defaultPosition = enablePosition + (transform.right * bullet.bulletRange);
            }
            else
            {
                defaultPosition = transform.position;
            }

            transform.position = defaultPosition;
            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, defaultPosition);

            DisableBullet();
        }
    }

    /// <summary>
    /// 탄환의 제한 시간 타이머
    /// </summary>
    private void LimitTime()
    {
        // A bulletTime under 0.001 means there is no time limit.
        if (bullet.bulletTime < 0.001f) return;

        limitTimer += Time.deltaTime;

        // For example, a bulletTime of 2 releases the bullet on the first frame where the summed
        // deltaTime reaches 2 seconds.
        if (limitTimer >= bullet.bulletTime)
        {
            if (rig != null)
                rig.velocity = Vector2.zero;

            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, transform.position);
            DisableBullet();
        }
    }

    /// <summary>
    /// 탄환 설정 방식에 따른 데미지를 계산하여 반환한다
    /// </summary>
    /// <param name="position">충돌한 위치</param>
    /// <returns>계산된 데미지</returns>
    private float GetBulletDamage(Vector3 position)
    {
        // Falloff is measured in a straight line from the launch point, not along the path
        // travelled.
        float distance = Vector3.Distance(position, enablePosition);
        // startPoint and endPoint are fractions of bulletRange. For example, damage 100, range 10,
        // startPoint 0.2, endPoint 0.6 and reductionRate 0.5 give a falloff from 2 to 6 units at
        // 12.5 per unit: 100 below 2, 75 at 4, and 50 from 6 on.
        float startPoint = bullet.bulletRange * bullet.startPoint;
        float endPoint = bullet.bulletRange * bullet.endPoint;

        // Divides by zero when endPoint equals startPoint or the range is 0, so the floor past
        // endPoint is taken from the rate alone.
        float reductionRange = ((bullet.damage * bullet.reductionRate) / (bullet.bulletRange * (bullet.endPoint - bullet.startPoint)));

        // Between the two points, damage drops linearly and meets the floor of damage × (1 −
        // reductionRate) exactly at endPoint.
        if (distance >= startPoint && distance < endPoint)
        {
            return bullet.damage - (reductionRange * (distance - startPoint));
        }

        else if (distance >= endPoint)
        {
            return bullet.damage - (bullet.damage * bullet.reductionRate);
        }

        else return bullet.damage;
    }

    /// <summary>
    /// 탄환 비활성화
    /// </summary>
    private void DisableBullet()
    {
        // Counters are reset here rather than at launch, so they carry per shot across pooled
        // reuse. The object is not deactivated here; that is left to the subscriber.
        limitTimer = 0f;
        hitCount = 0;

        runFuncWhenObjectDisable.Invoke(gameObject);
    }
    #endregion
}
