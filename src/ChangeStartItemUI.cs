using DG.Tweening;
using TMPro;
using UnityEngine.Localization.Components;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for the start-item panels; subclasses pick the localization tables once an item is
/// unlocked, and the base shows the generic "Etc" entries.
/// </summary>
public class ChangeStartItemUI : MonoBehaviour
{
    [Header("Script")]
    [SerializeField] FrameSelector frameSelector;
    [SerializeField] SkillSelector skillSelector;

    [Header("Cashing")]
    [SerializeField] EquipmentImage itemImage;
    [SerializeField] Image itemSlot;
    [SerializeField] TextMeshProUGUI title;
    [SerializeField] GameObject equipBtn;

    [Header("Shader")]
    [SerializeField] Material mat;

    [Header("Localization")]
    [SerializeField] public LocalizeStringEvent titleLocalizeStringEvent;
    [SerializeField] public LocalizeStringEvent subTitleLocalizeStringEvent;
    [SerializeField] public LocalizeStringEvent infoLocalizeStringEvent;

    [Header("Data")]
    [SerializeField] public int currentSlotNum;
    /// <summary>
    /// true가 획득한 상태.
    /// </summary>
    [SerializeField] public bool[] acquisitionStatus;

    /// <summary>
    /// 아이템의 수량을 반환.
    /// </summary>
    public int GetItemLength => itemImage.image.Length;

    private void Awake()
    {
        // 초기화 수량 정하기
        acquisitionStatus = new bool[itemImage.image.Length];

        // 가운데 이미지 살랑 살랑 애니메이션 플레이
        MainMoving();
    }

    private void Update()
    {
        EscapeBtn_TurnOffUI();
    }
    private void OnDisable()
    {
        // Kills the looping bob tween so it does not keep running while the panel is hidden.
        itemSlot.transform.DOKill();
    }

