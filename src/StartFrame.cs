/// <summary>
/// Fills in the text hooks of ChangeStartItemUI for its items. The base calls InputTitle and
/// InputInfo when the UI opens and after each left/right step. Unlocked slots show entries from the
/// "Frame_Title" and "Frame_Info" tables, while locked slots keep the base "Etc" entries.
/// </summary>
public class StartFrame : ChangeStartItemUI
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
            titleLocalizeStringEvent.StringReference.TableReference = "Frame_Title";
            // The entry key is the slot number, so slot 2 unlocked reads entry "2".
            titleLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
            subTitleLocalizeStringEvent.StringReference.TableReference = "Frame_Title";
            // The title and subtitle show the same entry.
            subTitleLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
        }
    }
    public override void InputInfo()
    {
        // 해금 상태가 아니면 아무런 정보도 없이 표기 
        if (acquisitionStatus[currentSlotNum] == false) base.InputInfo();
        else
        {
            infoLocalizeStringEvent.StringReference.TableReference = "Frame_Info";
            infoLocalizeStringEvent.StringReference.TableEntryReference = currentSlotNum.ToString();
        }
    }
}
