/// <summary>
/// 몬스터의 레벨 시스템을 위한 InterfaceLevel
/// </summary>
public interface IMobLevelStat
{
    /// <summary>
    /// 몬스터의 레벨을 설정.
    /// </summary>
    /// <param name="_refStat">몬스터들의 최대체력을 제공한 객체</param>
    public void MobHPInitialzation(MobLevelStatCollect _refStat);
}
