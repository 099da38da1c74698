/*
 * Moves a pooled machine-gun bullet and resolves what it hits. SetLaunchBullet places the bullet
 * at the group's muzzle, records its start point and base damage, and pushes it with one impulse.
 * Update ends the bullet on range or lifetime, and FixedUpdate sweeps three parallel linecasts
 * over the next step to find walls and enemies. Each enemy hit first rewrites the group's
 * bulletDamage through range falloff, then deals damage, applies knockback and spends the group's
 * ThroughEnemyCount. Every ending path stops the body and goes through Destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 기관총 탄의 움직임을 제어함.
public class TurretBullet : MonoBehaviour
{
    #region Inspector
    [SerializeField]
    LayerMask layerMask = 0;

    [Header("Components")]
    [SerializeField] // 오브젝트 풀 반환 컴포넌트
    ReturnObject returnObject = null;

    [SerializeField]    
    Rigidbody2D rig = null;

    [SerializeField]    
    Collider2D col2D = null;

    [Header("Bullet")]

    BulletGroup bulletGroup;
    float baseBulletDamage; // the group's damage before range falloff

    [Header("AboutTarget")]
    List<GameObject> targets;

    [Header("Range")]
    Vector3 startPosition;

    /// <summary>
    /// Seconds alive; LimitTime adds to it and only Destroy resets it.
    /// </summary>
    float limitTimer;
    
    /// <summary>
    /// Collider center from the last FixedUpdate; LimitDistance uses it as the end point when
    /// gravity bends the path.
    /// </summary>
    Vector3 finalPos;

    /// <summary>
    /// Fixed buffers for the non-allocating linecasts; each cast keeps at most 30 hits per step and
    /// drops any beyond that.
    /// </summary>
    RaycastHit2D[] rayHit2DCenter;
    RaycastHit2D[] rayHit2DLeft;
    RaycastHit2D[] rayHit2DRight;

    #endregion

    private void Awake()
    {
        targets = new List<GameObject>(30);

        rayHit2DCenter = new RaycastHit2D[30];
        rayHit2DLeft = new RaycastHit2D[30];
        rayHit2DRight = new RaycastHit2D[30];
    }

    private void Update()
    {
        LimitDistance();
        LimitTime();
    }

    private void FixedUpdate()
    {
        // Hit detection runs in the physics step, where Time.deltaTime equals the fixed step, so
        // each sweep covers exactly one step of travel.
        MultipleDetection();
    }

    #region Getter & Setter
    // x 축으로만 이동함.
    public void SetLaunchBullet(BulletGroup _bulletGroup , Vector3 _rotation)
    {
        bulletGroup = _bulletGroup;
        // This snapshot is taken before any falloff rewrites bulletDamage, so every later falloff
        // is computed from it.
        baseBulletDamage = _bulletGroup.bulletDamage;

        transform.position = bulletGroup.bulletPosition.position;
        transform.eulerAngles = _rotation;
        startPosition = transform.position;

        targets.Clear();

        // One impulse sets the speed; from then on the Rigidbody2D moves the bullet by itself.
        rig.AddForce(transform.right * bulletGroup.BulletSpeed , ForceMode2D.Impulse);
    }
    #endregion Getter & Setter

    /// <summary>
    /// 사거리 제한 값을 넘어가면 처치 함수를 호출함.
    /// </summary>
    void LimitDistance()
    {
        // Range is enforced only when the group enables it. A bullet with neither a range nor a
        // lifetime ends only on a wall or when its pierce budget is spent.
        if(rig != null && bulletGroup.isBulletRange)
            if(Vector3.Distance(transform.position, startPosition) >= bulletGroup.bulletRange)
            {
                // Range falloff sets this bullet's damage by the distance it flew.
                ReducedDamagePerRange(transform.position);
                rig.velocity = Vector2.zero;

                Vector3 returnPosition = Vector3.zero;

                // The int cast treats any gravity scale with magnitude below 1 as zero, so those
                // bullets snap to the straight range point on their launch line. Stronger gravity
                // uses the last center recorded by MultipleDetection.
                if ((int)rig.gravityScale == 0)
                    returnPosition = startPosition + transform.right * bulletGroup.bulletRange;
                else
                    returnPosition = finalPos;

                transform.position = returnPosition;

                if(SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletHitPrefab != null)
                    SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", returnPosition);

                Destroy();
            }
    }

    /// <summary>
    /// 지속 시간 제한 값을 넘어가면 처치 함수 호출
    /// </summary>
    void LimitTime()
    {
        // 탄환에 TimeLimit 설정이 없을 시 이 스코프에 진입하지 않음.
        if (bulletGroup.bulletTime < 0.01f)
            return;

        // When the lifetime runs out, the bullet stays where it is and the hit effect plays there.
        Vector3 returnPosition = transform.position;
        float maxTime = bulletGroup.bulletTime;

        if (bulletGroup.isBulletRange == false)
            maxTime = bulletGroup.bulletTime;

        limitTimer += Time.deltaTime;
        if (limitTimer >= maxTime)
        {
            rig.velocity = Vector2.zero;

            if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletHitPrefab != null)
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletHit", returnPosition);
            
            Destroy();
        }
    }

    // 다중 벽 & 적 판정
    void MultipleDetection()
    {
        Vector3 velocity = rig.velocity;
        // targetPoint is where the collider center will be after one step. The three casts run
        // from the center and from the top and bottom edges along transform.up, so enemies that
        // graze the bullet's width are found too.
        Vector3 targetPoint = col2D.bounds.center + velocity * Time.deltaTime;

        finalPos = col2D.bounds.center;

        int size1 = Physics2D.LinecastNonAlloc(col2D.bounds.center,
            targetPoint, rayHit2DCenter, layerMask);
        int size2 = Physics2D.LinecastNonAlloc(col2D.bounds.center + transform.up * col2D.bounds.extents.y,
            targetPoint + transform.up * col2D.bounds.extents.y, rayHit2DLeft, layerMask);
        int size3 = Physics2D.LinecastNonAlloc(col2D.bounds.center - transform.up * col2D.bounds.extents.y,
            targetPoint - transform.up * col2D.bounds.extents.y, rayHit2DRight, layerMask);

        if (size1 <= 0 && size2 <= 0 && size3 <= 0)
            return;

        // The loop runs to the longest of the three hit counts, and each ray's index is checked
        // against that ray's own count.
        int tempSize12 = size1 > size2 ? size1 : size2;
        int detectionSize = tempSize12 > size3 ? tempSize12 : size3;

        for(int i = 0; i< detectionSize; ++i)
        {
            if(i < size1)
            {
                // Only the center ray tests for walls; a side ray touching a wall doesn't stop the
                // bullet.
                if (rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("Ground") ||
                    rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("NonSlideWall") ||
                    rayHit2DCenter[i].collider.gameObject.layer == LayerMask.NameToLayer("BulletOnly"))
                {
                    // 벽에 닿은 경우.
                    if (bulletGroup.ThroughWallAble == false)
                    {
                        rig.velocity = Vector2.zero;

                        // The bullet is parked at the wall point, and the wall effect is skipped
                        // when the group has explosions enabled.
                        transform.position = rayHit2DCenter[i].point;

                        if(!bulletGroup.explosionActivation && SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
                            SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", rayHit2DCenter[i].point).transform.localEulerAngles = transform.localEulerAngles;

                        Destroy();

                        return;
                    }
                }
            }

            // 히트 센서에 컴포넌트가 존재하는 경우 데미지 판정.
            // 타겟에 포함된 충돌체가 겹치는 경우 데미지 판정 X
			if (i < size1 && rayHit2DCenter[i].collider.gameObject.TryGetComponent(out HitSensor hitSensor) && bulletGroup.ThroughEnemyCount >= 0)
			{
                // The hit record keys on the sensor's own GameObject, so two sensors on one enemy
                // each count as a separate hit.
                if (targets.Contains(hitSensor.gameObject))
                    continue;

                targets.Add(hitSensor.gameObject);

                // Each hit sets bulletGroup.bulletDamage by distance-based falloff from the shot's
                // own damage before the damage is computed.
                ReducedDamagePerRange(rayHit2DCenter[i].point);

                // Damage comes from the falloff-adjusted group damage, and knockback follows the
                // bullet's heading.
                hitSensor.Hit(GetBulletDamage(hitSensor.isWeakPoint), bulletGroup.PenetratingPower , true);
                hitSensor.KnockBack(transform.right, bulletGroup.bulletKnockBack);

                // A monster spends its curMultiPiecingSize from the budget and anything else
                // spends 1. Example: a budget of 1 and two plain enemies go to 0, then -1, so the
                // second hit ends the bullet.
                if (hitSensor.hitObject.TryGetComponent(out MonsterController monsterController))
                {
                    bulletGroup.ThroughEnemyCount -= monsterController.refCollector.getMobStat.curMultiPiecingSize;
                }
                else
                {
                    --bulletGroup.ThroughEnemyCount;
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hitSensor.objectType, rayHit2DCenter[i].point);
            }

            // The top-edge ray repeats the center ray's enemy handling, using its own hit point.
            if (i < size2 && rayHit2DLeft[i].collider.gameObject.TryGetComponent(out HitSensor hitSensor1) && bulletGroup.ThroughEnemyCount >= 0)
            {
                if (targets.Contains(hitSensor1.gameObject))
                    continue;

                targets.Add(hitSensor1.gameObject);

                ReducedDamagePerRange(rayHit2DLeft[i].point);

                hitSensor1.Hit(GetBulletDamage(hitSensor1.isWeakPoint), bulletGroup.PenetratingPower , true);
                hitSensor1.KnockBack(transform.right, bulletGroup.bulletKnockBack);

                if (hitSensor1.hitObject.TryGetComponent(out MonsterController monsterController))
                {
                    bulletGroup.ThroughEnemyCount -= monsterController.refCollector.getMobStat.curMultiPiecingSize;
                }
                else
                {
                    --bulletGroup.ThroughEnemyCount;
                }

                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hitSensor1.objectType, rayHit2DLeft[i].point);
            }

            // The bottom-edge ray does the same and folds the repeat check into its condition.
            if (i < size3 && rayHit2DRight[i].collider.gameObject.TryGetComponent(out HitSensor hitSensor2)
                && bulletGroup.ThroughEnemyCount >= 0 && targets.Contains(hitSensor2.gameObject) == false)
            {
                targets.Add(hitSensor2.gameObject);

                ReducedDamagePerRange(rayHit2DRight[i].point);

                hitSensor2.Hit(GetBulletDamage(hitSensor2.isWeakPoint), bulletGroup.PenetratingPower ,true);
                hitSensor2.KnockBack(transform.right, bulletGroup.bulletKnockBack);

                if (hitSensor2.hitObject.TryGetComponent(out MonsterController monsterController))
                {
                    bulletGroup.ThroughEnemyCount -= monsterController.refCollector.getMobStat.curMultiPiecingSize;
                }
                else
                {
                    --bulletGroup.ThroughEnemyCount;
                }
                SetBulletHitEffect(bulletGroup.ThroughEnemyCount, hitSensor2.objectType, rayHit2DRight[i].point);
            }
        }
    }

    /// <summary>
    /// Picks an effect from the remaining budget. Below zero, the bullet stops, shows an impact
    /// effect (the disaster variant when that prefab exists) and is returned. Otherwise a
    /// pass-through effect spawns, offset at random by up to 0.1 in x and 0.12 in y.
    /// </summary>
    void SetBulletHitEffect(float _enemyCount, ObjectType _objectType, Vector3 _position)
    {
        if (_enemyCount < 0)
        {
            rig.velocity = Vector2.zero;

            if (_objectType == ObjectType.DisasterMonster && SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterHitPrefab != null)
            {
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterHit", _position).transform.localEulerAngles = transform.localEulerAngles;
            }
            else if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
            {
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("BulletWallHit", _position).transform.localEulerAngles = transform.localEulerAngles;
            }

            Destroy();
        }
        else
        {
            if (_objectType == ObjectType.DisasterMonster && SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.disasterHitPrefab != null)
            {
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("DisasterThroughHit", new Vector2(_position.x + UnityEngine.Random.Range(-0.1f, 0.1f), _position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
            }
            else if (SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletWallHitPrefab != null)
            {
                SingletonBehaviour<ObjectPoolManager>.Instance.GetObject("ThroughHit", new Vector2(_position.x + UnityEngine.Random.Range(-0.1f, 0.1f), _position.y + UnityEngine.Random.Range(-0.12f, 0.12f)));
            }
        }
    }

    /// <summary>
    /// Example: damage 40 with damageReduction 0.25 gives 30. A weakPoint of 2 doubles that to 60,
    /// but only when both the sensor and the group allow weak points. Negative results clamp to 0.
    /// </summary>
    float GetBulletDamage(bool isWeakPoint)
    {
        float tempDamage = bulletGroup.bulletDamage * (1 - bulletGroup.damageReduction);
        tempDamage = isWeakPoint && bulletGroup.isWeakPoint ? tempDamage * bulletGroup.weakPoint : tempDamage;
        tempDamage = tempDamage >= 0 ? tempDamage : 0;

        return tempDamage;
    }

    /// <summary>
    /// 사거리에 따른 데미지 감소 함수.
    /// </summary>
    void ReducedDamagePerRange(Vector3 position)
	{
        // Falloff is linear between the startPointReduction and endPointReduction fractions of the
        // range and flat past the end. Example: base 100, range 10, fractions 0.5 and 1.0 and
        // reductionRate 0.4 give 8 per unit, so at distance 7 bulletDamage becomes 84 and at 10 or
        // more it becomes 60. Below the start point, bulletDamage is left as it was.
        float range = Vector3.Distance(position, startPosition);
        float startPoint = bulletGroup.bulletRange * bulletGroup.startPointReduction;
        float endPoint = bulletGroup.bulletRange * bulletGroup.endPointReduction;
        float precisedDecreasedDamage = baseBulletDamage * bulletGroup.reductionRate / (bulletGroup.bulletRange * (bulletGroup.endPointReduction - bulletGroup.startPointReduction));

        if(range >= startPoint && range < endPoint)
		{
            bulletGroup.bulletDamage = baseBulletDamage - (precisedDecreasedDamage * (range - startPoint));
            return;
        }

        if(range >= endPoint )
		{
            bulletGroup.bulletDamage = baseBulletDamage - (precisedDecreasedDamage * (endPoint - startPoint));
        }
    }

    /// <summary>
    /// Resetting limitTimer before the return gives the next launch a fresh lifetime.
    /// </summary>
    void Destroy()
    {
        limitTimer = 0f;
        returnObject.Return();
    }
}
