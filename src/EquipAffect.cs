/// <summary>
/// 장비(프레임, 골격)에 추가할 수 있는 능력치를 구분하기 위한 열거체.
/// </summary>
public enum EquipAffect
{
    /// <summary>피해 경감 임시 배수가 활성화되었을 때. [%]</summary>
    ResistanceActivate_Disable,
    /// <summary>피해 경감 배수. [%]</summary>
    Resistance_Disable,
    /// <summary>방어력 수치. [수치]</summary>
    Defense_Disable,
    /// <summary>최대 HP 수치 증가. [수치]</summary>
    PlusHP_Disable,
    /// <summary>최대 HP 자체 값 변경. [수치]</summary>
    AbsoluteHP_Disable,
    /// <summary>피해 받을 시 실드 자동 회복 시간 감소. [초]</summary>
    DamagedBuff,
    /// <summary>피해 받을 시 실드 자동 회복 시간 증가. [초]</summary>
    DamagedDebuff,
    /// <summary>DynamicBarrier 증가 시 도달가능한 최소한의 값 제한. [초]</summary>
    LimitLeastBarrier_Disable,
    /// <summary>
    /// DynamicBarrierByEnemyDamaged is inserted at 8, so EquipAffect and ItemAffect numbers diverge
    /// from here on. DynamicBarrier is 9 in EquipAffect but 8 in ItemAffect.
    /// </summary>
    DynamicBarrierByEnemyDamaged,
    /// <summary>실드 시간 증가. [초]</summary>
    DynamicBarrier_Disable,
    /// <summary>실드 시간 회복 배율. [%] </summary>
    AmplifyBarrier_Disable,
    /// <summary>실드 시간 감소 배율. [%]</summary>
    DecreaseBarrier_Disable,
    /// <summary>총알 발사 속도 저하. [수치]</summary>
    LinerDrag_Disable,
    /// <summary>Weapon 넉백. [수치]</summary>
    KnockBack,
    /// <summary>Weapon 공격력. [%]</summary>
    AttackPower,
    /// <summary>Weapon [%] / 현재 잔여 총알 수</summary>
    AttackPowerByBulletCount,
    /// <summary>Weapon 공격 속도. [%]</summary>
    AttackSpeed,
    /// <summary>리로딩 시간. [%]</summary>
    ReloadTime,
    /// <summary>무기의 탄 수. [수치]</summary>
    MaxBullet_Disable,
    /// <summary>총알 명중 시 횟수 만큼 중첩사격. [횟수]</summary>
    ResonateBulletByBulletHit,
    /// <summary>탄 수량 %만큼 추가 사격. [%]</summary>
    AddBulletPercent,
    /// <summary>
    /// _Disable members stay declared. Deleting one renumbers every member after it and breaks
    /// stored values.
    /// </summary>
    WeakPoint_Disable,
    /// <summary>Weapon 관통력. [수치]</summary>
    PenetratingPower_Disable,
    /// <summary>Weapon 속도. [수치]</summary>
    BulletSpeed_Disable,
    /// <summary>Weapon 사거리. [수치]</summary>
    BulletRange,
    /// <summary>
    /// Keep this pair in place. Removing both would shift Accuracy from 30 to 28.
    /// </summary>
    ThroughWallAble_Disable,
    ThroughEnemyCount_Disable,
    /// <summary>Dash 기본 필요 게이지. [수치]</summary>
    DefaultGauge_Disable,
    /// <summary>Dash 추가 필요 게이지. [수치]</summary>
    IncreaseGauge_Disable,
    /// <summary>어퍼 시 게이지 소요량 감소. [수치]</summary>
    DecreaseGauge_Disable,
    /// <summary>정확성 절대값. 높을수록 정확함. [수치]</summary>
    Accuracy,
    /// <summary>정확성 비율. 높을수록 정확함. [%]</summary>
    AccuracyAbsolute,
    AccuracyStability_Disable,
    WeaponRangeDamage_Disable,
    WeaponRangeRadius_Disable,
    AccelSpeed_Disable,
    /// <summary>
    /// MoveSpeed is 36 here but 31 in ItemAffect. Casting between the two enums by number
    /// mismatches.
    /// </summary>
    MoveSpeed,
    SitMultiplier_Disable,
    UpwardPower_Disable,
    UpwardCount_Disable,
    UpwardTime_Disable,
    UpwardCoolTime_Disable,
    UpwardDynamicAbsoluteCoolTime_Disable,
    UpwardDynamicRatioCoolTime_Disable,
    UpwardRangeDamage_Disable,
    UpwardRangeRadius_Disable,
    DashPower_Disable,
    DashCount_Disable,
    DashCoolTime_Disable,
    DashDynamicAbsoluteCoolTime_Disable,
    DashDynamicRatioCoolTime_Disable,
    DashRangeDamage_Disable,
    DashRangeRadius_Disable,
    ShieldBuffIncrement_Disable,
    ShieldKnockBackIncrement_Disable,
    ShieldDistance_Disable,
    ShieldCount_Disable,
    ShieldCoolTime_Disable,
    ShieldDynamicAbsoluteCoolTime_Disable,
    ShieldDynamicRatioCoolTime_Disable,
    ShieldScale_Disable,
    ShieldHoldTime_Disable,
    ShieldRatio_Disable,
    /// <summary>모든 소유 공격계열 장비의 수치값 제한</summary>
    LimitAttack,
    /// <summary>모든 소유 이동계열 장비의 수치값 제한</summary>
    LimitMove_Disable,
    /// <summary>모든 소유 어퍼 장비의 수치값 제한</summary>
    LimitUpward_Disable,
    /// <summary>모든 소유 대쉬 장비의 수치값 제한</summary>
    LimitDash,
    /// <summary>모든 소유 보호막 장비의 수치값 제한</summary>
    LimitShield_Disable,
    /// <summary>캐릭터가 좌우로 움직일 때 게이지 감소 제한 해제, 좌우 움직임으로 Shield Speed 기능 발동</summary>
    AddHorizontalPower,
    /// <summary>캐릭터가 상하로 움직일 때 게이지 감소 제한 해제, 상하 움직임으로 Shield Speed 기능 발동</summary>
    AddVerticalPower,
    /// <summary>
    /// This is the last member. Append new entries after it so earlier numbers stay unchanged.
    /// </summary>
    CameraDistance
}