    /// <summary>
    /// ESC를 누르면 UI 끄기
    /// </summary>
    private void EscapeBtn_TurnOffUI()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Child 0 is the visible panel; Escape only closes it when it is open.
            if (transform.GetChild(0).gameObject.activeSelf == true) OnOffUI(false);
        }
    }

    /// <summary>
    /// UI 끄기/키기
    /// </summary>
    /// <param name="_setActive"></param>
    public void OnOffUI(bool _setActive)
    {
        // Nothing opens or closes while the options screen is active.
        if (SingletonBehaviour<UIManager>.Instance.OptionIsActive == true) return;

        SingletonBehaviour<UIManager>.Instance.RunningOtherUI = _setActive;

        transform.GetChild(0).gameObject.SetActive(_setActive);
        // Player input is turned off while the panel is open and back on when it closes.
        SingletonBehaviour<InputManager>.Instance.EnableInputKey(!_setActive);

        if (_setActive == true)
        {
            // Reopening always starts from slot 0, so its sprite and lock state are set from
            // acquisitionStatus[0] without running the swap animation.
            currentSlotNum = 0;
            itemSlot.sprite = itemImage.image[0];

            if (acquisitionStatus[0] == true)
            {
                itemSlot.material = null;
                equipBtn.SetActive(true);
            }
            else
            {
                itemSlot.material = mat;
                equipBtn.SetActive(false);
            }

            InputTitle();
            InputInfo();
        }
        else
        {
            // Closing cancels any pending frame and skill choice before all equipment is switched
            // on again.
            frameSelector.CancelSelect();
            skillSelector.CancelSkill();

            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);
        }
    }

    /// <summary>
    /// 해당 아이템 장착
    /// </summary>
    public void EquipItem()
    {
        Debug.Log(currentSlotNum + "번 아이템을 장착.");
        OnOffUI(false);
    }

    /// <summary>
    /// 아이템 이미지에서 새로운 아이템 이미지로 이미지 교체 애니메이션을 실행하는 버튼.
    /// </summary>
    /// <param name="_isLeft"></param>
    public void ImageChangeBtn(bool _isLeft)
    {
        if (_isLeft == true)
        {
            // Wraps both ways, so with 4 items, left from 0 goes to 3 and right from 3 goes to 0.
            if (currentSlotNum <= 0) currentSlotNum = itemImage.image.Length - 1;
            else currentSlotNum--;
        }
        else
        {
            if (currentSlotNum >= itemImage.image.Length - 1) currentSlotNum = 0;
            else currentSlotNum++;
        }

        ImageChangeAnim();
        InputTitle();
        InputInfo();
    }

    /// <summary>
    /// 아이템 슬롯이 살랑살랑 
    /// </summary>
    void MainMoving()
    {
        // Infinite yoyo loop of 15 units; MainMovingStop must kill it before any other position
        // tween on the slot.
        itemSlot.GetComponent<RectTransform>().DOAnchorPosY(15f, 1f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// 아이템 슬롯이 살랑살랑 멈추기.
    /// </summary>
    void MainMovingStop()
    {
        itemSlot.transform.DOKill();
    }

    /// <summary>
    /// 아이템 이미지에서 새로운 아이템 이미지로 이미지 교체 애니메이션.
    /// </summary>
    void ImageChangeAnim()
    {
        // 이미지 살랑 살랑 멈추기
        MainMovingStop();

        // 이미지 텍스트 사용 안함.
        title.color = Vector4.zero;

        // 아이템 슬롯 이미지 올라감,  투명화
        itemSlot.GetComponent<RectTransform>().DOAnchorPosY(100f, 0.1f).SetEase(Ease.Linear);
        // The sprite and lock state only change while the slot is fully faded out, after 0.1
        // seconds.
        itemSlot.DOFade(0f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            itemSlot.sprite = itemImage.image[currentSlotNum];

            if (acquisitionStatus[currentSlotNum] == true)
            {
                itemSlot.material = null;
                equipBtn.SetActive(true);
            }
            else
            {
                itemSlot.material = mat;
                equipBtn.SetActive(false);
            }

            // 아이템 슬롯 원상 복귀
            itemSlot.DOFade(1f, 0.1f).SetEase(Ease.Linear);
            // Bobbing restarts only after the slot is back at y 0, so the loop always starts from
            // the same base position.
            itemSlot.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // 이미지 텍스트 사용.
                title.color = Vector4.one;

                // 애니메이션 후에 포지션 세팅
                itemSlot.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemSlot.GetComponent<RectTransform>().anchoredPosition.x, 0f);

                // 이미지 살랑 살랑 재생
                MainMoving();
            });
        });
    }

    /// <summary>
    /// 아이템을 얻어 착용(장착) 가능하다면 실행하는 메서드.
    /// </summary>
    /// <param name="_itemIndex"></param>
    /// <param name="_setActive"></param>
    public virtual void AvailableEquipment(int _itemIndex, bool _setActive)
    {
        // No bounds check; _itemIndex must be below GetItemLength. The animation runs even if the
        // index is not the shown slot.
        acquisitionStatus[_itemIndex] = _setActive;
        ImageChangeAnim();
    }

    /// <summary>
    /// 어떤 타이틀을 입력해야 하는지 다루는 메서드
    /// </summary>
    public virtual void InputTitle()
    {
        // Locked or default view: "Etc/None" fills both title fields.
        titleLocalizeStringEvent.StringReference.TableReference = "Etc";
        titleLocalizeStringEvent.StringReference.TableEntryReference = "None";
        subTitleLocalizeStringEvent.StringReference.TableReference = "Etc";
        subTitleLocalizeStringEvent.StringReference.TableEntryReference = "None";
    }

    /// <summary>
    /// 어떤 설명을 입력해야 하는지 다루는 메서드
    /// </summary>
    public virtual void InputInfo()
    {
        infoLocalizeStringEvent.StringReference.TableReference = "Etc";
        infoLocalizeStringEvent.StringReference.TableEntryReference = "Close";
    }
}
