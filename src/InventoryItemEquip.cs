/*
 * Keeps an inventory list of item ID and count pairs and mirrors it onto the children of
 * itemSlotParents, one slot per entry in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using TMPro;

public class InventoryItemEquip : MonoBehaviour
{
    #region ~~ 00_Cashing ~~
    [Header("Cashing")]
    [SerializeField] private Transform itemSlotParents;
    [SerializeField] private EquipmentImage itemImage;
    #endregion

    #region ~~ 01_Data ~~
    [System.Serializable]
    public class ItemInfo
    {
        public int id;
        public int num;
    }

    [SerializeField]
    private List<ItemInfo> item;
    #endregion

    /// <summary>
    /// Sets, not adds, the count for an ID: an existing {id 3, num 5} pushed with (3, 2) becomes 2,
    /// and (3, 0) removes the entry. A new ID with count 0 throws, as does an ID outside
    /// itemImage.image or a negative count.
    /// </summary>
    public void ItemPush(int _itemId, int _num)
    {
        if (_itemId >= itemImage.image.Length || _itemId < 0)
        { throw new System.Exception("찾을 수 없는 아이템 이미지"); }

        if (_num < 0) { throw new System.Exception("잘못된 값 (_new 변수는 0미만일 수가 없다.)"); }

        for(int i = 0; i < item.Count; i++)
        {
            if (item[i].id == _itemId)
            {
                item[i].num = _num;

                if(_num == 0) { ItemDel(i); }
                ImageRefresh();
                return;
            }
        }


        if (_num == 0) { throw new System.Exception("새로운 아이템 0개를 추가할 수가 없다. 매개변수에 0을 넣는 행위는 아이템을 삭제하는 것."); }

        item.Add(new ItemInfo { id = _itemId, num = _num });
        ImageRefresh();
    }


    private void ItemDel(int _listIndex) {
        item.RemoveAt(_listIndex);
    }

    #region ~~ ImageRefresh ~~
    /// <summary>
    /// Slot i shows list entry i; each slot needs the image at child 0/0, the count text at child
    /// 2/1 and a ShowItemNameInInventory component, and there must be at least as many slots as
    /// items.
    /// </summary>
    private void ImageRefresh()
    {
        TurnOffAllItemSlotsUI();

        for(int i = 0; i < item.Count;i++)
        {
            itemSlotParents.GetChild(i).gameObject.SetActive(true);

            itemSlotParents.GetChild(i).GetChild(0).GetChild(0).GetComponent<Image>().sprite = itemImage.image[item[i].id];
            itemSlotParents.GetChild(i).GetChild(2).GetChild(1).GetComponent<TextMeshProUGUI>().text = item[i].num.ToString();
            itemSlotParents.GetChild(i).GetComponent<ShowItemNameInInventory>().itemID = item[i].id;
        }
    }

    private void TurnOffAllItemSlotsUI()
    {
        for (int i = 0; i < itemSlotParents.childCount; i++)
        {
            itemSlotParents.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion
}
