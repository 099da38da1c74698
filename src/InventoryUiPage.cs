/*
 * Runs the inventory window. Child 0 is the visible panel, and a set of page tabs is switched by
 * tab buttons, arrow buttons, or the left/right page actions that Update reads from InputManager
 * every frame. Opening is refused while the option menu is up or another UI is running. When the
 * window opens, it plays a sound, enables the InternalUI action map, disables equipment abilities
 * and turns off game input; closing reverses these and hides the item text. Page changes wrap
 * around, restyle every title and show only the chosen tab. titleText and titleUnderLineImage are
 * looped over pageTab's length, so they need at least as many entries.
 */
using UnityEngine;

public class InventoryUiPage : MonoBehaviour
{
    #region Inspector

    [Header("Cashing")]
    [SerializeField] private GameObject[] titleText;
    [SerializeField] private GameObject[] titleUnderLineImage;
    [SerializeField] private GameObject[] pageTab;
    [SerializeField] private GameObject itemTextGO;

    [Header("Data")]
    [SerializeField] private int currentPage;

    [Header("Setting")]
    [SerializeField] private KeyCode leftMoveKey = KeyCode.Q;
    [SerializeField] private KeyCode rightMoveKey = KeyCode.E;

    #endregion
    #region Property

    public int inventoryPage => currentPage;

    #endregion
    #region LifeCycle

    /// <summary>
    /// Turns off the InternalUI map when this object is disabled. The null check skips this when no
    /// InputManager instance exists.
    /// </summary>
    private void OnDisable()
    {
        if (SingletonBehaviour<InputManager>.Instance != null)
            SingletonBehaviour<InputManager>.Instance.GetInput.InternalUI.Disable();
    }

    /// <summary>
    /// Runs while this component is enabled even if the child panel is hidden, so the page actions
    /// can change currentPage while the window is closed.
    /// </summary>
    private void Update()
    {
        if (SingletonBehaviour<InputManager>.Instance.LeftPageAction.triggered is true)
            InventoryMove(leftMoveKey);

        if (SingletonBehaviour<InputManager>.Instance.RightPageAction.triggered is true)
            InventoryMove(rightMoveKey);

        if (SingletonBehaviour<InputManager>.Instance.EquipmentAction.triggered is true)
            OnOffInventoryUI(!transform.GetChild(0).gameObject.activeSelf);
    }

    #endregion
    #region OnOff

    public void OnOffInventoryUI(bool _setActive)
    {
        // Checked for both opening and closing, so while the option menu is active, even a close
        // request does nothing.
        if (SingletonBehaviour<UIManager>.Instance.OptionIsActive is true)
            return;

        if (_setActive is true)
        {
            // Returns before any sound, input or ability change, so a refused open leaves every
            // state as it was.
            if (SingletonBehaviour<UIManager>.Instance.RunningOtherUI is true)
                return;

            SingletonBehaviour<UIManager>.Instance.commonUIOpenSound.Play();
            SingletonBehaviour<InputManager>.Instance.GetInput.InternalUI.Enable();

            // 어빌리티 비활성화
            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(false);
        }
        else
        {
            SingletonBehaviour<UIManager>.Instance.commonUICloseSound.Play();
            SingletonBehaviour<InputManager>.Instance.GetInput.InternalUI.Disable();

            SingletonBehaviour<EquipmentManager>.Instance.Ability.AllEquipmentEnabled(true);

            itemTextGO.SetActive(false);
        }

        // Game input is switched after the RunningOtherUI check, so a refused open leaves it alone.
        SingletonBehaviour<InputManager>.Instance.EnableInputKey(!_setActive);
        // Child 0 is the panel itself; its active state is what Update reads to decide between
        // opening and closing.
        transform.GetChild(0).gameObject.SetActive(_setActive);
    }

    #endregion
    #region Buttons

    /// <summary>
    /// 선택 탭에 맞게 인벤토리 움직이기
    /// </summary>
    /// <param name="_pageIndex"></param>
    public void Btn_Tab_InventoryMove(int _pageIndex)
    {
        // No range check: _pageIndex must be a valid index into all three arrays.
        currentPage = _pageIndex;
        TitleSelect(currentPage);
        PageSelect(currentPage);
    }

    public void Btn_Arrow_InventoryMove(bool _isLeft)
    {
        if (_isLeft is true)
            InventoryMove(leftMoveKey);
        else if (_isLeft is false)
            InventoryMove(rightMoveKey);
    }

    /// <summary>
    /// 인벤토리 탭 변화
    /// </summary>
    /// <param name="_keycode"></param>
    private void InventoryMove(KeyCode _keycode)
    {
        // Q버튼 눌렀을 경우 : 왼쪽
        if (_keycode == leftMoveKey)
        {
            // Example with 3 tabs: moving left from 0 gives 2, and moving right from 2 gives 0.
            if (currentPage == 0)
                currentPage = pageTab.Length - 1;
            else
                currentPage--;
        }
        // E버튼 눌렀을 경우 : 오른쪽
        else if (_keycode == rightMoveKey)
        {
            if (currentPage == pageTab.Length - 1)
                currentPage = 0;
            else
                currentPage++;
        }

        // These run even if the key matched neither branch, which only reapplies the current page.
        TitleSelect(currentPage);
        PageSelect(currentPage);
    }

    /// <summary>
    /// 수치에 맞는 탭 색상 변화
    /// </summary>
    /// <param name="_pageIndex"></param>
    private void TitleSelect(int _pageIndex)
    {
        // 초기화
        TitleReset();

        // 문구 하얀색으로 활성화
        titleText[_pageIndex].GetComponent<TMPro.TextMeshProUGUI>().color = Vector4.one;
        // 밑줄 활성화
        titleUnderLineImage[_pageIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// 탭 텍스트 및 밑줄 이미지 원상복구
    /// </summary>
    private void TitleReset()
    {
        // Bounded by pageTab.Length, not by the lengths of the two title arrays.
        for (int i = 0; i < pageTab.Length; i++)
        {
            // 문구 연회색으로 활성화
            titleText[i].GetComponent<TMPro.TextMeshProUGUI>().color = new Vector4(1f, 1f, 1f, .6f);
            // 밑줄 비활성화
            titleUnderLineImage[i].gameObject.SetActive(false);
        }
    }

    private void PageSelect(int _pageIndex)
    {
        // Plays on every page change, including keyboard moves and re-selecting the same tab.
        SingletonBehaviour<UIManager>.Instance.pointerClickSound.Play();

        // 초기화
        PageReset();

        pageTab[_pageIndex].gameObject.SetActive(true);
    }

    private void PageReset()
    {
        for (int i = 0; i < pageTab.Length; i++)
            pageTab[i].gameObject.SetActive(false);
    }

    #endregion
}
