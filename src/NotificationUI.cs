/*
 * Shows short localized notifications using a fixed pool of panels. Each of five message kinds has
 * a repository field that holds the panel it is using, so a kind already on screen is not shown
 * again until its panel has faded out. A request takes the first inactive panel and resets its
 * image and text to full white. It then starts a DOTween sequence that holds for one second and
 * fades both over one second, and points the text at the kind's localization entry. When the fade
 * completes, the panel is deactivated, which returns it to the pool, and the kind's repository is
 * cleared. If every panel is busy, the request throws.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Localization.Components;

public class NotificationUI : MonoBehaviour
{
    #region Inspector

    /// <summary>
    /// Each panel needs an Image and a first child carrying both a TextMeshProUGUI and a
    /// LocalizeStringEvent. The pool size caps how many kinds can be on screen at once.
    /// </summary>
    [SerializeField] private GameObject[] panels;

    #endregion
    #region Alarm

    /// <summary>
    /// Non-null while that kind's panel is showing or fading; only the completion callback in
    /// TurnOnAnim sets it back to null.
    /// </summary>
    private GameObject shutterTextRepository;
    private GameObject roomTextRepository;
    private GameObject interactTextRepository;
    private GameObject successTextRepository;
    private GameObject failTextRepository;

    public void ShutterText()
    {
        // Example: a second ShutterText call within about two seconds of the first returns here,
        // neither restarting nor extending the fade.
        if (shutterTextRepository != null)
            return;

        GameObject target = FindEmpty();

        // Throws instead of queuing. The repository is still null, so a later call can try again.
        if (target == null)
            throw new System.Exception("슬롯이 존재하지 않음. 추가 필요.");
        
        shutterTextRepository = target;
        TurnOnAnim(shutterTextRepository, "shutter");
        FindText(target, "shutter");
    }

    public void RoomText()
    {
        if (roomTextRepository != null)
            return;

        GameObject target = FindEmpty();

        if (target == null)
            throw new System.Exception("슬롯이 존재하지 않음. 추가 필요.");

        roomTextRepository = target;
        TurnOnAnim(roomTextRepository, "room");
        FindText(target, "room");
    }

    public void InteractText()
    {
        if (interactTextRepository != null)
            return;

        GameObject target = FindEmpty();

        if (target == null)
            throw new System.Exception("슬롯이 존재하지 않음. 추가 필요.");

        interactTextRepository = target;
        TurnOnAnim(interactTextRepository, "interact");
        FindText(target, "interact");
    }

    public void SuccessText()
    {
        if (successTextRepository != null)
            return;

        GameObject target = FindEmpty();

        if (target == null)
            throw new System.Exception("슬롯이 존재하지 않음. 추가 필요.");

        successTextRepository = target;
        TurnOnAnim(successTextRepository, "success");
        FindText(target, "success");
    }

    public void FailText()
    {
        if (failTextRepository != null)
            return;

        GameObject target = FindEmpty();

        if (target == null)
            throw new System.Exception("슬롯이 존재하지 않음. 추가 필요.");

        failTextRepository = target;
        TurnOnAnim(failTextRepository, "fail");
        FindText(target, "fail");
    }

    /// <summary>
    /// target panel Find
    /// 1. Panel이 비활성화 되었을 때, 불을 키고 GameObject 전달
    /// 2. 있는 PanelIndex의 크기만큼 키고 GameObject 전달
    /// </summary>
    /// <returns></returns>
    private GameObject FindEmpty()
    {
        for (int i = 0; i < panels.Length; i++)
        {
            // An active panel is in use by another notification and is skipped.
            if (panels[i].activeSelf is true)
                continue;

            // 1-2. 이미지 및 텍스트 변경
            panels[i].GetComponent<Image>().color = Vector4.one;
            panels[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Vector4.one;
            // Activating it here marks the panel busy at once, so the next FindEmpty call picks a
            // different one.
            panels[i].SetActive(true);
            return panels[i];
        }

        return null;
    }

    /// <summary>
    /// repository - 기록방.
    /// TurnOn되는 애니메이션을 별도로 돌리기 때문에, TurnOn시에 같은 계열 먼저 출력될까봐 용도 제한으로 기록방 할당해서,
    /// 별도로 끄게 만듬.
    /// 끄는 애니메이션이 끝난 뒤, null 값으로 저장한 저장소 값을 초기화해서 가능하게 만듬.
    /// </summary>
    /// <param name="_go"></param>
    private void TurnOnAnim(GameObject _go, string _type)
    {
        // About two seconds in all: a 1 s hold, then the image fade, with Join running the text
        // fade alongside it over the same 1 s.
        DOTween.Sequence()
            .AppendInterval(1f)
            .Append(_go.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.OutQuad))
            .Join(_go.transform.GetChild(0).GetComponent<TextMeshProUGUI>()
            .DOFade(0f, 1f).SetEase(Ease.OutQuad))
            .OnComplete(() => {
                _go.SetActive(false);

                // _type must exactly match one of the five cases to clear a repository; any other
                // string still hides the panel but clears nothing.
                if (_type is not null)
                {
                    switch (_type)
                    {
                        case "shutter":
                            shutterTextRepository = null;
                            break;

                        case "room":
                            roomTextRepository = null;
                            break;

                        case "interact":
                            interactTextRepository = null;
                            break;

                        case "success":
                            successTextRepository = null;
                            break;

                        case "fail":
                            failTextRepository = null;
                            break;
                    }
                }
            });
    }

    #endregion
    #region Detail

    /// <summary>
    /// Reads from the Notification table, using the same type string given to TurnOnAnim as the
    /// entry key.
    /// </summary>
    private void FindText(GameObject _go, string _type)
    {
        // 번역기능
        _go.transform.GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableReference = "Notification";
        _go.transform.GetChild(0).GetComponent<LocalizeStringEvent>().StringReference.TableEntryReference = _type;
    }

    #endregion
}
