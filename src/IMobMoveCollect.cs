using System.Collections;

/// <summary>
/// 몬스터의 공격 정보가 저장된 데이터관에서 상속
/// 범위의 형태가 무슨 형태이든 공격 공통패턴을 갖도록 함
/// </summary>
public interface IMobMoveCollect
{
    /// <summary>
    /// Both movements return IEnumerator and advance only when driven, for example by
    /// StartCoroutine.
    /// </summary>
    public IEnumerator UniformVelocityMovement();

    public IEnumerator AccelerationMovement();
}
