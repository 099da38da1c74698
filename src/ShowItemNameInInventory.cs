/*
 * Shows an item's localized name and description in a shared tooltip object while the pointer is
 * over this inventory cell. On enter, the tooltip is activated, placed beside the cell on a side
 * chosen from the cell's sibling index, and its two text fields are pointed at entries keyed by
 * itemID. On exit, it is only hidden. The sibling index is read once in Start.
 */
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.EventSystems;

public class ShowItemNameInInventory : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region Inspector

    [SerializeField] private GameObject textGO;
    [SerializeField] private GameObject itemTitle;
    [SerializeField] private GameObject itemInfo;

    #endregion
    #region Interface

    public void OnPointerEnter(PointerEventData eventData)
    {
        TurnOnOff(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TurnOnOff(false);
    }

    #endregion
    #region LifeCycle

    /// <summary>
    /// Used as the entry key in both tables; the default -1 gives the key "-1".
    /// </summary>
    public int itemID = -1;
    [SerializeField] private int itemChildCount = -1;

    private void Start()
    {
        // Read once, so later reordering of siblings does not change the tooltip side.
        itemChildCount = transform.GetSiblingIndex();
    }

    #endregion
    #region TurnOnOff

    private void TurnOnOff(bool _setActive)
    {
        textGO.SetActive(_setActive);

        if (_setActive)
        {
            TransformSetting();

            // 번역기능
            itemTitle.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableReference = "Equipment_Item";
            itemTitle.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference = itemID.ToString();
            itemInfo.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableReference = "Equipment_ItemInfo";
            itemInfo.GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.TableEntryReference = itemID.ToString();
        }
    }

    /// <summary>
    /// 출력될 텍스트의 위치를 세팅해주는 기능
    /// </summary>
    private void TransformSetting()
    {
        // 1열 처리
        if (itemChildCount - ((itemChildCount / 11) * 11) < 7)
            PanelRightSetting();
        // 1열 이외 처리
        else
            PanelLeftSetting();
    }

    private void PanelRightSetting()
    {
        // 위치 설정
        textGO.transform.localPosition = transform.localPosition;
        // 가로사이즈의 절반만큼 이동
        textGO.transform.localPosition += new Vector3(GetComponent<RectTransform>().sizeDelta.x * .5f, GetComponent<RectTransform>().sizeDelta.y * .5f, 0);
        // pivot 변경
        textGO.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
    }

    private void PanelLeftSetting()
    {
        // 위치 설정
        textGO.transform.localPosition = transform.localPosition;
        // 가로사이즈의 절반만큼 이동
        textGO.transform.localPosition += new Vector3(-(GetComponent<RectTransform>().sizeDelta.x * .5f), GetComponent<RectTransform>().sizeDelta.y * .5f, 0);
        // pivot 변경
        textGO.GetComponent<RectTransform>().pivot = Vector2.one;
    }

    #endregion
}
