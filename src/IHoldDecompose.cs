/// <summary>
/// 분해가 필요한 인터페이스 정보 사용
/// 모든 몬스터와 보스 등 전투적 요소가 다 적용됨
/// (분해기능을 각각 전부 적용해야 함으로 인터페이스 상속을 통해 멤버함수 사용)
/// </summary>
public interface IHoldDecompose
{
    /// <summary>
    /// Both get and set are required, so every implementer must expose a writable flag.
    /// </summary>
    public bool GetDecompose { get; set; }
    public void HoldDecompose();
}
