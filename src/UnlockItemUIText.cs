/*
 * Points a localized text at the entry for an unlocked item. FrameItem and SkillItem use the index
 * itself as the key in their own tables; EquipmentItem and StatusItem translate it to a key in the
 * shop title table. Frame and skill calls throw at or above 6 and 12, and equipment and status
 * calls throw outside 0-4 and 0-2.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class UnlockItemUIText : MonoBehaviour
{
    [SerializeField] private LocalizeStringEvent text;

    //프레임 6개
    public void FrameItem(int _index)
    {
        if (_index >= 6)
        {
            throw new System.Exception("매개변수가 범위를 벗어남 : " + _index.ToString());
        }

        // StringReference is an object, so setting the table and key through this local changes
        // the event's own reference.
        var tempTable = text.StringReference;
        tempTable.TableReference = "Frame_Title";
        tempTable.TableEntryReference = _index.ToString();

    }

    //스킬 12개
    public void SkillItem(int _index)
    {
        if (_index >= 12)
        {
            throw new System.Exception("매개변수가 범위를 벗어남 : " + _index.ToString());
        }

        text.StringReference.TableReference = "Inven_SkillName";
        text.StringReference.TableEntryReference = _index.ToString();


    }

    //장비 5개
    public void EquipmentItem(int _index)
    {
        int tableIndex;
        // Keys do not follow index order: 0-2 map to 5-7 and 3-4 stay 3-4, so EquipmentItem(1)
        // selects entry "6".
        switch (_index)
        {
            case 0:
                tableIndex = 5;
                break;
            case 1:
                tableIndex = 6;
                break;
            case 2:
                tableIndex = 7;
                break;
            case 3:
                tableIndex = 3;
                break;
            case 4:
                tableIndex = 4;
                break;
            default:
                throw new System.Exception("잘못된 매개변수 : " + _index.ToString());
        }

        text.StringReference.TableReference = "ShopItem_Title";
        text.StringReference.TableEntryReference = tableIndex.ToString();
    }

    //스테이터스 3개
    public void StatusItem(int _index)
    {
        int tableIndex;
        // Continues the shop table keys after the equipment ones: 0, 1 and 2 become 8, 9 and 10.
        switch (_index)
        {
            case 0:
                tableIndex = 8;
                break;
            case 1:
                tableIndex = 9;
                break;
            case 2:
                tableIndex = 10;
                break;
            default:
                throw new System.Exception("잘못된 매개변수 : " + _index.ToString());
        }

        text.StringReference.TableReference = "ShopItem_Title";
        text.StringReference.TableEntryReference = tableIndex.ToString();
    }


}
