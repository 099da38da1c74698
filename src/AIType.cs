/// <summary>
/// PlayerInformation의 서브클래스 데이터를 찾아주기 위한 열거타입
/// </summary>
public enum AIType
{
    /// <summary>
    /// Members are numbered from 0 in this order, so reordering changes stored values.
    /// </summary>
    FacilityManagement,
    Shop
}
