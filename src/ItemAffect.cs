/// <summary>
/// 아이템(버프 아이템)에 추가할 수 있는 능력치를 구분하기 위한 열거체.
/// </summary>
public enum ItemAffect
{
    /// <summary>피해 경감 임시 배수 활성화 시간. [초]</summary>
    ResistanceActivate,
    /// <summary>피해 경감 배수. [%]</summary>
    Resistance,
    /// <summary>방어력 수치. [수치]</summary>
    Defense,
    /// <summary>최대 HP 수치 증가. [수치]</summary>
    PlusHP,
    /// <summary>최대 HP 자체 수치값 변경. [수치]</summary>
    AbsoluteHP,
    /// <summary>피해 받을 시 실드 자동 회복 시간 감소. [초]</summary>
    DamagedBuff,
    /// <summary>피해 받을 시 실드 자동 회복 시간 증가. [초]</summary>
    DamagedDebuff,
    /// <summary>DynamicBarrier 증가 시 도달가능한 최소한의 값 제한. [초]</summary>
    LimitLeastBarrier,
    /// <summary>실드 시간 증가. [초]</summary>
    DynamicBarrier,
    /// <summary>실드 시간 회복 배율. [%] </summary>
    AmplifyBarrier,
    /// <summary>실드 시간 감소 배율. [%]</summary>
    DecreaseBarrier,
    /// <summary>총알 발사 속도 저하. [수치]</summary>
    LinerDrag,
    /// <summary>
    /// Kept in place. Removing it would renumber every later member, for example AttackPower from
    /// 13 to 12.
    /// </summary>
    KnockBack_Disable,
    /// <summary>Weapon 공격력. [%]</summary>
    AttackPower,
    /// <summary>Weapon 공격 속도. [%]</summary>
    AttackSpeed,
    /// <summary>리로딩 시간. [%]</summary>
    ReloadTime,
    /// <summary>무기의 탄 수. [수치]</summary>
    MaxBullet,
    WeakPoint_Disable,
    /// <summary>Weapon 관통력. [수치]</summary>
    PenetratingPower,
    /// <summary>Weapon 속도. [수치]</summary>
    BulletSpeed,
    /// <summary>Weapon 사거리. [수치]</summary>
    BulletRange,
    ThroughWallAble_Disable,
    ThroughEnemyCount_Disable,
    /// <summary>Dash 기본 필요 게이지. [수치]</summary>
    DefaultGauge_Disable,
    /// <summary>Dash 추가 필요 게이지. [수치]</summary>
    IncreaseGauge_Disable,
    /// <summary>어퍼 시 게이지 소요량 감소. [수치]</summary>
    DecreaseGauge_Disable,
    /// <summary>정확성 비율. 높을수록 정확함. [%]</summary>
    Accuracy_Disable,
    AccuracyStability_Disable,
    WeaponRangeDamage_Disable,
    WeaponRangeRadius_Disable,
    AccelSpeed,
    /// <summary>
    /// MoveSpeed is 31 here but 36 in EquipAffect. Never convert between the two enums by number.
    /// </summary>
    MoveSpeed,
    SitMultiplier_Disable,
    UpwardPower,
    UpwardCount,
    UpwardTime_Disable,
    UpwardCoolTime_Disable,
    UpwardDynamicAbsoluteCoolTime_Disable,
    UpwardDynamicRatioCoolTime_Disable,
    UpwardRangeDamage_Disable,
    UpwardRangeRadius_Disable,
    DashPower,
    DashCount,
    DashCoolTime,
    DashDynamicAbsoluteCoolTime_Disable,
    DashDynamicRatioCoolTime_Disable,
    DashRangeDamage_Disable,
    DashRangeRadius_Disable,
    ShieldBuffIncrement_Disable,
    ShieldKnockBackIncrement_Disable,
    ShieldDistance_Disable,
    ShieldCount,
    ShieldCoolTime,
    ShieldDynamicAbsoluteCoolTime,
    ShieldDynamicRatioCoolTime_Disable,
    ShieldScale,
    ShieldHoldTime,
    ShieldRatio,
    /// <summary>모든 공격계열 장비 수치 제한</summary>
    LimitAttack,
    /// <summary>모든 이동계열 장비 수치 제한</summary>
    LimitMove,
    /// <summary>모든 이동계열 장비 수치 제한</summary>
    LimitUpward,
    /// <summary>모든 이동계열 장비 수치 제한</summary>
    LimitDash,
    /// <summary>모든 이동계열 장비 수치 제한</summary>
    LimitShield,
    /// <summary>
    /// Members from here to the end have no counterpart in EquipAffect.
    /// </summary>
    ObjectToPlayerPosition,
    LimitHealthPotion,
    LimitBarrierPotion,
    Potion_HealthToBarrier,
    Potion_BarrierToHealth,
    DynamicHealthByEnemyDamaged,
    DynamicChangeBuffTimer,
    /// <summary>
    /// This is the last member. Append new entries after it so stored numbers stay valid.
    /// </summary>
    HealingRate
}
