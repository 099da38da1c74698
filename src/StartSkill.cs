/// <summary>
/// Mirrors StartFrame, but unlocked slots read from the "Inven_SkillName" and "Inven_SkillInfo"
/// tables. Locked slots fall back to the base "Etc" entries. The base calls InputTitle and
/// InputInfo on open and after each slot step.
/// </summary>
public class StartSkill : ChangeStartItemUI
{
    public override void AvailableEquipment(int _itemIndex, bool _setActive)
    {
        base.AvailableEquipment(_itemIndex, _setActive);
    }

    public override void InputTitle()
    {
        // 해금 상태가 아니면 아무런 정보도 없이 표기(Close)
        if (acquisitionStatus[currentSlotNum] == false) base.InputTitle();
        else
        {
            titleLocalizeStringEvent.StringReference.TableReference = "Inven_SkillName";
            // The entry is keyed by slot number, which the base wraps within 0 and the image count
            // minus one.
            titleLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
            subTitleLocalizeStringEvent.StringReference.TableReference = "Inven_SkillName";
            subTitleLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
        }
    }
    public override void InputInfo()
    {
        // 해금 상태가 아니면 아무런 정보도 없이 표기 
        if (acquisitionStatus[currentSlotNum] == false) base.InputInfo();
        else
        {
            infoLocalizeStringEvent.StringReference.TableReference = "Inven_SkillInfo";
            // For example, unlocked slot 3 shows entry "3" of the "Inven_SkillInfo" table.
            infoLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
        }
    }
}
