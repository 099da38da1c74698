/*
 * Drives one collection grid slot. It can run a looping pulse that scales the slot and fades a
 * child image. Stopping the pulse resets both and sets the slot's confirm flag to false through
 * GameManager, using its category and index. An unlocked slot can show or hide a shared details
 * panel, which Awake finds by walking up the hierarchy. Only Record slots open that panel and fill
 * it with text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectionSlot : MonoBehaviour
{
    #region 슬롯 타입

    /// <summary>
    /// Each value maps to the Collection category of the same name in
    /// SetFalse_ConfirmCollectionXML. Npc maps to Collection.NPC.
    /// </summary>
    public enum SlotType
    {
        Boss,
        Dash,
        Frame,
        Item,
        Monster,
        Npc,
        Record,
        Shield,
        Skill,
        Status,
        Upward,
        Weapon
    }

    #endregion

    #region 변수

    /// <summary>
    /// Gates OnOffInfoPanel: while false, the slot ignores both show and hide requests.
    /// </summary>
    public bool unlock = false;
    public SlotType slotType;
    /// <summary>
    /// Entry number within the slot's category. It is the key for the confirm flag and, as a
    /// string, the localization entry key.
    /// </summary>
    public int index;
    public CollectionMoreInfoPanel collectionMoreInfoPanel;

    #endregion

    #region 라이프 사이클 관련 함수

    private void Awake()
    {
        // Expects the details panel exactly seven parents above this slot. With any other nesting,
        // GetComponent finds nothing and later calls on the panel fail.
        collectionMoreInfoPanel = transform.parent.parent.parent.parent.parent.parent.parent.GetComponent<CollectionMoreInfoPanel>();
    }
    private void OnDestroy()
    {
        // Kills the looping tweens on the slot and on its highlight image (child 0, then its child
        // 2) so they stop with the object.
        transform.DOKill();
        transform.GetChild(0).GetChild(2).GetComponent<Image>().DOKill();
    }

    #endregion

    #region 애니메이션 관련 함수

    public void AnimPlay()
    {
        // Skips the pulse when the container three levels up is inactive. Only that object's own
        // active flag is checked.
        if (!transform.parent.parent.parent.gameObject.activeSelf)
            return;

        // Kills earlier tweens first so repeated calls don't stack several infinite loops on the
        // same targets.
        transform.DOKill();
        transform.GetChild(0).GetChild(2).GetComponent<Image>().DOKill();

        // Starts every pulse from scale 1 and a fully transparent white highlight.
        transform.localScale = Vector3.one;
        transform.GetChild(0).GetChild(2).GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);

        // Yoyo loops without end. Scale goes from 1 to 1.025 and back, and alpha goes from 0 to
        // 0.1 and back. Each half takes 0.8 seconds, so one full pulse lasts 1.6 seconds.
        transform.DOScale(new Vector3(1.025f, 1.025f, 1f), 0.8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        transform.GetChild(0).GetChild(2).GetComponent<Image>().DOFade(0.1f, 0.8f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    public void AnimStop()
    {
        transform.DOKill();
        transform.GetChild(0).GetChild(2).GetComponent<Image>().DOKill();

        transform.localScale = Vector3.one;
        transform.GetChild(0).GetChild(2).GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 0f);

        // Stopping is not only visual: it also writes false to GameManager for this category and
        // index.
        SetFalse_ConfirmCollectionXML();
    }

    #region 애니 중지1 : 데이터 셋

    /// <summary>
    /// Translates SlotType into the matching Collection value. A value with no case reaches default
    /// and changes nothing.
    /// </summary>
    private void SetFalse_ConfirmCollectionXML()
    {
        switch (slotType)
        {
            case SlotType.Boss:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Boss, index, false);
                break;
            case SlotType.Dash:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Dash, index, false);
                break;
            case SlotType.Frame:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Frame, index, false);
                break;
            case SlotType.Item:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Item, index, false);
                break;
            case SlotType.Monster:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Monster, index, false);
                break;
            case SlotType.Npc:
                GameManager.Instance.SetConfirmCollectionXML(Collection.NPC, index, false);
                break;
            case SlotType.Record:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Record, index, false);
                break;
            case SlotType.Shield:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Shield, index, false);
                break;
            case SlotType.Skill:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Skill, index, false);
                break;
            case SlotType.Status:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Status, index, false);
                break;
            case SlotType.Upward:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Upward, index, false);
                break;
            case SlotType.Weapon:
                GameManager.Instance.SetConfirmCollectionXML(Collection.Weapon, index, false);
                break;
            default:
                break;
        }
    }
    
    #endregion

    #endregion

    #region InfoPanel 컨트롤 관련 함수

    /// <summary>
    /// Showing goes through InputText, which opens the panel only for Record slots. Hiding closes
    /// it for any unlocked slot.
    /// </summary>
    public void OnOffInfoPanel(bool _setActive)
    {
        if (!unlock)
            return;

        if (_setActive)
        {
            InputText();
        }
        else
        {
            collectionMoreInfoPanel.OnOffUI(false);
        }
    }

    #region OnOffInfoPanel 학부 함수1 : 동적 텍스트 입력용 함수

    /// <summary>
    /// A Record slot opens the panel and then sets the title from the DocumentsName table and the
    /// body from Paper, both keyed by index. For example, index 3 reads entry "3" in each table.
    /// </summary>
    private void InputText()
    {
        switch (slotType)
        {
            case SlotType.Boss:
            case SlotType.Dash:
            case SlotType.Frame:
            case SlotType.Item:
            case SlotType.Monster:
            case SlotType.Npc:
                // These types leave the panel in whatever state it already has.
                break;
            case SlotType.Record:
                collectionMoreInfoPanel.OnOffUI(true);
                collectionMoreInfoPanel.InputTitleText("DocumentsName", index.ToString());
                collectionMoreInfoPanel.InputContentText("Paper", index.ToString());
                break;
            case SlotType.Shield:
            case SlotType.Skill:
            case SlotType.Status:
            case SlotType.Upward:
            case SlotType.Weapon:
            default:
                break;
        }
    }
    #endregion

    #endregion
}
