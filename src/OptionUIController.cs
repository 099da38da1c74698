/*
 * Drives an options menu with four concerns: tab paging, screen mode and resolution, language, and
 * volume display. Tabs are parallel arrays of panels and underbars, and currentTab selects the one
 * pair left active. Resolutions are filtered into myResolutions, shown in the dropdown in the same
 * order, and applied through resolutionNum together with the fullScreenBtn flag. Language changes
 * cycle an index, update the label at once, and run a guarded coroutine that switches the locale
 * and stores the choice in PlayerPrefs. Awake needs its order: the dropdown list must be built
 * before RefreshBtn, whose apply step reads myResolutions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;

public class OptionUIController : MonoBehaviour
{
    [Header("CommonUI")]
    [SerializeField] private GameObject optionUI;
    [SerializeField] private GameObject controlTab_KeyChange_Cover;
    [SerializeField] private GameObject[] titleUnderbar;
    [SerializeField] private GameObject[] panel;
    private int currentTab;

    [Header("FullScreenBtn")]
    [SerializeField] private GameObject fullScreenBtnUI;
    [SerializeField] private bool fullScreenBtn;

    [Header("ScreenMode")]
    [SerializeField] private TMP_Dropdown dropdown;
    /// <summary>
    /// Holds only the resolutions that pass the PickingScreenSize filter. Its indices line up with
    /// the dropdown option indices.
    /// </summary>
    private List<Resolution> myResolutions = new List<Resolution>();
    [SerializeField] private int resolutionNum;

   [SerializeField] private int languageType;
   [SerializeField] private TextMeshProUGUI languageTMP;
   [Header("Language")]
   [SerializeField] private string[] languageText = new string[] { "Kr", "English" };
   /// <summary>
   /// Set while ChangeLangueRoutine is running. The arrow buttons ignore input during that time, so
   /// two locale switches cannot overlap.
   /// </summary>
   [SerializeField] private bool isLanguageChanging;

    [Header("Volume")]
    [SerializeField] private Slider totalVolumeSlider;
    [SerializeField] private Slider effectVolumeSlider;
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private TextMeshProUGUI totalVolumeTMP;
    [SerializeField] private TextMeshProUGUI effectVolumeTMP;
    [SerializeField] private TextMeshProUGUI musicVolumeTMP;

    [Header("Sound")]
    [SerializeField] private AudioController ClickSound;

    private void Awake()
    {
        RefreshVolume(); //OptionMenu Canvas 초기 생성시 볼륨을 갱신시킨다


        // 만약 preference로 연결해 임시 저장된 값이 없다면 최대 width해상도를 선택한 풀스크린으로 초기에 정해준다
        // 임시 저장된 값이 있다면 함수를 불러오지 않는다.
        if (PlayerPrefs.GetInt("lastResoulution") <= 0)
        {
            // Any value above zero marks first-run setup as done, so this branch runs at most once
            // per stored preferences.
            PlayerPrefs.SetInt("lastResoulution", 1);
            Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, FullScreenMode.FullScreenWindow, Screen.resolutions[Screen.resolutions.Length - 1].refreshRate);
            // myResolutions is still empty at this point, so the apply step inside
            // Btn_RefeshFullScreenBtn returns early. The SetResolution call above is the one that
            // takes effect.
            fullScreenBtn = true; Btn_RefeshFullScreenBtn();
        }

        // Clearing first keeps a rebuilt list from sitting beside options already set on the
        // dropdown.
        dropdown.options.Clear();
        PickingScreenSize();
        dropdown.RefreshShownValue();
        RefreshBtn();
        LanguageTextRefresh();
    }
    private void Update()
    {
        TitleTab_KeyboardMovement();
    }
    private void OnDestroy()
    {
        //Common
        optionUI = null;

        for (int i = 0; i < titleUnderbar.Length; i++)
        {
            titleUnderbar[i] = null;
        }
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i] = null;
        }

        //FullscreenBtn
        fullScreenBtnUI = null;

        //ScreenMode
        dropdown = null;
        myResolutions.Clear();
        myResolutions = null;

        //Language
        languageText = null;
        languageTMP = null;

        //Volume
        totalVolumeSlider = null;
        effectVolumeSlider = null;
        musicVolumeSlider = null;
        totalVolumeTMP = null;
        effectVolumeTMP = null;
        musicVolumeTMP = null;

        //Sound
        ClickSound = null;
    }
    public void TitleTab_KeyboardMovement()
    {
        // 작동 중인 UI 안에서 KeyChange를 침범하면 안되므로 return 명령을 넣는다
        if (controlTab_KeyChange_Cover.activeSelf)
            return;
        //좌 버튼이 작동했을 때
        if (Input.GetKeyDown(KeyCode.Q) && gameObject.transform.GetChild(0).gameObject.activeSelf)
        {
            ClickSound.Play();
            Btn_LeftBtn();
        }
        //우 버튼이 작동했을 때
        if (Input.GetKeyDown(KeyCode.E) && gameObject.transform.GetChild(0).gameObject.activeSelf)
        {
            ClickSound.Play();
            Btn_RightBtn();
        }
    }
    // Title Tab 안에서 원하는 곳으로 건너띌 수 있는 번튼 기능
    public void Btn_Interaction_TitleTab(int _num)
    {
        currentTab = _num;
        // The loop bound is panel.Length, so titleUnderbar must have at least that many entries.
        for(int i= 0; panel.Length > i; i++)
        {
            titleUnderbar[i].SetActive(false);
            panel[i].SetActive(false);
        }
        titleUnderbar[_num].SetActive(true);
        panel[_num].SetActive(true);

    }
    // Title Tab 안에서 좌/우측으로 전환할 수 있는 버튼 기능
    public void Btn_LeftBtn()
    {
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
            titleUnderbar[i].SetActive(false);
        }
        // Wraps to the last tab. With 3 panels, tab 0 moves to tab 2.
        if (currentTab == 0)
        {
            currentTab = panel.Length - 1;
        }
        else
        {
            currentTab -= 1;
        }
        panel[currentTab].SetActive(true);
        titleUnderbar[currentTab].SetActive(true);
    }
    public void Btn_RightBtn()
    {
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
            titleUnderbar[i].SetActive(false);
        }
        // Wraps to the first tab. With 3 panels, tab 2 moves to tab 0.
        if (currentTab >= panel.Length - 1)
        {
            currentTab = 0;
        }
        else
        {
            currentTab += 1;
        }
        panel[currentTab].SetActive(true);
        titleUnderbar[currentTab].SetActive(true);
    }
    // 옵션창 키고 끄기 기능
    public void OnOffUI(bool _setActive)
    {
        // Pauses game time and disables InputManager keys while the menu is open, and restores
        // both when it closes.
        if (_setActive == true)
            Time.timeScale = 0;
        else if (_setActive == false)
            Time.timeScale = 1;

        optionUI.SetActive(_setActive);
        SingletonBehaviour<InputManager>.Instance.EnableInputKey(!_setActive);
    }
    /// <summary>
    /// Only toggles visibility. It leaves timeScale and input untouched.
    /// </summary>
    public void OnOffUI_MainMenuVersion(bool _setActive)
    {
        optionUI.SetActive(_setActive);
    }
    // 메인메뉴로 돌아가기
    public void Btn_QuitToMenu()
    {
        Time.timeScale = 1;
    }
    // 게임 종료
    public void Btn_QuitToDesktop()
    {
        Time.timeScale = 1;
        Application.Quit();
    }
    // FullScreen 버튼 기능
    public void Btn_RefeshFullScreenBtn()
    {
        fullScreenBtnUI.SetActive(fullScreenBtn);
        ApplyButton_ApplyBtn();
    }
    // FullScreen 버튼을 클릭했을 경우 전체화면 여부를 전환한다
    public void Btn_OnOffFullScreenBtn()
    {
        // Flips the flag and then reapplies the current resolution with the matching mode.
        fullScreenBtn = !fullScreenBtn;

        fullScreenBtnUI.SetActive(fullScreenBtn);
        ApplyButton_ApplyBtn();
    }
    // DropDown에서 선택된 해상도 번호를 적용한다.
    public void CurrentListNumApply_DropDownBtn(int x)
    {
        // Because dropdown options and myResolutions share order, the dropdown index can address
        // the list directly.
        resolutionNum = x;
        ApplyButton_ApplyBtn();
    }
    // 전체화면과 창모드 여부를 파악하여 UI 활성화 여부를 정한다.
    private void RefreshBtn()
    {
        //bool로 창모드와 전체화면 여부를 파악
        bool tempCheckFullScreen = Screen.fullScreen;
        // Reads the actual screen state so the button matches it, then reapplies the resolution.
        fullScreenBtn = tempCheckFullScreen;
        //전체화면 여부에 따른 돋보기버튼 활성화 여부를 파악
        Btn_RefeshFullScreenBtn();
    }

    // 전체화면 버튼을 껐다 켰다 했을 때 전체화면 아니면 창모드를 결정하는 역할
    private FullScreenMode SelectedScreenMode()
    {
        bool wantToFullscreen = fullScreenBtn;
        if (wantToFullscreen == true)
        {
            return FullScreenMode.FullScreenWindow;
        }
        else if (wantToFullscreen == false)
        {
            return FullScreenMode.Windowed;
        }
        else
        {
            throw new System.Exception("잘못된 bool 값이 전달됨");
        }
    }
    // FullScreen 버튼 혹은 DropDown 버튼에 비례하여 최종적으로 채택된 ScreenMode에 맞는 해상도를 반영해주는 것
    public void ApplyButton_ApplyBtn()
    {
        // Rejects an out-of-range index, including any index while the list is empty. Example:
        // with 5 entries, 5 is rejected and 4 is accepted.
        if (resolutionNum < 0 || resolutionNum >= myResolutions.Count)
            return;

        Screen.SetResolution(myResolutions[resolutionNum].width, myResolutions[resolutionNum].height, SelectedScreenMode(), myResolutions[resolutionNum].refreshRate);
        // Caps the frame rate at the chosen entry's refresh rate. For a 60 Hz entry, that is 60
        // fps.
        Application.targetFrameRate = myResolutions[resolutionNum].refreshRate;
    }
    // DropDown에서 선택된 항목에 적용하고자 하는 해상도에 맞는 width와 hegiht 값들로만 골라 최종적으로 채택한다
    private void PickingScreenSize()
    {
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            // Keeps only entries at least 800 wide with a refresh rate of 50 Hz or more. A
            // 640-wide entry or a 30 Hz entry is dropped.
            if (Screen.resolutions[i].width >= 800 && Screen.resolutions[i].refreshRate >= 50f)
                myResolutions.Add(Screen.resolutions[i]);
        }
        PutlistValueIntoDropdownOption();
    }
    // DropDown에서 선택된 항목에 위에서 골라진 List값들을 DropDown 버튼에 원하는 텍스트로 채움
    private void PutlistValueIntoDropdownOption()
    {
        // 리스트의 해상도를 순서대로 DropDown 옵션에 추가하고 현재 해상도를 선택한다
        int i = 0;
        foreach (Resolution eachResolution in myResolutions)
        {
            TMP_Dropdown.OptionData newOptionData = new TMP_Dropdown.OptionData();
            // Produces labels such as "1920 x 1080  60hz".
            newOptionData.text = eachResolution.width.ToString() + " x " + eachResolution.height.ToString() + "  " + eachResolution.refreshRate + "hz";
            dropdown.options.Add(newOptionData);

            // Matches on width and height only. If several refresh rates share the current size,
            // the last one in the list ends up selected.
            if (eachResolution.width == Screen.width && eachResolution.height == Screen.height)
            {
                dropdown.value = i;
            }

            i++;
        }
    }
    public void Btn_LeftLanguageChange()
    {
        if (isLanguageChanging == true)
            return;

        // Wraps backward. With two entries in languageText, index 0 becomes 1.
        if (languageType == 0)
        {
            languageType = languageText.Length - 1;
        }
        else
        {
            languageType -= 1;
        }

        ChangeLanguage();
    }
    public void Btn_RightLanguageChange()
    {
        if (isLanguageChanging == true)
            return;

        // Wraps forward. With two entries, index 1 becomes 0.
        if (languageType == languageText.Length - 1)
        {
            languageType = 0;
        }
        else
        {
            languageType += 1;
        }

        ChangeLanguage();
    }
    private void ChangeLanguage()
    {
        // 임시 적용
        languageTMP.text = languageText[languageType];

        // 전체 적용
        StartCoroutine(ChangeLangueRoutine(languageType));
    }
    /// <summary>
    /// The locale index is used directly against AvailableLocales, so languageText order must match
    /// the locale order.
    /// </summary>
    private IEnumerator ChangeLangueRoutine(int _type)
    {
        isLanguageChanging = true;

        // Waits for localization to finish initializing, since the locale list may not be ready
        // before then.
        yield return LocalizationSettings.InitializationOperation;
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[_type];

        // 지난 플레이에서의 선택한 언어 전산 적용
        PlayerPrefs.SetInt("languagetype", _type);

        isLanguageChanging = false;
    }
    private void LanguageTextRefresh()
    {
        // 지난 플레이에서의 선택한 언어 전산 출력
        int CurrentType = PlayerPrefs.GetInt("languagetype");

        // 임시 적용
        languageTMP.text = languageText[CurrentType];
        languageType= CurrentType;
    }

    // 볼륨 전산 불러오기
    public void RefreshVolume()
    {
        // Each slider falls back to 1 when its key is absent, and otherwise loads the stored
        // value.
        if (!PlayerPrefs.HasKey("Master"))
            totalVolumeSlider.value = 1;
        else totalVolumeSlider.value = PlayerPrefs.GetFloat("Master");

        if (!PlayerPrefs.HasKey("UISFX"))
            effectVolumeSlider.value = 1;
        else effectVolumeSlider.value = PlayerPrefs.GetFloat("UISFX");

        if (!PlayerPrefs.HasKey("BGM"))
            musicVolumeSlider.value = 1;
        else musicVolumeSlider.value = PlayerPrefs.GetFloat("BGM");
    }
    // 볼륨 UI 과정 함수
    public void Sound_TotalVolume(float _currenVolume)
    {
        // Converts a 0–1 slider value to a whole percentage. For example, 0.754 becomes "75".
        totalVolumeTMP.text = Mathf.RoundToInt(_currenVolume * 100).ToString();
    }
    public void Sound_EffectVolume(float _currenVolume)
    {
        effectVolumeTMP.text = Mathf.RoundToInt(_currenVolume * 100).ToString();
    }
    public void Sound_MusicVolume(float _currenVolume)
    {
        musicVolumeTMP.text = Mathf.RoundToInt(_currenVolume * 100).ToString();
    }
}
