/// <summary>
/// Reuses the SelectStartOjectUI slot carousel unchanged and adds no members.
/// </summary>
public class SelectStartSkillUI : SelectStartOjectUI
{
}
