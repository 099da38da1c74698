using UnityEngine;

/// <summary>
/// 정보를 가져오기 위한 테이블(Footwork) 타입 열거체.
/// </summary>
public enum MobFootGroup
{
    /// <summary>
    /// 지상 발붙임 형태
    /// </summary>
    onFoot,
    /// <summary>
    /// 공중 비행 형태
    /// </summary>
    onWing,
    /// <summary>
    /// 마테리얼 체인지로만 인식하게할 경우
    /// </summary>
    onSpirit,
    /// <summary>
    /// 부착 일때
    /// </summary>
    Stuck,
    /// <summary>
    /// 경직 상태
    /// </summary>
    Stiff
}
