/// <summary>
/// DashData에서 사용하는 대쉬의 타입 열거체.
/// </summary>
public enum DashType
{
    /// <summary>Rigidboy.AddForce로 순간적으로 힘을 가함.</summary>
    Physics,
    /// <summary>Transform.position으로 대시.</summary>
    Position,
    /// <summary>y축 Transform.position, x축 Rigidboy.AddForce</summary>
    Teleport,
    /// <summary>일시적으로 가속함.</summary>
    IncreaseSpeed,
    /// <summary>대시 시 어퍼 사용 횟수 n배 증가.</summary>
    UpwardCountPlus,
    /// <summary>대시 시 일시적으로 무게 변경.</summary>
    MassChange
}

/// <summary>
/// Without [Serializable], Unity does not show or save this struct as a field.
/// </summary>
public struct DataStatForGrowth
{
    public float bonusHpPerStage;
    public float bonusArmorPerStage;
    public float bonusDmgPerStage;
    public float bonusRstPerStage;

    /// <summary>
    /// The level threshold is kept as a float, like the per-stage bonuses.
    /// </summary>
    public float minLevelForStartingGrow;
}
