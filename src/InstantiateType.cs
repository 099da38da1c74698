/// <summary>
/// 출력 방식
/// </summary>
public enum InstantiateType
{
    /// <summary>
    /// None is 0, the value of any unassigned InstantiateType field.
    /// </summary>
    None,
    Random,
    InOrder
}
