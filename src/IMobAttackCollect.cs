using System.Collections;

/// <summary>
/// 몬스터의 공격 정보가 저장된 데이터관에서 상속
/// 범위의 형태가 무슨 형태이든 공격 공통패턴을 갖도록 함
/// </summary>
public interface IMobAttackCollect
{
    /// <summary>
    /// AttackRun returns an IEnumerator, so it can span frames when run with StartCoroutine.
    /// </summary>
    public IEnumerator AttackRun();

    /// <summary>
    /// 공격이 성공했는지 체크
    /// </summary>
    public bool isSuccess();

    /// <summary>
    /// 공격 실패 확률 이벤트 체크
    /// </summary>
    /// <returns></returns>
    public bool CheckCondition();

    /// <summary>
    /// 공격 준비 상태인지 확인
    /// </summary>
    /// <returns></returns>
    public bool isReady();
}
