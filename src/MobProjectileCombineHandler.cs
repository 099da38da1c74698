/*
 * Runs one pooled enemy projectile from launch until it is handed back through a disable callback.
 * LaunchBullet places the projectile, records its start point and clears the per-shot target list.
 * Depending on the mode, it then fires an instant ray scan, disables at once, or applies an
 * impulse. While the projectile flies, FixedUpdate runs the linecast check chosen in Awake and
 * keeps pushing with a constant force. Update turns it toward its velocity and ends the flight on
 * range or time, and the trigger and collision callbacks handle the two contact modes. Hits go
 * through HitSensor with damage scaled by distance from the launch point, and wall hits, the hit
 * limit, range and time end through DisableBullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IdamageBox through the damage and knockBack properties below; the damage property
/// reads and writes bullet.damage.
/// </summary>
public class MobProjectileCombineHandler : MonoBehaviour, IdamageBox
{
    // 目标物件
    private List<GameObject> targets;
    // 归零时间
    private float limitTimer;

    // 计算取得的RaycastHit2D数组
    RaycastHit2D[] rayHit2DCenter;
    /// <summary>
    /// Filled by the linecast offset along +transform.up in MultipleDetection.
    /// </summary>
    RaycastHit2D[] rayHit2DLeft;
    /// <summary>
    /// Filled by the linecast offset along -transform.up in MultipleDetection.
    /// </summary>
    RaycastHit2D[] rayHit2DRight;

    // 弹丸模式
    private enum MobBulletMode
    {
        /// <summary>
        /// Checked each physics step by SingleDetection, through the delegate set in Awake.
        /// </summary>
        SingleRay,
        /// <summary>
        /// Checked each physics step by MultipleDetection, which casts three parallel lines.
        /// </summary>
        MultipleRay,
        /// <summary>
        /// Resolved entirely inside LaunchBullet by one raycast; LimitDistance skips this mode.
        /// </summary>
        HeatScan,
        /// <summary>
        /// LaunchBullet disables the projectile immediately, and this class deals no damage for it.
        /// </summary>
        Explosion,
        /// <summary>
        /// Handled only in OnTriggerEnter2D.
        /// </summary>
        Trigger,
        /// <summary>
        /// Handled only in OnCollisionEnter2D.
        /// </summary>
        Collision,
    }

    /// <summary>
    /// Writes go straight into bullet.damage, which GetBulletDamage uses as the base damage for
    /// every later hit.
    /// </summary>
    public float damage { get { return bullet.damage; } set { bullet.damage = value; } }

    private float curKnockBack;
    public float knockBack { get { return curKnockBack; } set { curKnockBack = value; } }

    [Header("Bullet Information")]
    public MobBulletInformation bullet;

    [Header("Layer Setting")]
    [SerializeField] MobBulletMode bulletMode;

    /// <summary>
    /// Filters every linecast and raycast, and is also tested bit by bit against the other object's
    /// layer in the contact callbacks.
    /// </summary>
    [SerializeField] LayerMask layerMask;

    /// <summary>
    /// HeatScanAnim draws only when this array holds at least two renderers.
    /// </summary>
    [Header("HeatScan")]
    [SerializeField] LineRenderer[] line;

    [Header("Components")]
    [SerializeField] Rigidbody2D rig;

    [SerializeField] Collider2D col2D;

    /// <summary>
    /// Chosen once in Awake from bulletMode, so changing bulletMode afterwards does not change
    /// which ray check FixedUpdate runs; null for modes without a per-step check.
    /// </summary>
    private System.Action bulletModeAction;
    /// <summary>
    /// Launch point, used as the origin for the range limit, for the damage falloff distance and
    /// for the start of the heat-scan line.
    /// </summary>
    private Vector3 enablePosition;
    /// <summary>
    /// Unique targets damaged in the current flight, compared with bullet.limitHitCount; only
    /// DisableBullet resets it.
    /// </summary>
    private int hitCount;

    private void Awake()
    {
        // The buffers below hold five entries, so each NonAlloc cast reports at most five
        // colliders and any further ones in that step are ignored.
        targets = new List<GameObject>(5);
        rayHit2DCenter = new RaycastHit2D[5];
        rayHit2DLeft = new RaycastHit2D[5];
        rayHit2DRight = new RaycastHit2D[5];

        // Only the two ray modes get a per-step check; heat scan, explosion, trigger and collision
        // are driven from LaunchBullet or the physics callbacks.
        switch (bulletMode)
        {
            case MobBulletMode.SingleRay:
                bulletModeAction = SingleDetection;
                break;
            case MobBulletMode.MultipleRay:
                bulletModeAction = MultipleDetection;
                break;
            default :
                bulletModeAction = null;
                break;
        }
        

    }

    private void OnDestroy()
    {
        // Drops the method reference so the delegate no longer points at this destroyed instance.
        bulletModeAction = null;
    }

    private void Update()
    {
        // Rotation runs first, so the range and time checks act on the orientation set in this
        // frame.
        VelocityRotation();
        LimitDistance();
        LimitTime();
    }

    private void FixedUpdate()
    {
        // The ray check runs before this step's force is added, so it sweeps along the velocity
        // left by the previous step.
        bulletModeAction?.Invoke();
        // 給予持續力
        if (rig != null && Mathf.Abs(bullet.forcePower) > 0.01f)
        {
            // Applied every physics step in the default force mode, so the projectile keeps
            // accelerating for as long as it flies.
            rig.AddForce(transform.right * bullet.forcePower);
        }
    }

    // 射出
    public void LaunchBullet(Vector3 _position, Vector3 _rotation)
    {
        transform.position = _position;
        transform.eulerAngles = _rotation;

        // Must be set before HeatScanDetection runs, because that method draws its line and
        // measures damage from this point.
        enablePosition = _position;
        
        // Clears the previous shot's targets, so a reused projectile can hit the same object
        // again; hitCount is not reset here but in DisableBullet.
        targets.Clear();

        if (bulletMode == MobBulletMode.HeatScan)
        {
            // The whole scan, including damage, happens in this call; no per-step check follows
            // for this mode.
            HeatScanDetection();
        }
        else if(bulletMode == MobBulletMode.Explosion)
        {
            // Ends the shot at once through the disable callback, with no damage dealt by this
            // class.
            DisableBullet();
        }
        else
        {
            // #脈衝力
            if (rig != null)
            {
                // One impulse sets the initial speed; FixedUpdate's continuous force is added on
                // top of it.
                rig.AddForce(transform.right * bullet.impulsePower, ForceMode2D.Impulse);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (bulletMode == MobBulletMode.Collision)
        {
            // The wall layer is looked up by name here; with isWallThrough set, walls fall through
            // to the target test, and most likely fail it unless they are in layerMask and carry a
            // HitSensor.
            if (other.gameObject.layer == LayerMask.NameToLayer("Ground") && !bullet.isWallThrough)
            {
                // Stops the body before it is handed to the disable callback.
                rig.velocity = Vector2.zero;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    // The pooled effect takes the projectile's own rotation so it faces the
                    // direction of travel.
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                    hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
            }
            else if (((1 << other.gameObject.layer) & layerMask) != 0 && other.gameObject.TryGetComponent(out HitSensor hit) && hitCount < bullet.limitHitCount)
            {
                // Duplicates are keyed by hit.hitObject, so several sensors on one object count as
                // a single target per flight.
                if (targets.Contains(hit.hitObject))
                {
                    return;
                }

                targets.Add(hit.hitObject);
                // Damage falloff uses the other object's transform position, not the contact
                // point, measured from the launch point.
                hit.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower, true);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                // With limitHitCount 3, the first two unique targets spawn the pass-through effect
                // and the third stops and disables the projectile.
                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        // The effect is scattered up to 0.1 horizontally and 0.12 vertically
                        // around the projectile's centre.
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + UnityEngine.Random.Range(-0.1f, 0.1f), transform.position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (bulletMode == MobBulletMode.Trigger)
        {
            // Unlike the collision path, the wall layer comes from UnionFactorRead rather than a
            // name lookup, and no velocity is zeroed before disabling.
            if (other.gameObject.layer == UnionFactorRead.getLayerNumberInforms.forGround && !bullet.isWallThrough)
            {
                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                    hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();
            }
            else if (((1 << other.gameObject.layer) & layerMask) != 0 && other.gameObject.TryGetComponent(out HitSensor hit) && hitCount < bullet.limitHitCount)
            {
                // Ignores a second sensor of an object already hit in this flight without counting
                // it.
                if (targets.Contains(hit.hitObject))
                {
                    return;
                }

                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(other.transform.position), bullet.penetratingPower, true);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                // Reaching the limit uses the wall effect key; below it, the pass-through effect
                // key.
                if (hitCount >= bullet.limitHitCount)
                {
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, transform.position);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, new Vector2(transform.position.x + UnityEngine.Random.Range(-0.1f, 0.1f), transform.position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    // 單Raycast偵測
    private void SingleDetection()
    {

        Vector3 dir = rig.velocity;
        // The segment covers the distance the body will move in one physics step: velocity (20, 0)
        // with a fixedDeltaTime of 0.02 sweeps 0.4 units ahead of the collider centre.
        Vector3 endPoint = col2D.bounds.center + dir * Time.fixedDeltaTime;

        // 檢測 raycast 碰撞項目
        int numColliders = Physics2D.LinecastNonAlloc(col2D.bounds.center, endPoint, rayHit2DCenter, layerMask);
        // Nothing in the swept segment, so this step has no effect.
        if (numColliders <= 0)
        {
            return;
        }

        // 處理碰撞項目
        for (int i = 0; i < numColliders; i++)
        {
            // Entries are handled in the order the cast returned them, so a wall met before a
            // target ends the loop before that target is damaged.
            if (i < rayHit2DCenter.Length && rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && !bullet.isWallThrough)
            {
                rig.velocity = Vector2.zero;
                // Snaps the projectile onto the wall contact point so it does not appear past the
                // wall.
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();

                break;
            }

            // Already-hit targets fail this test and the loop simply moves on to the next entry.
            if (i < numColliders && rayHit2DCenter[i].collider.gameObject.TryGetComponent(out HitSensor hit) && hitCount < bullet.limitHitCount && !targets.Contains(hit.hitObject))
            {
                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                // Reaching the limit stops and disables the projectile; otherwise it keeps flying
                // and only spawns the pass-through effect.
                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();

                    break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        // The pass-through effect is scattered by up to 0.1 and 0.12 around the
                        // contact point.
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    // 多Raycast偵測
    private void MultipleDetection()
    {

        Vector3 dir = rig.velocity;
        Vector3 endPoint = col2D.bounds.center + dir * Time.fixedDeltaTime;

        // 檢測 raycast 碰撞項目
        int numColliders1 = Physics2D.LinecastNonAlloc(col2D.bounds.center, endPoint, rayHit2DCenter, layerMask);
        // The side lines are shifted along the rotated transform.up by the world bounding box's
        // half height: with extents.y 0.25, they run 0.25 above and below the centre line.
        int numColliders2 = Physics2D.LinecastNonAlloc(col2D.bounds.center + transform.up * col2D.bounds.extents.y, endPoint + transform.up * col2D.bounds.extents.y, rayHit2DLeft, layerMask);
        int numColliders3 = Physics2D.LinecastNonAlloc(col2D.bounds.center - transform.up * col2D.bounds.extents.y, endPoint - transform.up * col2D.bounds.extents.y, rayHit2DRight, layerMask);

        // Returns only when all three lines are empty.
        if (numColliders1 <= 0 && numColliders2 <= 0 && numColliders3 <= 0)
        {
            return;
        }

        // 取憍大Collider
        int maxColliders = numColliders1 > numColliders2 ? numColliders1 : numColliders2;
        // The loop runs to the largest of the three counts, and each branch guards its own count;
        // with counts 2, 0 and 4, the centre entries are read at indices 0 and 1, and the lower
        // line's at indices 0 to 3.
        maxColliders = maxColliders > numColliders3 ? maxColliders : numColliders3;

        // 處理碰撞項目
        for (int i = 0; i < maxColliders; i++)
        {
            // Only the centre line stops on walls; the two side lines look only for HitSensor
            // targets.
            if (i < numColliders1 && rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && !bullet.isWallThrough)
            {
                rig.velocity = Vector2.zero;
                transform.position = rayHit2DCenter[i].point;

                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                }

                DisableBullet();

                break;
            }

            if (i < numColliders1 && rayHit2DCenter[i].collider.gameObject.TryGetComponent(out HitSensor hit) && hitCount < bullet.limitHitCount)
            {
                if (targets.Contains(hit.hitObject))
                {
                    // Continuing jumps to the next index, so the side-line entries at this same
                    // index are not examined in this pass.
                    continue;
                }

                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    // Breaking here ends processing for all three lines in this step.
                    break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }

            // The upper line repeats the centre-line damage logic; a duplicate target here also
            // skips the lower line's entry at this index.
            if (i < numColliders2 && rayHit2DLeft[i].collider.gameObject.TryGetComponent(out HitSensor hit1) && hitCount < bullet.limitHitCount)
            {
                if (targets.Contains(hit1.hitObject))
                {
                    continue;
                }

                targets.Add(hit1.hitObject);
                hit1.Hit(GetBulletDamage(rayHit2DLeft[i].point), bullet.penetratingPower, true);
                hit1.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DLeft[i].point);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DLeft[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }

            // The lower line folds the duplicate test into the condition, so a repeated target is
            // just passed over.
            if (i < numColliders3 && rayHit2DRight[i].collider.gameObject.TryGetComponent(out HitSensor hit2) && hitCount < bullet.limitHitCount && !targets.Contains(hit2.hitObject))
            {
                targets.Add(hit2.hitObject);
                hit2.Hit(GetBulletDamage(rayHit2DRight[i].point), bullet.penetratingPower, true);
                hit2.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                if (hitCount >= bullet.limitHitCount)
                {
                    rig.velocity = Vector2.zero;
                    // Unlike the other two lines, a hit-limit stop on the lower line moves the
                    // projectile onto the contact point.
                    transform.position = rayHit2DRight[i].point;
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DRight[i].point);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }

                    DisableBullet();
                    break;
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DRight[i].point + new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.12f, 0.12f)));
                    }
                }
            }
        }
    }

    // 熱感應
    private void HeatScanDetection()
    {

        // A single ray of bulletRange length from the launch point along transform.right, cast
        // once at launch.
        int numColliders = Physics2D.RaycastNonAlloc(transform.position, transform.right, rayHit2DCenter, bullet.bulletRange, layerMask);

        // When nothing is hit and hitEffectPoolingKey is set, the full-length line and end effect
        // are shown but DisableBullet is not called here; the ending is left to LimitTime, since
        // LimitDistance skips this mode.
        if (numColliders <= 0)
        {
            // 沒有任何碰撞
            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
            {
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);

                if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                {
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + transform.right * bullet.bulletRange);
                }
            }
            else
            {
                DisableBullet();
            }

            return;
        }

        for (int i = 0; i < numColliders; i++)
        {
            // A wall ends the scan: with a wall effect key, the line is drawn to the wall point;
            // without one, the projectile is disabled.
            if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") && !bullet.isWallThrough)
            {
                // 碰撞牆壁
                if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                {
                    HeatScanAnim(enablePosition, rayHit2DCenter[i].point);

                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                    hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                }
                else
                {
                    DisableBullet();
                }

                return;
            }

            // Targets along the ray are damaged one by one until a wall or the hit limit is
            // reached.
            if (rayHit2DCenter[i].collider.gameObject.TryGetComponent(out HitSensor hit) && hitCount < bullet.limitHitCount && !targets.Contains(hit.hitObject))
            {
                targets.Add(hit.hitObject);
                hit.Hit(GetBulletDamage(rayHit2DCenter[i].point), bullet.penetratingPower, true);
                hit.KnockBack(transform.right, bullet.knockBackPower);
                hitCount++;

                if (hitCount >= bullet.limitHitCount)
                {
                    // At the limit, the line is cut at the last target hit; whether the projectile
                    // is disabled here depends only on the wall effect key being empty.
                    if (!string.IsNullOrEmpty(bullet.wallHitEffectPoolingKey))
                    {
                        HeatScanAnim(enablePosition, rayHit2DCenter[i].point);

                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.wallHitEffectPoolingKey, rayHit2DCenter[i].point);
                        hitEffect.transform.localEulerAngles = transform.localEulerAngles;
                    }
                    else
                    {
                        DisableBullet();
                    }

                    return;
                }
                else
                {
                    if (!string.IsNullOrEmpty(bullet.throughHitEffectPoolingKey))
                    {
                        // Unlike the moving modes, the pass-through effect sits exactly on the hit
                        // point, with no scatter.
                        GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.throughHitEffectPoolingKey, rayHit2DCenter[i].point);
                    }
                }
            }
        }

        // 若都沒擊中達命中上限
        if (hitCount < bullet.limitHitCount)
        {
            // Reached when the ray met no wall and hit fewer than limitHitCount targets, so the
            // line is drawn to full range.
            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
            {
                HeatScanAnim(enablePosition, enablePosition + transform.right * bullet.bulletRange);
                GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, enablePosition + transform.right * bullet.bulletRange);
            }
            else
            {
                DisableBullet();
            }
        }
    }

    // 射線特效
    private void HeatScanAnim(Vector3 startPos, Vector3 endPos)
    {
        // Both renderers get the same two endpoints; with fewer than two in the array, no line is
        // updated.
        if (line.Length >= 2)
        {
            line[0].SetPosition(0, startPos);
            line[0].SetPosition(1, endPos);
            line[1].SetPosition(0, startPos);
            line[1].SetPosition(1, endPos);
        }
    }

    // 讓游戲物跟隨剛體移動方向轉向
    private void VelocityRotation()
    {
        // Turning applies only when gravityScale is nonzero, so a projectile without gravity keeps
        // its launch rotation, which is also the direction of FixedUpdate's force.
        if (rig != null)
        {
            // 取得速度向量
            Vector2 velocity = rig.velocity;

            // 只有在速度向量有足够大小時才進行旋轉
            if (velocity.sqrMagnitude >= 0.1f && rig.gravityScale != 0)
            {
                // 计算旋转角度
                Vector2 normalized = velocity.normalized;
                // Converts the velocity into a z angle: velocity (0, -5) gives -90 degrees, and
                // (3, 3) gives 45.
                float angle = Mathf.Atan2(normalized.y, normalized.x) * Mathf.Rad2Deg;

                // 對應設定轉向角度
                transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
        }
    }

    // 飛行距離限制
    private void LimitDistance()
    {
        // The int cast drops any range below 1: a bulletRange of 0.8 becomes 0, and the distance
        // limit is off.
        if (rig != null && (int)bullet.bulletRange >= 1 && bulletMode != MobBulletMode.HeatScan && Vector3.Distance(transform.position, enablePosition) >= bullet.bulletRange)
        {
            rig.velocity = Vector2.zero;

            Vector3 endPoint = Vector3.zero;

            // 若無重力
            if ((int)rig.gravityScale == 0)
            {
                // Snaps to the exact range point on the launch line: start (0, 0), facing (1, 0),
                // range 10 gives (10, 0), which removes the last frame's overshoot. Since
                // gravityScale is cast to int, a scale of 0.5 also takes this branch.
                endPoint = enablePosition + transform.right * bullet.bulletRange;
            }
            else
            {
                // With gravity, the path is curved, so the projectile stays where it is rather
                // than snapping onto the straight launch line.
                endPoint = transform.position;
            }

            transform.position = endPoint;

            if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
            {
                GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, endPoint);
            }

            DisableBullet();
        }
    }

    // 飛行時間限制
    private void LimitTime()
    {
        // A bulletTime below 0.001 turns the time limit off.
        if (bullet.bulletTime >= 0.001f)
        {
            // Accumulates real frame time; it is only cleared by DisableBullet, so the next flight
            // starts from zero.
            limitTimer = limitTimer + Time.deltaTime;

            if (limitTimer >= bullet.bulletTime)
            {
                if (rig != null)
                {
                    rig.velocity = Vector2.zero;
                }

                if (!string.IsNullOrEmpty(bullet.hitEffectPoolingKey))
                {
                    GameObject hitEffect = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(bullet.hitEffectPoolingKey, transform.position);
                }

                DisableBullet();
            }
        }

    }

    // 取得當前擊中點位置的傷害
    private float GetBulletDamage(Vector3 position)
    {
        // Straight-line distance from the launch point, not the length of the path flown.
        float distance = Vector3.Distance(position, enablePosition);
        float startRange = bullet.bulletRange * bullet.startPoint;
        float endRange = bullet.bulletRange * bullet.endPoint;
        // Damage lost per metre over the falloff band. Example: damage 100, reductionRate 0.5,
        // bulletRange 10, startPoint 0.2, endPoint 0.8 gives 50 / 6 ≈ 8.33 per metre, so a hit at
        // 5 m deals 100 - 8.33 * 3 = 75 and anything beyond 8 m deals 50. An endPoint equal to
        // startPoint or a zero range makes the divisor zero, so the floor past endRange is taken
        // from the rate alone.
        float reductionPerMeter = bullet.damage * bullet.reductionRate / ((bullet.bulletRange) * (bullet.endPoint - bullet.startPoint));

        if (distance >= startRange && distance < endRange)
        {
            return bullet.damage - (reductionPerMeter * (distance - startRange));
        }
        else if (distance >= endRange)
        {
            return bullet.damage - (bullet.damage * bullet.reductionRate);
        }
        else
        {
            return bullet.damage;
        }
    }

    // 執行當子彈被關閉完成的所有標準動作
    private void DisableBullet()
    {
        // Resets the per-flight counters so a pooled object starts its next shot clean; the target
        // list is cleared separately in LaunchBullet.
        limitTimer = 0f;
        hitCount = 0;

        // What happens to the object is up to the assigned callback; with the default no-op,
        // nothing deactivates it.
        runFuncWhenObjectDisable(this.gameObject);
    }

    #region 回收相關動作設定
    /// <summary>
    /// Assigned by whoever spawns the projectile; the non-null default lets DisableBullet invoke it
    /// without a null check.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid<GameObject> runFuncWhenObjectDisable = (GameObject _object) => { };

    public UnionFactorRead.UnionDelegateVoid<GameObject> runFuncWhenObjectTimeOut = (GameObject _object) => { };
    #endregion
}
