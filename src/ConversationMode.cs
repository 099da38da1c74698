/// <summary>
/// 대화(NPC) 시스템 요청 정보 열거체
/// </summary>
public enum ConversationMode
{
    /// <summary>
    /// None is 0, which is what an unassigned ConversationMode field holds.
    /// </summary>
    None,
    ShopMode,
    StageTwoMode,
    StartNpcMode,
    SignMode,
    Teleport
}
