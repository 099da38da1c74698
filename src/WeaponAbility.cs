using UnityEngine;

/// <summary>
/// Shared weapon modifiers. Options add and remove equal amounts, so each Set call must later be
/// undone by the same negative value.
/// </summary>
public class WeaponAbility
{
    [Header("Bullet")]
    public float bossAmplifyDamage = 0f;
    public float amplifyDamage = 0.0f;                		        // 최종 피해량에 대한 배율 반영
    public float weakPoint = 0.0f;			// weakPoint에서 가져옴
    public float penetratingPower = 0.0f;         // 방어구 관통력 = 방어구 수치
    public float bulletSpeed = 0.0f;              // 총알 속도. 클수록 빠름
    public float absoluteBulletSpeed = 0.0f;
    public float bulletRange = 0.0f;              // 총알 사정거리
    public float bulletSize = 0.0f;                               // 총알 크기 (1이하로)
    public bool throughWallAble = false;          // 관통력.
    public int throughEnemyCount = 0;             // 적 관통. 원래는 0인데 1이면 2마리 관통.
    public float explosionRange = 0.0f;

    public float base_AmplifyDamage = 0.0f;          // 기본 피해량
    public float base_BulletSpeed = 0.0f;           // 기본 총알 속도
    public float base_BulletRange = 0.0f;           // 기본 유효사거리
    public float base_ExplosionRange = 0.0f;        // 기본 폭발 범위

    public float attackSpeed = 0.0f;                // 발사 속도(RPM)

    public System.Action startWeapon;               // ui같은 곳에 세팅할거 있으면 활용
    public System.Action endWeapon;                 // ui같은 곳에 세팅할거 있으면 활용
    public System.Action<HitSensor> enemyHit;       // 데미지 상점 띄우는 대신 적 울리는 액션
    public System.Action<HitSensor, float> enemyDamaged;    // 아이템 능력 등록된 행동 등록할때 사용
    public System.Action<HitSensor, float> enemyKilled;     // 아이템 능력 등록된 행동 등록할때 사용
    public System.Action<HitSensor> weaponEnemyHit;        // 아이템 능력 등록된 행동 등록할때 사용    (무기기능에서 사용)
    public System.Action<HitSensor, float> weaponEnemyDamaged;  // 아이템 능력 등록된 행동 등록할때 사용(무기기능에서 사용)
    public System.Action<HitSensor, float> weaponEnemyKilled;   // 아이템 능력 등록된 행동 등록할때 사용(무기기능에서 사용)
    public System.Action<HitSensor, Bullet> bulletHit;      // 총알의 정보 활용해서 행동 등록할때 사용
    public System.Action reloadEnd;                 // 재장전 종료

    public float base_AttackSpeed = 0.0f;           // 기본 발사 속도(RPM)

    [Header("Charing")]
    public float gauge = 0.0f;                // 충전게이지(차지 게이지)
    public float increaseGauge = 0.0f;        // 충전 시간(차지 충전 속도)
    public float decreaseGauge = 0.0f;        // 충전 시간(차지 감소 속도)
    

    public float base_Gauge = 0.0f;            // 기본 충전게이지(차지 게이지)
    public float base_IncreaseGauge = 0.0f;    // 기본 충전 시간(차지 충전 속도)
    public float base_DecreaseGauge = 0.0f;    // 기본 충전 시간(차지 감소 속도)

    [Header("Accuracy")]
    [Tooltip("총기 집탄률")]
    public float accuracy = 0.0f;                     // 정확도

    public float absoluteAccuracy = 0.0f;             // 고정 집탄률
    [Tooltip("accuracyTime & 집탄률 증가량 & HoldTime 감소")]
    public float accuracyStability = 0.0f;            // 집탄률의 효과 시간
    public float base_Accuracy = 0.0f;                // 기본 정확도

    [Header("Reload")]
    public float maxBulletCount = 0f;             // 장탄수
    public float reloadTime = 0f;                 // 재장전 시간
    public float base_ReloadTime = 0f;            // 기본 재장전 시간

    [Header("RangeAttack")]
    public float rangeDamage = 0.0f;                  // 레인지 피해
    public float rangeRadius = 0.0f;                  // 레인지 공격 거리
    public float base_RangeDamage = 0.0f;             // 기본 레인지 피해
    public float base_RangeRadius = 0.0f;             // 기본 레인지 공격 거리

    [Header("Attack")]
    public int attackActivation = 1;                // 공격 활성도(1:활성화 / 0 이하:비활성화)


