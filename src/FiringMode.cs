/// <summary>
/// 발사 방식.
/// </summary>
public enum FiringMode
{
    /// <summary>영구 자동 발사.</summary>
    Auto,
    /// <summary>단발.</summary>
    SemiAuto,
    /// <summary>충전 후 발사.</summary>
    Charging,
    /// <summary>충전 후 즉발.</summary>
    FullCharging,
    /// <summary>충전 후 즉발, 충전시간 * 2만큼 유지해야 계속 발사 가능.</summary>
    FullChargingAuto,
    /// <summary>n발의 총알을 가지고 충전 후 발사, 소진 시 재장전.</summary>
    ReloadCharging
}
