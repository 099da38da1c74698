/// <summary>
/// 정보를 가져오기 위한 테이블(Collection) 타입 열거체.
/// </summary>
public enum Collection
{
    /// <summary>무기 테이블</summary>
    Weapon,
    /// <summary>어퍼 테이블</summary>
    Upward,
    /// <summary>대시 테이블</summary>
    Dash,
    /// <summary>실드 테이블</summary>
    Shield,
    /// <summary>골격 테이블(보유능력)</summary>
    Frame,
    /// <summary>스킬(강화도) 테이블</summary>
    Skill,
    /// <summary>아이템 테이블</summary>
    Item,
    /// <summary>현재 상태 테이블</summary>
    Status,
    /// <summary>NPC 테이블</summary>
    NPC,
    /// <summary>몬스터 테이블</summary>
    Monster,
    /// <summary>보스 테이블</summary>
    Boss,
    /// <summary>서신 테이블</summary>
    Record
}
