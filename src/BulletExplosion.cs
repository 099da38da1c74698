using System;
using System.Collections.Generic;
using UnityEngine;

// 폭발 탄이 주변의 적들에게 데미지를 입히고 넉백시킴.
public class BulletExplosion : MonoBehaviour
{
    /// <summary>
    /// OverlapCircleNonAlloc fills at most 64 colliders per blast; any further overlaps are
    /// silently dropped.
    /// </summary>
    Collider2D[] col2D = new Collider2D[64];
    /// <summary>
    /// Dedupes by hitObject so a target with several HitSensor colliders is damaged once per
    /// explosion.
    /// </summary>
    List<GameObject> targets = new List<GameObject>(64);

    #region Inspector

    [SerializeField]
    bool isGizmos = false;

    [Header("Scale")]
    [SerializeField]
    float scaleRatio;

    [Header("IgnoreGround")]
    [SerializeField]
    bool ignoreGround = false;      // 바닥 무시
    [SerializeField]
    LayerMask layerMask = 0;

    [Header("Player")]
    [SerializeField]
    bool isPlayerHit = false;       // 플레이어 및 보호막 데미지 판정
    [SerializeField]
    float playerHitRatio;    // 플레이어 피격시 몹에게 입히는 데미지의 몇 %만큼 입히는지

    [Header("Return")]
    [SerializeField]
    bool isReturn = false;
    [SerializeField]
    ReturnObject returnObject = null;

    #endregion Inspector

    #region PrivateVariables

    BulletGroup bulletGroup;

    float currentRadius;

    #endregion PrivateVariables

    void Explosion()
    {
        // 범위에 포함된 충돌체들을 가져옴. => 레이어 마스크 작동해 있음.
        int count = Physics2D.OverlapCircleNonAlloc(transform.position, currentRadius * scaleRatio, col2D, layerMask);

        // Nothing in range still returns the blast to its pool, so the early exit must mirror the
        // return at the end.
        if(count == 0)
        {
            if (isReturn)
                returnObject.Return();

            return;
        }

        targets.Clear();
        for (int i = 0; i < count; ++i)
		{
            // 히트 센서에 컴포넌트가 존재하는 경우 데미지 판정.
            // 타겟에 포함된 충돌체가 겹치고, 충돌체 사이 레이어 마스크에 벽이나 땅이 있으면 데미지 판정 제외.
            if (col2D[i].TryGetComponent(out HitSensor hitSensor) && targets.Contains(hitSensor.hitObject) == false)
            {
                targets.Add(hitSensor.hitObject);

                // Line of sight and falloff use the collider's nearest point, not its centre, so a
                // large target touching the edge gets a full check.
                Vector2 target = col2D[i].ClosestPoint(transform.position);     // Target 대상과 가장 가까운 충돌체내 한지점의 좌표값을 반환함.

                if (ignoreGround == false)  // 땅 무시가 꺼진 상태라면,
                {
                    // These walls are always tested here, independent of the inspector layerMask
                    // used for the overlap.
                    LayerMask layer = 
                        LayerMask.GetMask("NonSlideWall") | LayerMask.GetMask("BulletOnly") | LayerMask.GetMask("Ground");

                    // 폭발 중심에서 몬스터까지 Raycast로 벽이 있는지 판정하고 감지됐으면, 데미지 판정 제외.
                    if (Physics2D.Linecast(transform.position, target, layer).collider != null)
                        continue;
                }

                // 플레이어에게 입히는 데미지 판정.
                // 단, hitSensor 의 objectType에 대한 조건이 특정 오브젝트 타입 만을 충족시켜야 함
                if (isPlayerHit && (hitSensor.objectType == ObjectType.Player || hitSensor.objectType == ObjectType.Shield))
                {
                    // Player and Shield hits pass zero penetrating power and skip all enemy hit,
                    // damage and kill events.
                    hitSensor.Hit(ReduceExplosionDamage(target) * playerHitRatio, 0, true);
                    hitSensor.KnockBack(transform , bulletGroup.explosionKnockBack);
                }
                else if (hitSensor.objectType != ObjectType.Player && hitSensor.objectType != ObjectType.Shield)
                {
                    // The value returned by Hit gates the damage and kill events; zero or less
                    // counts as no damage dealt.
                    float damageChecker = hitSensor.Hit(ReduceExplosionDamage(target), bulletGroup.PenetratingPower, true);
                    hitSensor.KnockBack(transform, bulletGroup.explosionKnockBack);
                    
                    SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyHit?.Invoke(hitSensor);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyHit?.Invoke(hitSensor);
                    SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyHit?.Invoke(hitSensor);

                    if(damageChecker > 0)
					{
                        // enemy damage Invoke
                        SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyDamaged?.Invoke(hitSensor , damageChecker);
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyDamaged?.Invoke(hitSensor, damageChecker);
                        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyDamaged?.Invoke(hitSensor, damageChecker);

                        // Only these two types are assumed to carry a MonsterController; the kill
                        // check reads its hp flag right after this hit.
                        if(hitSensor.objectType == ObjectType.RobotMonster || hitSensor.objectType == ObjectType.DisasterMonster)
						{
                            // enemy kill Invoke
                            if (hitSensor.hitObject.GetComponent<MonsterController>().refCollector.isMobHpZero)
                            {
                                SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.enemyKilled?.Invoke(hitSensor , damageChecker);
                                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.enemyKilled?.Invoke(hitSensor, damageChecker);
                                SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.weaponEnemyKilled?.Invoke(hitSensor, damageChecker);
                            }
                        }
                    }
                }
            }
        }

        if (isReturn)
            returnObject.Return();
    }

