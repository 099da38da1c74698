using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// Five-slot carousel: slot[2] is the centre item, and slot 0 and slot 4 are the off-screen
/// neighbours.
/// </summary>
public class SelectStartOjectUI : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField] GameObject selectPanel;
    /// <summary>
    /// At least five slots are needed, because the movement and image code index slot[0] to slot[4]
    /// directly.
    /// </summary>
    [SerializeField] GameObject[] slot;
    [SerializeField] Sprite[] slotImage;
    [SerializeField] TextMeshProUGUI title;
    [SerializeField] TextMeshProUGUI infoTitle;
    [SerializeField] TextMeshProUGUI infoItemInfo;
    [SerializeField] GameObject infoPanel;
    Vector2[] startTransform;
    bool isPlaying;

    [Header("Setting")]
    [SerializeField] ObjectType objectType;
    // 해당 UI에 표시할 제목 이름. 프레임 or 스킬 
    string currentTitleName;
    // 해당 UI에 표시할 설명 이름. 프레임 or 스킬 
    string currentInfoName;

    /// <summary>
    /// UI 이동 속도
    /// </summary>
    [SerializeField] float m_UIMoveSpeed = 0.4f;

    [Header("Access from another script")]
    /// <summary>
    /// 현재 UI에서 표시되는 스타팅 아이템이 몇 번째 아이템인지
    /// </summary>
    [SerializeField] int currentItemIndex;

    private void Start()
    {
        StartSetting();
    }

    /// <summary>
    /// 초기화 메서드
    /// </summary>
    private void StartSetting()
    {
        if (objectType == ObjectType.Frame)
        {
            currentTitleName = "Frame_Title";
            currentInfoName = "Frame_Info";
        }
        else if (objectType == ObjectType.Skill)
        {
            currentTitleName = "Inven_SkillName";
            currentInfoName = "Inven_SkillInfo";
        }
        else
        {
            // A None type is rejected at start, so FindText always gets a valid table name.
            throw new System.Exception("잘못된 시작 아이템 설정");
        }

        // 슬롯의 수량만큼 할당
        startTransform = new Vector2[slot.Length];

        // 현재 아이템 인덱스를 0번부터 시작 
        currentItemIndex = 0;
        // The localized table entry key is the item index as a string, for example index 3 reads
        // entry "3".
        title.text = FindText(currentTitleName, currentItemIndex);

        for (int a = 0; a < slot.Length; a++)
        {
            // 시작 위치 초기화 
            startTransform[a] = slot[a].GetComponent<RectTransform>().anchoredPosition;
        }

        // 시작 시 슬롯에 표시할 이미지 변경 
        ChangeUIImage();

        title.text = FindText(currentTitleName, currentItemIndex);
        // 해당 설명 텍스트에 각국 언어 표기 입력하기
        infoTitle.text = FindText(currentTitleName, currentItemIndex);
        infoItemInfo.text = FindText(currentInfoName, currentItemIndex);
    }

    /// <summary>
    /// 기능선택 패널로 이동
    /// </summary>
    /// <param name="_onoff"></param>
    public void OnOffSelectPanel(bool _onoff)
    {
        selectPanel.SetActive(_onoff);
    }

    /// <summary>
    /// 설명 토글 버튼 
    /// </summary>
    public void OnOffInfoPanel()
    {
        infoPanel.SetActive(!infoPanel.activeSelf);

        // 해당 설명 텍스트에 각국 언어 표기 입력하기
        infoTitle.text = FindText(currentTitleName, currentItemIndex);
        infoItemInfo.text = FindText(currentInfoName, currentItemIndex);
    }

    /// <summary>
    /// 오른쪽으로 위치를 이동하는 버튼
    /// </summary>
    public void RightBtn()
    {
        // isPlaying blocks a second press until the slide finishes, so index changes cannot stack
        // up during a tween.
        if (isPlaying == false)
        {
            isPlaying = true;

            RightUIMovement();
        }
    }
    /// <summary>
    /// 왼쪽으로 위치를 이동하는 버튼
    /// </summary>
    public void LeftBtn()
    {
        if (isPlaying == false)
        {
            isPlaying = true;

            LeftUIMovement();
        }
    }

    /// <summary>
    /// UI가 우측으로 이동합니다. 
    /// </summary>
    void RightUIMovement()
    {
        // A right move slides slots 1 to 4 one position left; slot 0 is left where it is, because
        // it is reset anyway.
        slot[1].GetComponent<RectTransform>().DOAnchorPos(startTransform[0], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[2].GetComponent<RectTransform>().DOAnchorPos(startTransform[1], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[3].GetComponent<RectTransform>().DOAnchorPos(startTransform[2], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[4].GetComponent<RectTransform>().DOAnchorPos(startTransform[3], m_UIMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            // 위치 초기화 
            ResetUITransform();

            // When the tween ends, the slots snap back to their start positions and get new
            // sprites, which gives the look of endless scrolling.
            isPlaying = false;
            // The index change must come before ChangeUIImage, or the old neighbours would be
            // drawn.
            ChangeIndexNum(true);

            // 이미지 변경 
            ChangeUIImage();

            // 해당 제목에 각국 언어 표기 입력하기
            title.text = FindText(currentTitleName, currentItemIndex);
            // 해당 설명 텍스트에 각국 언어 표기 입력하기
            infoTitle.text = FindText(currentTitleName, currentItemIndex);
            infoItemInfo.text = FindText(currentInfoName, currentItemIndex);
        });
    }

    /// <summary>
    /// UI가 좌측으로 이동합니다. 
    /// </summary>
    void LeftUIMovement()
    {
        slot[0].GetComponent<RectTransform>().DOAnchorPos(startTransform[1], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[1].GetComponent<RectTransform>().DOAnchorPos(startTransform[2], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[2].GetComponent<RectTransform>().DOAnchorPos(startTransform[3], m_UIMoveSpeed).SetEase(Ease.Linear);
        slot[3].GetComponent<RectTransform>().DOAnchorPos(startTransform[4], m_UIMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            // 위치 초기화 
            ResetUITransform();

            isPlaying = false;
            ChangeIndexNum(false);

            // 이미지 변경 
            ChangeUIImage();

            // 해당 제목에 각국 언어 표기 입력하기
            title.text = FindText(currentTitleName, currentItemIndex); 
            // 해당 설명 텍스트에 각국 언어 표기 입력하기
            infoTitle.text = FindText(currentTitleName, currentItemIndex);
            infoItemInfo.text = FindText(currentInfoName, currentItemIndex);
        });
    }

    /// <summary>
    /// 타임라인 처럼 위치를 오브젝트가 순환하는 것처럼 보여지는게 아닌,
    /// 해당 오브젝트가 눈에 보이지 않게 된다면 위치를 초기화 시켜 참조하는 슬롯이 교체되는 방식이기에
    /// 다시 UI 위치를 이전 UI 위치로 되돌리는 초기화 작업이 필요한서 사용되는 메서드
    /// </summary>
    private void ResetUITransform()
    {
        for (int a = 0; a < slot.Length; a++)
        {
            // 시작 위치 초기화 
            slot[a].GetComponent<RectTransform>().anchoredPosition = startTransform[a];
        }
    }

    /// <summary>
    /// UI가 좌우 이동한 이후 증가(우측 이동) 또는 감소(좌측 이동) 시켜야 할 인덱스 번호를 계산하는 메서드
    /// </summary>
    /// <param name="_isRight"></param>
    private void ChangeIndexNum(bool _isRight)
    {
        // 우측 이동 시킬 경우 
        if (_isRight == true)
        {
            // Index wraps around: with 6 images, 5 plus 1 becomes 0, and 0 minus 1 becomes 5.
            currentItemIndex++;

            // 현재 갯수를 초과한 아이템 인덱스에 도달할 경우 
            if (currentItemIndex >= slotImage.Length)
            {
                currentItemIndex = 0;
            }
        }

        // 좌측 이동 시킬 경우 
        if (_isRight == false)
        {
            currentItemIndex--;

            // 초과로 적은 배열 수에 도달할 경우 
            if (currentItemIndex < 0)
            {
                currentItemIndex = slotImage.Length - 1;
            }
        }
    }

    /// <summary>
    /// UI에 표시되는 이미지를 교체하기 
    /// </summary>
    private void ChangeUIImage()
    {
        // The offsets reach two steps from the centre, and the wrap below corrects only one array
        // length. So at least two slot images are needed. With 5 images and index 0, the sprites
        // are 3, 4, 0, 1, 2.
        slot[0].GetComponent<Image>().sprite = slotImage[UIImageIndexArrangement(currentItemIndex - 2)];
        slot[1].GetComponent<Image>().sprite = slotImage[UIImageIndexArrangement(currentItemIndex - 1)];
        slot[2].GetComponent<Image>().sprite = slotImage[currentItemIndex];
        slot[3].GetComponent<Image>().sprite = slotImage[UIImageIndexArrangement(currentItemIndex + 1)];
        slot[4].GetComponent<Image>().sprite = slotImage[UIImageIndexArrangement(currentItemIndex + 2)];
    }

    /// <summary>
    /// UI에 표시해야 할 아이템 및 스킬 이미지 수량이 0번부터 시작인데 표시해야 될 인덱스 번호가 0보다 더 적을경우
    /// 또는 0보다 큰 상황에서도 표시해야 할 인덱스 번호가 배열의 수를 넘는 숫자가 될 경우 가장 우측에 해당하는 이미지
    /// 또는 가장 좌측에 있는 이미지를 마치 타임라인 처럼 순환시키기 위한 작업이 필요한만큼 필요한 연산 기능 및 매개변수 내용수정.
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    private int UIImageIndexArrangement(int _index)
    {
        // 0보다 적을 경우 
        if (_index < 0)
        {
            // With 5 images, -2 maps to 3.
            return _index + slotImage.Length;
        }
        // 배열보다 클 경우
        else if (_index >= slotImage.Length)
        {
            return _index - slotImage.Length;
        }

        // 해당 if 두가지에 해당 안 되는 경우 
        return _index;
    }

    /// <summary>
    /// 로컬라이제이션 내 텍스트 데이터 출력 내용 참조하기
    /// </summary>
    /// <param name="_ConversationNum"></param>
    /// <returns></returns>
    string FindText(string _ConversationNum, int _index)
    {
        // 텍스트를 출력하는 번호 
        string s_conversationNum = _ConversationNum;
        string s_plusNum = _index.ToString();
        Locale locale = LocalizationSettings.SelectedLocale;
        // The lookup is synchronous on the currently selected locale, so the text does not update
        // by itself if the language changes later.
        return LocalizationSettings.StringDatabase.GetLocalizedString(s_conversationNum, s_plusNum, locale);
    }

    // 어떤 타입을 참조할 것인가? 프레임? 또는 스킬? 타입매니저에서 관리하지 않고
    // 개별 스크립트에서 관리하는 스타팅 아이템 이미지 배열 형식
    private enum ObjectType { None, Frame, Skill }
}
