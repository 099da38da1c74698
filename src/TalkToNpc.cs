/*
 * Runs an NPC dialogue window whose lines come from localization tables chosen by
 * ConversationMode. OnOffUI opens or closes the window and disables InputManager keys while it is
 * open. Opening types the first line, and each touch-panel click goes to NextText, which either
 * finishes the current line through SkipText or moves to the next index and types it with
 * PlayText. isPlaying tracks whether a line is being typed, and a looping sound coroutine kept in
 * textSoundCo runs during typing. Closing the shop, start-NPC or stage-two dialogue advances or
 * records currentProgress through GameManager saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;
using TMPro;
using DG.Tweening;
using System;
using System.Collections;

public class TalkToNpc : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField]
    private GameObject ui;//대화창 전체 UI
    [SerializeField]
    private TextMeshProUGUI text;//대화창 텍스트
    [SerializeField]
    private GameObject btnParent;
    [SerializeField]
    private GameObject talkBtn;//대화 버튼 
    [SerializeField]
    private GameObject shopBtn;//상점 버튼 
    /// <summary>
    /// Public, and hidden on every OnOffUI and PlayText call; no method here shows it.
    /// </summary>
    public GameObject shopRespawnBtn;
    [SerializeField]
    private GameObject teleportBtn;
    [SerializeField]
    private GameObject exitBtn;//종료 버튼 
    [SerializeField]
    private GameObject textFinishArrow;//대화 한뭉치 끝났을 때 넘어가는 화살표
    [SerializeField]
    private GameObject touchPanel;//t스킵 및 화살표 클릭 감지
    [SerializeField]
    private TextMeshProUGUI respawnMoneyTMP;//회수권(구)구매 가격
    [SerializeField]
    private TextMeshProUGUI teleportMoneyTMP;//회수권(신)구매 가격
    [Header("Image")]
    [SerializeField]
    private Sprite[] arrowImage;//파일
    [Header("value")]
    [SerializeField]
    private ConversationMode conversationMode;//현재 대화 모드
    /// <summary>
    /// Total seconds DOText takes to type one whole line, whatever its length.
    /// </summary>
    [SerializeField]
    private float textSpeed;//글자 출력 시간
    [SerializeField]
    private int currentIndex;//현재 대화 인덱스
    /// <summary>
    /// Set by PlayText and cleared by EndText; NextText uses it to choose between finishing the
    /// current line and advancing.
    /// </summary>
    private bool isPlaying;//텍스트 타이핑 중인지
    /// <summary>
    /// Holds only the most recently started TextSound coroutine, so each StopCoroutine here stops
    /// whichever one the field points to at that moment.
    /// </summary>
    private Coroutine textSoundCo;
    /// <summary>
    /// Cleared on every OnOffUI call, so a handler must be attached after the window opens for
    /// RespawnOnClick to run it.
    /// </summary>
    public Action respawnAction;
    /// <summary>
    /// Selects both the row of a maxLenght array and the first part of each table key, so it must
    /// be a valid index into the current mode's array whenever a line finishes or the panel is
    /// clicked.
    /// </summary>
    [SerializeField]
    private int currentProgress = -1;
    private readonly int[] maxLenght_shop = {9, 6, 5, 2, 2, 1, 1, 2, 2, 2};
    private readonly int[] maxLenght_start = {10, 22, 1, 1, 1, 1, 0, 1, 1, 0, 0, 1, 1, 1, 0, 2};
    private readonly int[] maxLenght_stageTwo = {16, 14};
    /// <summary>
    /// One element holding zero, so sign mode has one progress value, 0, whose only line is 0.
    /// </summary>
    private readonly int[] maxLenght_sign = new int[1];
    private readonly int[] maxLenght_teleport = { 2 };

    void OnDestroy()
    {
        respawnAction = null;
    }

    /// <summary>
    /// Write-only; lets other code set the progress before OnOffUI and FindText read it.
    /// </summary>
    public int SetProgress { set { currentProgress = value; } }

    /// <summary>
    /// Reports the dialogue root's own active flag, not whether it is active in the hierarchy.
    /// </summary>
    public bool UIEnabled { get { return ui.activeSelf; } }

    public void InputCurrentRespawnMoney(int _money)
    {
        respawnMoneyTMP.text = _money.ToString();
    }

    public void InputCurrentTeleportMoney(int _money)
    {
        teleportMoneyTMP.text = _money.ToString();
    }

    public void RespawnOnClick()
    {
        respawnAction?.Invoke();
    }


    /// <summary>
    /// Closes with the mode already in use, so that mode's close-time progress handling runs.
    /// </summary>
    public void Btn_TurnOffUI()
    {
        OnOffUI(false, conversationMode);
    }

    /// <summary>
    /// NPC 클릭하면 출력되어야 하는 것들이 다름
    /// </summary>
    /// <param name="_setActive">UI On, Off 여부</param>
    /// <param name="_conversationMode">몇번째 타입의 대사인지</param>
    public void OnOffUI(bool _setActive, ConversationMode _conversationMode)
    {
        // While the option screen is up, opening and closing both do nothing, including the
        // progress save on close.
        if(SingletonBehaviour<UIManager>.Instance.OptionIsActive) 
        {
            return;
        }
        

        // Every call first resets shared state and hides every button, so the window always starts
        // blank.
        SingletonBehaviour<UIManager>.Instance.RunningOtherUI = _setActive;
        respawnAction = null;
        conversationMode = _conversationMode;
        ui.SetActive(_setActive);
        text.text = null;
        btnParent.SetActive(false);
        talkBtn.SetActive(false);
        shopBtn.SetActive(false);
        shopRespawnBtn.SetActive(false);
        teleportBtn.SetActive(false);
        exitBtn.SetActive(false);

        // Keys are disabled while the window is open and enabled again on close, even on the
        // shop's early return below.
        SingletonBehaviour<InputManager>.Instance.EnableInputKey(!_setActive);//대화창 열면 인벤토리 키입력 막기

        if (_setActive)//UIOnOff 가 켜졌다
        {
            // This sound covers the first typed line; PlayText starts no other for non-shop modes,
            // and the shop greeting's tween stops it in its OnComplete or OnKill.
            textSoundCo = StartCoroutine(TextSound());
            textFinishArrow.GetComponent<Image>().sprite = arrowImage[0];
            currentIndex = 0;
            textFinishArrow.SetActive(false);
            switch (conversationMode)
            {
                case ConversationMode.ShopMode:
                    // The shop greeting is a separate table entry, outside the progress_index keys
                    // that FindText builds.
                    string firstText = LocalizationSettings.StringDatabase.GetLocalizedString((TableReference)"NPC_Convesation_Shop", (TableEntryReference)"shopstart");

                    text.DOText(firstText, textSpeed)
                        .OnComplete(() =>
                        {
                            StopCoroutine(textSoundCo);
                            btnParent.SetActive(true);
                        }).OnKill(() =>
                        {
                            StopCoroutine(textSoundCo);
                        });


                    // A returning player with progress above 0 keeps the greeting, sees btnParent
                    // with the talk, shop and exit buttons once it finishes, and has touch input
                    // off.
                    if (currentProgress > 0)//이미 NPC 대화를 완료한 유저라면
                    {
                        touchPanel.SetActive(false);
                        talkBtn.SetActive(true);
                        exitBtn.SetActive(true);
                        shopBtn.SetActive(true);
                    }
                    else//첫 대사
                    {
                        // Killing the greeting runs its OnKill, which stops the sound coroutine
                        // started above before PlayText stores a new one in textSoundCo.
                        text.DOKill();
                        PlayText();
                        touchPanel.SetActive(true);
                    }
                    break;
                case ConversationMode.StageTwoMode:
                    btnParent.SetActive(true);
                    PlayText();
                    touchPanel.SetActive(true);
                    break;
                case ConversationMode.StartNpcMode:
                    btnParent.SetActive(true);
                    PlayText();
                    touchPanel.SetActive(true);
                    break;
                case ConversationMode.SignMode:
                    btnParent.SetActive(true);
                    PlayText();
                    touchPanel.SetActive(true);
                    break;
                case ConversationMode.Teleport:
                    btnParent.SetActive(true);
                    PlayText();
                    touchPanel.SetActive(true);
                    break;
                default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
            }
        }
        else//UIOnOff가 꺼졌다
        {
            switch (conversationMode)
            {
                case ConversationMode.ShopMode:

                    // Closing while currentIndex is still 0, as from the shop buttons after the
                    // greeting, leaves progress unchanged and saves nothing.
                    if (currentIndex == 0)//게임에 처음 들어와 대화 출력이 처음 끝나서 출력이 실행되었다. 파일 필요 없음
                    {
                        return;
                    }
                    
                    // Progress moves up one step from 0, 1 or 2 and stops at 3; any other value is
                    // saved unchanged, so 2 becomes 3 and 3 stays 3.
                    switch(currentProgress)
                    {
                        case 0:
                            currentProgress = 1;
                            break;
                        case 1: 
                            currentProgress = 2; 
                            break;
                        case 2: 
                            currentProgress = 3; 
                        break;
                    }

                    SingletonBehaviour<GameManager>.Instance.SaveAIXMLFile(AIType.Shop, currentProgress);

                    break;
                case ConversationMode.StageTwoMode:

                    // Stage-two progress is not advanced here: progress 0 and 1 each set their own
                    // researcher flag, and other values save nothing.
                    switch(currentProgress)
                    {
                        case 0:
                            SingletonBehaviour<GameManager>.Instance.SaveResearcherXMLFile(Researcher.Stage, true);

                            break;
                        case 1: 
                            SingletonBehaviour<GameManager>.Instance.SaveResearcherXMLFile(Researcher.Boss, true);

                            break;
                    }
                    break;
                case ConversationMode.StartNpcMode:

                    // Same one-step advance as the shop, capped at 3, but saved under the facility
                    // type and with no index-0 exception.
                    switch(currentProgress)
                    {
                        case 0:
                            currentProgress = 1;
                            break;
                        case 1: 
                            currentProgress = 2; 
                            break;
                        case 2: 
                            currentProgress = 3; 
                        break;
                    }

                    SingletonBehaviour<GameManager>.Instance.SaveAIXMLFile(AIType.FacilityManagement, currentProgress);

                    break;
                // Sign and teleport dialogues keep no progress.
                case ConversationMode.SignMode:
                    break;
                case ConversationMode.Teleport:
                    break;
                default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
            }
        }
    }

    /// <summary>
    /// 대화창 버튼 누르면 실행
    /// 타이핑 시작
    /// </summary>
    public void PlayText()
    {
        // Later lines get their sound from NextText and other modes' first line from OnOffUI; the
        // shop's first line needs its own because the greeting's coroutine has already been
        // stopped.
        if(conversationMode == ConversationMode.ShopMode)
        {
            if(currentIndex == 0)
            {
                textSoundCo = StartCoroutine(TextSound());
            }
        }

        isPlaying = true;//doKill하면 안 출력된 EndText() 가 출력될 수도 있으므로 Onchange로 조작함. 버튼까지 막는 일은 없다
        text.text = null;
        talkBtn.SetActive(false);
        shopBtn.SetActive(false);
        exitBtn.SetActive(false);
        shopRespawnBtn.SetActive(false);
        textFinishArrow.SetActive(false);
        touchPanel.SetActive(true);
        // OnComplete runs only when typing finishes on its own; SkipText kills this tween and
        // performs the same end steps itself.
        text.DOText(FindText(currentProgress, currentIndex), textSpeed)
        .OnComplete(() => {
            EndText(currentProgress);

            switch(conversationMode)
            {
                case ConversationMode.ShopMode:
                    if (currentIndex == maxLenght_shop[currentProgress])
                    {
                        textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                    }
                    else
                    {
                        //다음 대사 넘어가는 화살표는 이미 클릭으로 구현되어 있음
                        return;
                    }
                    break;
                case ConversationMode.StageTwoMode:
                    if (currentIndex == maxLenght_stageTwo[currentProgress])
                    {
                        textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                    }
                    else
                    {
                        return;
                    }
                    break;
                case ConversationMode.StartNpcMode:
                    if (currentIndex == maxLenght_start[currentProgress])
                    {
                        textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                    }
                    else
                    {
                        return;
                    }
                    break;
                case ConversationMode.SignMode:
                    if (currentIndex == maxLenght_sign[currentProgress])
                    {
                        textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                    }
                    else
                    {
                        return;
                    }
                    break;
                case ConversationMode.Teleport:
                    if (currentIndex == maxLenght_teleport[currentProgress])
                    {
                        textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                    }
                    else
                    {
                        return;
                    }
                    break;
                default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
            }
            
        });
    }

    /// <summary>
    /// TouchPanel 클릭으로 의해 호출됨. 화살표 누르면 다음 말로 넘어감
    /// </summary>
    public void NextText()
    {
        // A click during typing only completes the current line; the next click advances.
        if(isPlaying)//타이핑 되는 중에 touchPanel을 클릭했다. : 출력 멈추고 종결 텍스트 나타내
        {
            StopCoroutine(textSoundCo);
            SkipText();
        }
        else//이미 출력이 끝난 대화창 이거나, 넘어가는 화살표를 클릭했다 : 다음 글로
        {
            switch (conversationMode)
            {
                case ConversationMode.ShopMode:
                    if (currentIndex >= maxLenght_shop[currentProgress])//마지막 화살표를 클릭하면 대화창이 꺼짐.
                    {
                        OnOffUI(false, conversationMode);
                        return;
                    }
                    break;
                case ConversationMode.StageTwoMode:
                    if (currentIndex >= maxLenght_stageTwo[currentProgress])//마지막 화살표를 클릭하면 대화창이 꺼짐.
                    {
                        OnOffUI(false, conversationMode);
                        return;
                    }
                    break;
                case ConversationMode.StartNpcMode:
                    if (currentIndex >= maxLenght_start[currentProgress])//마지막 화살표를 클릭하면 대화창이 꺼짐.
                    {
                        OnOffUI(false, conversationMode);
                        return;
                    }
                    break;
                case ConversationMode.SignMode:
                    if (currentIndex >= maxLenght_sign[currentProgress])//마지막 화살표를 클릭하면 대화창이 꺼짐.
                    {
                        OnOffUI(false, conversationMode);
                        return;
                    }
                    break;
                case ConversationMode.Teleport:
                    // Teleport does not close on its last line: the window stays open with the
                    // teleport and exit buttons that EndText showed.
                    if (currentIndex >= maxLenght_teleport[currentProgress])
                    {
                        return;
                    }
                    break;
                default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
            }
            if (!isPlaying)//타이핑 중인지 (타이핑 중에는 isPlaying 이 true) 
            {
                // The new sound coroutine is stored before PlayText, which starts none itself for
                // any index above 0.
                currentIndex++;
                textSoundCo = StartCoroutine(TextSound());
                PlayText(); // 다음 글 출력 
            }
        }
    }

    #region 텍스트 출력

    /// <summary>
    /// 텍스트 출력 도중에 종료버튼 or 보정 화살표 클릭으로 함수 실행 시 남은 문장을 출력해주는 함수
    /// </summary>
    private void SkipText()
    {
        // DOKill without completion skips the tween's OnComplete, so the full line, EndText and
        // the arrow check below run here instead.
        text.DOKill();
        text.text = FindText(currentProgress, currentIndex);

        EndText(currentProgress);

        switch (conversationMode)
        {
            case ConversationMode.ShopMode:
                // Same last-index check as the OnComplete in PlayText, so skipping and waiting
                // leave the same arrow.
                if (currentIndex == maxLenght_shop[currentProgress])
                {
                    textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                }
                else
                {
                    //다음 대사 넘어가는 화살표는 이미 클릭으로 구현되어 있음
                    return;
                }
                break;
            case ConversationMode.StageTwoMode:
                if (currentIndex == maxLenght_stageTwo[currentProgress])
                {
                    textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                }
                else
                {
                    return;
                }
                break;
            case ConversationMode.StartNpcMode:
                if (currentIndex == maxLenght_start[currentProgress])
                {
                    textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                }
                else
                {
                    return;
                }
                break;
            case ConversationMode.SignMode:
                if (currentIndex == maxLenght_sign[currentProgress])
                {
                    textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                }
                else
                {
                    return;
                }
                break;
            case ConversationMode.Teleport:
                if (currentIndex == maxLenght_teleport[currentProgress])
                {
                    textFinishArrow.GetComponent<Image>().sprite = arrowImage[1];
                }
                else
                {
                    return;
                }
                break;
            default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
        }
    }

    /// <summary>
    /// PlayText()가 끝나면(글 출력 종료) 실행
    /// </summary>
    private void EndText(int _progress)
    {
        // Both the natural end of typing and the skip path stop the sound here.
        StopCoroutine(textSoundCo);
        isPlaying = false;//출력 끝났으니 false로 변경

        switch(conversationMode)
        {
            case ConversationMode.ShopMode:
                textFinishArrow.SetActive(true);//글 출력이 끝났으면 화살표 출력
                break;
            case ConversationMode.StageTwoMode:
                textFinishArrow.SetActive(true);//글 출력이 끝났으면 화살표 출력
                break;
            case ConversationMode.StartNpcMode:
                textFinishArrow.SetActive(true);//글 출력이 끝났으면 화살표 출력
                break;
            case ConversationMode.SignMode:
                textFinishArrow.SetActive(true);//글 출력이 끝났으면 화살표 출력
                break;
            case ConversationMode.Teleport:
                textFinishArrow.SetActive(true);//글 출력이 끝났으면 화살표 출력
                // On teleport's last line, index 2, the arrow is hidden again and the choice
                // buttons take its place.
                if (currentIndex == maxLenght_teleport[currentProgress])
                {
                    textFinishArrow.SetActive(false);
                    teleportBtn.SetActive(true);
                    exitBtn.SetActive(true);
                }
                break;
            default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
        }
    }

    /// <summary>
    /// 트리거의 종류과 현재 텍스트의 순서를 입력하여 적절한 텍스트를 반환
    /// </summary>
    /// <param name="_progress"></param>
    /// <param name="_index"></param>
    /// <returns></returns>
    private string FindText(int _progress, int _index)
    {
        //NPC_Converstion_Sign '표지판' 참조
        string tableReference;
        // Each mode reads its own table; an unlisted mode throws.
        switch (conversationMode)
        {
            case ConversationMode.ShopMode:
                tableReference = "NPC_Convesation_Shop";
                break;
            case ConversationMode.StageTwoMode:
                tableReference = "StageTwo";
                break;
            case ConversationMode.StartNpcMode:
                tableReference = "NPC_Conversation_Start";
                break;
            case ConversationMode.SignMode:
                tableReference = "NPC_Conversation_Sign";
                break;
            case ConversationMode.Teleport:
                tableReference = "NPC_Teleport";
                break;
            default: throw new Exception("지정되지 않은 ConversationMode : " + conversationMode.ToString());
        }

        // Keys join progress and index with an underscore: progress 1, index 3 gives "1_3".
        string tableEntry = _progress.ToString() + "_" + _index.ToString();
        // Passing the selected locale looks the entry up in the current game language.
        Locale selectedLocale = LocalizationSettings.SelectedLocale;
        return LocalizationSettings.StringDatabase.GetLocalizedString((TableReference)tableReference, (TableEntryReference)tableEntry, selectedLocale); // (TableReference)"테이블 명", (TableEntryReference)"키 값"
    }
    #endregion
    /// <summary>
    /// Plays the UI text sound every 0.1 seconds with no end of its own; it runs until stopped
    /// through textSoundCo or until this GameObject is deactivated or destroyed.
    /// </summary>
    private IEnumerator TextSound()
    {
        while(true)
        {
            SingletonBehaviour<UIManager>.Instance.textSound.Play();
            yield return new WaitForSeconds(0.1f);
        }
    }
}