    /// <summary>
    /// Size must be set before Explosion, because currentRadius feeds both the overlap radius and
    /// the falloff.
    /// </summary>
    void SetExplosionSize()
	{
        float currentExplosionRange = GetExplosionRange();
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; ++i)
            transform.GetChild(i).localScale = new Vector3(currentExplosionRange, currentExplosionRange, currentExplosionRange);
        currentRadius = currentExplosionRange;
    }

    #region Getter&Setter & ReduceValue

    /// <summary>
    /// Single entry point: sets position, sizes, and detonates immediately in the same call.
    /// </summary>
    public void SetBulletGroup(BulletGroup _bulletGroup , Vector3 position)
    {
        bulletGroup = _bulletGroup;

        // 폭발 장소 설정.
        transform.position = position;

        SetExplosionSize();

        Explosion();
    }

    // 폭발 장거리 반환 함수.
    float GetExplosionRange()
    {
        float calcExplosionRange = bulletGroup.explosionRange;
        calcExplosionRange += calcExplosionRange * bulletGroup.baseExplosionRangeAbility;
        // Bonuses compound: range 2 with base 0.5 and ability 0.5 gives 2 to 3 to 4.5.
        return calcExplosionRange += calcExplosionRange * bulletGroup.explosionRangeAbility; 
	}

    // 몬스터와 폭발 중심간 거리를 이용한 폭발 데미지 감소 보정 함수.
    float ReduceExplosionDamage(Vector3 targetPosition)
	{
        float distance = Vector3.Distance(transform.position , targetPosition);
        float explosionRange = currentRadius;
        // Falloff starts and ends at fractions of the radius; with radius 4, startReduction 0.25
        // and endReduction 0.75 it runs from 1 to 3.
        float startPoint = explosionRange * bulletGroup.startReduction;
        float endPoint = explosionRange * bulletGroup.endReduction;

        float currentDamage = bulletGroup.explosionDamage * bulletGroup.playerDamage; // player damage ratio
        currentDamage += currentDamage * SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.base_AmplifyDamage;
        currentDamage += currentDamage * (bulletGroup.amplifyDamage + SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.amplifyDamage); // new damage

        // A non-positive amplified damage returns 0 before any falloff is applied.
        if (currentDamage <= 0)
            return 0f;

        // Falloff is based on the amplified damage, the value it is taken from. Example: damage 100,
        // reduceRate 0.5, radius 4, span 0.5 gives 25 per unit, so at most 50 is removed. Equal
        // start and end fractions divide by zero.
        float reductionPerScalar = (currentDamage * bulletGroup.reduceRate) / (explosionRange * (bulletGroup.endReduction - bulletGroup.startReduction));

        if (distance >= startPoint && distance < endPoint)
            currentDamage -= reductionPerScalar * (distance - startPoint);
        else if (distance >= endPoint)
            currentDamage -= reductionPerScalar * (endPoint - startPoint);

        return currentDamage;
    }
    #endregion Getter&Setter & ReduceValue
}