    #region 기본 불릿 수치 증감
    /// <summary>
    /// 기본 피해량에 대하여 유동적으로 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetBossAmplifyDamage(float value)
    {
        bossAmplifyDamage += value;
        // Rounds to six decimals so repeated add and remove pairs return to an exact value rather
        // than drifting.
        bossAmplifyDamage = Mathf.Round(bossAmplifyDamage * 1000000) * 0.000001f;
    }
    /// <summary>
    /// 증폭 피해량. 기본치에 대한 퍼센트를 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    /// <param name="isBase">기본 수치 변경 여부</param>
    public void SetAmplifyDamage(float value, bool isBase)
    {
        if (isBase)
        {
            base_AmplifyDamage += value;
            // Same six-decimal rounding. This lets buffs such as ammo-based damage cancel back to
            // zero cleanly.
            base_AmplifyDamage = Mathf.Round(base_AmplifyDamage * 1000000) * 0.000001f;
        }
        else
        {
            amplifyDamage += value;
            amplifyDamage = Mathf.Round(amplifyDamage * 1000000) * 0.000001f;
        }
    }
    /// <summary>
    /// 약점 보너스 배율. 1은 기본 2배가 되도록 설계
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetWeakPoint(float value)
    {
        weakPoint += value;
    }
    /// <summary>
    /// 관통력. 방어체의 Defense 수치보다 낮으면 피해를 주지 못함
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetPenetratingPower(float value)
    {
        penetratingPower += value;
    }
    /// <summary>
    /// 기본 총알 속도에 대하여 절대적으로 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetAbsoluteBulletSpeed(float value)
    {
        absoluteBulletSpeed += value;
    }
    /// <summary>
    /// 기본 총알 속도에 대하여 유동적으로 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetBulletSpeed(float value, bool isBase)
    {
        if (isBase)
        {
            base_BulletSpeed += value;
        }
        else
        {
            bulletSpeed += value;
        }
    }
    /// <summary>
    /// 기본 사거리에 대하여 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetBulletRange(float value, bool isBase)
    {
        if (isBase)
        {
            base_BulletRange += value;
        }
        else
        {
            bulletRange += value;
        }
    }
    /// <summary>
    /// 기본 총알 크기에 대하여 절대적으로 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetBulletSize(float value)
    {
        bulletSize += value;
    }
    /// <summary>
    /// 벽 관통 가능. 발동시 모든 벽 관통
    /// </summary>
    /// <param name="isActivate">활성화 여부</param>
    public void SetThroughWallAble(bool isActivate)
    {
        throughWallAble = isActivate;
    }
    /// <summary>
    /// 총알의 횟수 반영. 음수는 감소
    /// </summary>
    /// <param name="count">반영할 값</param>
    public void SetThroughEnemyCount(int count)
    {
        throughEnemyCount += count;
    }
    /// <summary>
    /// 기본 폭발 범위에 대하여 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetExplosionRange(float value, bool isBase)
    {
        if (isBase)
        {
            base_ExplosionRange += value;
        }
        else
        {
            explosionRange += value;
        }
    }
    /// <summary>
    /// 공격 활성도. 활성이 아니면 공격 불가능
    /// </summary>
    /// <param name="isActivate">활성화 여부(true:+1, false:-1)</param>
    public void SetAttackActivation(bool isActivate)
    {
        attackActivation += isActivate ? 1 : -1;
    }
    /// <summary>
    /// 기본 발사속도에 대하여 유동적으로 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetAttackSpeed(float value, bool isBase)
    {
        if (isBase)
        {
            base_AttackSpeed += value;
        }
        else
        {
            attackSpeed += value;
        }
        //연사력 변경. 발사속도에 맞게 연사도 증감하기에
        SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.ChangeAttackSpeed(0.0f);
    }
    /// <summary>
    /// 기본 충전게이지에 대하여 유동적으로 변경. 중첩으로 충전게이지 계수 변경
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetGauge(float value, bool isBase)
    {
        if (isBase)
        {
            base_Gauge += value;
        }
        else
        {
            gauge += value;
        }

        var weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // Recomputed because a gauge change alters DefaultGauge. Divides by DefaultGauge, so a
        // zero gauge gives an infinite size step.
        weapon.sizePerGauge = (weapon.endSize - weapon.startSize) / weapon.DefaultGauge;
    }
    /// <summary>
    /// 기본 게이지 충전 시간에 대한 수치 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetIncreaseGauge(float value, bool isBase)
    {
        if (isBase)
        {
            base_IncreaseGauge += value;
        }
        else
        {
            increaseGauge += value;
        }
    }
    /// <summary>
    /// 기본 게이지 감소 시간에 대한 수치 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetDecreaseGauge(float value, bool isBase)
    {
        if (isBase)
        {
            base_DecreaseGauge += value;
        }
        else
        {
            decreaseGauge += value;
        }
    }
    /// <summary>
    /// 기본 조준점에 대한 수치 절대값 반영(집탄률은 분모이기에 음수는 집탄률 증가, 양수는 집탄률 감소)
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetAbsoluteAccuracy(float value)
    {
        absoluteAccuracy += value;
        var weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // Changes the device's current accuracy directly and then clamps it. A value lost to
        // clamping is not restored when the change is reversed.
        weapon.accuracy += value;
        if (weapon.accuracy < weapon.MinAccuracy)
        {
            weapon.accuracy = weapon.MinAccuracy;
        }
        if (weapon.accuracy > weapon.MaxAccuracy)
        {
            weapon.accuracy = weapon.MaxAccuracy;
        }
    }
    /// <summary>
    /// 기본 조준점에 대한 수치 반영(집탄률은 분모이기에 음수는 집탄률 증가, 양수는 집탄률 감소)
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetAccuracy(float value, bool isBase)
    {
        if (isBase)
        {
            base_Accuracy += value;
        }
        else
        {
            accuracy += value;
        }

        var weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // Scales the current device accuracy by the ratio. Example: 10 with +0.2 becomes 12, and
        // -0.2 then gives 9.6, not 10, so a paired undo does not restore it exactly.
        weapon.accuracy += weapon.accuracy * value;
        if (weapon.accuracy < weapon.MinAccuracy)
        {
            weapon.accuracy = weapon.MinAccuracy;
        }
        if (weapon.accuracy > weapon.MaxAccuracy)
        {
            weapon.accuracy = weapon.MaxAccuracy;
        }
    }
    /// <summary>
    /// 조준점 최대치 고정값 변경(집탄률은 분모이기에 음수는 집탄률 증가, 양수는 집탄률 감소)
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetAccuracyStability(float value)
    {
        accuracyStability += value;
    }
    /// <summary>
    /// 기본 장전 탄 수에 대하여 반영
    /// </summary>
    /// <param name="count">반영할 값</param>
    public void SetMaxBulletCount(float count)
    {
        maxBulletCount += count;

        var hpAndAmmo = SingletonBehaviour<UIManager>.Instance.hpAndAmmo.GetChild(0).GetComponent<AmmoUI>();

        var weaponDevice = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        // Loaded ammo is cut down to a smaller magazine.
        if (weaponDevice.bulletCount > weaponDevice.MaxBulletCount)
        {
            weaponDevice.bulletCount = weaponDevice.MaxBulletCount;
        }
        // Reload time per reload step is the full reload time split per bullet, times the bullets
        // each step loads.
        weaponDevice.reloadTimeInFrame = weaponDevice.ReloadTime / weaponDevice.MaxBulletCount * (float)weaponDevice.reloadBulletCount;

        hpAndAmmo.MaxAmmoSetting(SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.MaxBulletCount);
        hpAndAmmo.AmmoRefresh(SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount);
    }
    /// <summary>
    /// 기본 재장전 시간에 대하여 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetReloadTime(float value, bool isBase)
    {
        if (isBase)
        {
            base_ReloadTime += value;
        }
        else
        {
            reloadTime += value;
        }
        var weaponDevice = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;
        weaponDevice.reloadTimeInFrame = weaponDevice.ReloadTime / weaponDevice.MaxBulletCount * weaponDevice.reloadBulletCount;
        // Animation speed is the inverse of reload time. Example: 2 seconds gives 0.5.
        weaponDevice.reloadTimeInAnimation = 1f / weaponDevice.ReloadTime;
    }
    /// <summary>
    /// 기본 레인지 피해량에 대하여 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetRangeDamage(float value, bool isBase)
    {
        if (isBase)
        {
            base_RangeDamage += value;
        }
        else
        {
            rangeDamage += value;
        }
    }
    /// <summary>
    /// 기본 레인지 범위에 대하여 반영
    /// </summary>
    /// <param name="value">반영할 값</param>
    public void SetRangeRadius(float value, bool isBase)
    {
        if (isBase)
        {
            base_RangeRadius += value;
        }
        else
        {
            rangeRadius += value;
        }
    }
    #endregion
}
