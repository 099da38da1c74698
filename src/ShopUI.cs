using TMPro;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Shop window with exactly three offers; all arrays and loops are fixed to three.
/// </summary>
public class ShopUI : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField] GameObject[] slot = new GameObject[3]; // 세 가지 옵션중 선택할 수량
    [SerializeField] Image[] slotImage = new Image[3];
    [SerializeField] TextMeshProUGUI[] slotTitle = new TextMeshProUGUI[3];
    [SerializeField] TextMeshProUGUI[] slotInfo = new TextMeshProUGUI[3];
    [SerializeField] TextMeshProUGUI[] slotItemPrice = new TextMeshProUGUI[3];
    [SerializeField] Sprite[] itemImage;
    AddressableGoldNPCSpawner spawner;

    [Header("WhenSoldOut")]
    [SerializeField] Sprite[] caseSprite_Item;
    [SerializeField] Sprite[] caseSprite_Title;
    [SerializeField] Sprite[] caseSprite_Info;
    [SerializeField] Sprite[] brightSprite_Item;
    [SerializeField] Sprite[] brightSprite_Title;

    [Header("Data")]
    [SerializeField] int[] currentItemIndex = new int[3]; // 현재 아이템의 인덱스 번호

    /// <summary>
    /// 상점 UI 끄기 또는 키기
    /// </summary>
    /// <param name="_setActive"></param>
    public void OnOffUI(bool _setActive)
    {
        // 다른 UI가 이미 활성화 되고 있을 경우
        // 함수 실행 중지 시킴 
        if (SingletonBehaviour<UIManager>.Instance.OptionIsActive == true) return;

        // 다른 UI들과 중첩되어 활성화되지 않도록 제어
        SingletonBehaviour<UIManager>.Instance.RunningOtherUI = _setActive;

        // 이외 다른 UI가 없을 경우에는 해당 활성화 또는 비활성화 시키는 작업 진행. 
        transform.GetChild(0).gameObject.SetActive(_setActive);

        if (_setActive == true)
        {
            SingletonBehaviour<InputManager>.Instance.EnableInputKey(false);
            // The open and close sounds always play, even when the panel was already in that
            // state.
            SingletonBehaviour<UIManager>.Instance.shopUIOpenSound.Play();
        }
        else
        {
            // 캐릭터 조작도 재활성화 
            SingletonBehaviour<InputManager>.Instance.EnableInputKey(true);
            SingletonBehaviour<UIManager>.Instance.shopUICloseSound.Play();
        }
    }

    /// <summary>
    /// 스포너로부터 모종의 상점에서 판매 중인 정보를 제공 
    /// 이미지, 텍스트(언어), 가격 등 입력하기 
    /// </summary>
    public void DataInput(int[] _itemIndex, int[] _itemValue, bool[] _shopSoldOut)
    {
        // Sold-out visuals are applied first; after that, only the slots with a valid index get
        // new images and text.
        StartSetting(_shopSoldOut);

        // 입력 초기화 
        // 어느 상점에서 어느 아이템을 가지고 있는지. 매칭 표시
        for (int a = 0; a < 3; a++)
        {
            // Stores -1 for sold-out slots as well; SelectedSlotItemIndex can return it, but
            // InteractionSlot checks isSoldOut first.
            currentItemIndex[a] = _itemIndex[a];
            // Prices are written for all three slots, including sold-out ones.
            slotItemPrice[a].text = _itemValue[a].ToString();
        }

        // 이미지 및 텍스트 적용하기
        ItemImageInput(_itemIndex);
        ItemTitleInput(_itemIndex);
        ItemInfoInput(_itemIndex);
    }

    /// <summary>
    /// 스포너 캐싱해오기
    /// </summary>
    /// <param name="_spawner"></param>
    public void SetSpawner(AddressableGoldNPCSpawner _spawner)
    {
        spawner = _spawner;
    }

    /// <summary>
    /// 아이템 이미지 입력하기 
    /// </summary>
    /// <param name="_itemIndex"></param>
    private void ItemImageInput(int[] _itemIndex)
    {
        // -1은 데이터 넘어오는 과정에서 판매완료인 경우 제외시켜둠
        for (int a = 0; a < 3; a++)
        {
            // -1 marks a sold-out slot, which keeps its previous sprite and is not reactivated.
            // Any other value must be a valid index into itemImage.
            if (_itemIndex[a] != -1)
            {
                slotImage[a].gameObject.SetActive(true);
                slotImage[a].sprite = itemImage[_itemIndex[a]];
            }
        }
    }

    /// <summary>
    /// 아이템 이름 입력하기 
    /// </summary>
    /// <param name="_itemIndex"></param>
    private void ItemTitleInput(int[] _itemIndex)
    {
        // -1은 데이터 넘어오는 과정에서 판매완료인 경우 제외시켜둠
        for (int a = 0; a < 3; a++)
        {
            if (_itemIndex[a] != -1)
            {
                // Table entry keys are the item index as a string, the same key used for the
                // image.
                slotTitle[a].GetComponent<LocalizeStringEvent>().StringReference.TableReference = "ShopItem_Title";
                slotTitle[a].GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemIndex[a].ToString();
            }
        }
    }

    /// <summary>
    /// 아이템 정보 입력하기 
    /// </summary>
    /// <param name="_itemIndex"></param>
    private void ItemInfoInput(int[] _itemIndex)
    {
        // -1은 데이터 넘어오는 과정에서 판매완료인 경우 제외시켜둠
        for (int a = 0; a < 3; a++)
        {
            if (_itemIndex[a] != -1)
            {
                slotInfo[a].GetComponent<LocalizeStringEvent>().StringReference.TableReference = "ShopItem_Content";
                slotInfo[a].GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _itemIndex[a].ToString();
            }
        }
    }

    /// <summary>
    /// 세 개의 옵션 중 하나의 슬롯을 선택 시 
    /// </summary>
    /// <param name="_slotNum"></param>
    public void InteractionSlot(int _slotNum)
    {
        // 품절 상태가 아님 
        if (slot[_slotNum].GetComponent<ShopUISlotAnim>().isSoldOut == false)
        {
            // 보유 골드 충분 시
            // 구매 완료
            // 보유골드 차감 
            // 인벤토리로 획득한 아이템 넘기기 
            if (spawner.BuyItem(SelectedSlotItemIndex(_slotNum)) == true)
            {
                // 품절 상태로 변경 
                SoldOutState(_slotNum, 0);
                // The state changes only when BuyItem returns true; a failed purchase leaves the
                // slot as it is.
                slot[_slotNum].GetComponent<ShopUISlotAnim>().SoldOutAnim(true, true);

                Debug.Log(SelectedSlotItemIndex(_slotNum) + " 번 아이템을 선택");
            }
        }
    }

    /// <summary>
    /// 선택한 슬롯에 해당하는 아이템 인덱스 번호를 반환 
    /// </summary>
    /// <param name="_slotNum"></param>
    /// <returns></returns>
    private int SelectedSlotItemIndex(int _slotNum)
    {
        return currentItemIndex[_slotNum];
    }

    /// <summary>
    /// 아이템이 있었으나 없어지게 되었을 때 또는 최초 0번 상점 UI 활성화 시(NPC와 소통 시) 
    /// 0 : 상품을 구매했음  1 : 상품 판매 대기중
    /// </summary>
    /// <param name="_slotNum"></param>
    /// <param name="_onOff"></param>
    private void SoldOutState(int _slotNum, int _onOff)
    {
        // 이미지 및 텍스트들의 화면 표시는 0 상태이기 때문에 비활성화 시키지 않음
        // PNG 파일 교체함과 동시에 품절 상태임을 표기함.
        Image _TexImg = slot[_slotNum].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
        // Depends on the slot hierarchy: child 0/0 holds the item, name and info frames in that
        // order, each with its inner image at child 0.
        Image _TexInner = _TexImg.transform.GetChild(0).GetComponent<Image>();

        Image _NameImg = slot[_slotNum].transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>();
        Image _NameInner = _NameImg.transform.GetChild(0).GetComponent<Image>();

        Image _InfoImg = slot[_slotNum].transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Image>();

        // Index 0 is the sold-out sprite and index 1 is the normal sprite, so every case and
        // bright array needs at least two entries.
        _TexImg.sprite = brightSprite_Item[_onOff];
        _TexInner.sprite = caseSprite_Item[_onOff];
        _NameImg.sprite = brightSprite_Title[_onOff];
        _NameInner.sprite = caseSprite_Title[_onOff];
        _InfoImg.sprite = caseSprite_Info[_onOff];

        if (_onOff > 0) // 일반 상태
        {
            slotTitle[_slotNum].color = Vector4.one;
            slotInfo[_slotNum].color = Vector4.one;
            slotItemPrice[_slotNum].color = Vector4.one;
            slotImage[_slotNum].color = Vector4.one;
        }
        else // 품절 상태
        {
            // Sold-out text and the item image are dimmed to 40 percent alpha.
            slotTitle[_slotNum].color = new Vector4(1, 1, 1, 0.4f);
            slotInfo[_slotNum].color = new Vector4(1, 1, 1, 0.4f);
            slotItemPrice[_slotNum].color = new Vector4(1, 1, 1, 0.4f);
            slotImage[_slotNum].color = new Vector4(1, 1, 1, 0.4f);
        }
    }

    /// <summary>
    /// 최초에 전체 슬롯을 표시한 상태로 가지고 있지만 조건에 따라 품절된 아이템들이 존재함. 
    /// 최초 구축 시 해당 아이템이 존재하는지 검사 후 UI를 표시할건지 숨길건지 검사후 보여줌. 
    /// </summary>
    /// <param name="_itemIndex"></param>
    private void StartSetting(bool[] _itemIndex)
    {
        // true means in stock. Each slot gets the matching sprites and anim flags, so stale
        // sold-out visuals from the last shop are cleared.
        for (int a = 0; a < 3; a++)
        {
            // 재고 없음, 판매 완료
            if (_itemIndex[a] == false)
            {
                SoldOutState(a, 0);
                slot[a].GetComponent<ShopUISlotAnim>().SoldOutAnim(true, false);
            }
            // 재고 존재, 판매 대기중
            else
            {
                SoldOutState(a, 1);
                slot[a].GetComponent<ShopUISlotAnim>().SoldOutAnim(false, true);
            }
        }
    }
}
