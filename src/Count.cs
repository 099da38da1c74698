/// <summary>
/// 통계를 위해 카운팅을 요구하는 기능들 관리(DataManager에서 저장).
/// </summary>
public enum Count
{
    /// <summary>
    /// 쓰러짐 횟수 카운트
    /// </summary>
    DeathCount,
    /// <summary>
    /// 죄악의 보스 처치 카운트
    /// </summary>
    SinBossKillCount,
    /// <summary>
    /// 게임 내용을 시작한 인트로 시작 카운트
    /// </summary>
    Intro
}
