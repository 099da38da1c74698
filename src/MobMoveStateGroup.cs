using UnityEngine;

/// <summary>
/// 정보를 가져오기 위한 테이블(Repertoire) 타입 열거체.
/// </summary>
public enum MobMoveStateGroup
{
    /// <summary>
    /// 평상시 갖는 기본상태
    /// </summary>
    General,
    /// <summary>
    /// 점프(올라갈 때)
    /// </summary>
    Jump,
    /// <summary>
    /// 추락(내려갈 때)
    /// </summary>
    Fall,
    /// <summary>
    /// 추적(플레이어를 향한 타겟지향)
    /// </summary>
    Track,
    /// <summary>
    /// 정지(움직임 정지)
    /// </summary>
    Stop,
    /// <summary>
    /// 탐색(타겟 지향이되 무작위 랜덤성을 배제한 무빙)
    /// </summary>
    Random,
    /// <summary>
    /// 도약(순간이동)
    /// </summary>
    Leap
}
