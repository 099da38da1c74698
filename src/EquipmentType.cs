/// <summary>
/// 해당 스크립트를 부착한 클래스의 타입을 분류해 둔 열거형. 조건 판단할 때 사용함.
/// </summary>
public enum EquipmentType
{
    /// <summary>
    /// 무기
    /// </summary>
    WeaponDevice,

    /// <summary>
    /// 숏 점프
    /// </summary>
    UpwardDevice,

    /// <summary>
    /// 대시
    /// </summary>
    DashDevice,

    /// <summary>
    /// 실드 점프
    /// </summary>
    ShieldDevice
}
