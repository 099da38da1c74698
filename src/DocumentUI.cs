/*
 * Shows one in-game document at a time inside the first child panel and remembers its index. It
 * tells UIManager and InputManager that another UI is open. Escape or Clear hides the panel and
 * every document.
 */
using UnityEngine;

public class DocumentUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] ingameDocuments;
    private int currentDocuments;

    private void Update()
    {
        EscapeBtn_TurnOffUI();
    }
    private void EscapeBtn_TurnOffUI()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && transform.GetChild(0).gameObject.activeSelf == true)
        {
            Clear();
        }
    }

    public void Clear()
    {
        transform.GetChild(0).gameObject.SetActive(false);

        for (int i = 0; i < ingameDocuments.Length; i++)
        {
            TurnOnOff(i, false);
        }
    }

    /// <summary>
    /// 게임 중 Document(기록 데이터 ex.이야기 문서, 지도 등)의 UI를 켜고 끌 수 있습니다.
    /// </summary>
    /// <param name="_num">기록 데이터 번호</param>
    /// <param name="_setActive">활성 여부</param>
    public void TurnOnOff(int _num, bool _setActive)
    {
        // While the options menu is open, nothing changes, including the stored index.
        if (UIManager.Instance.OptionIsActive) return;
        UIManager.Instance.RunningOtherUI = _setActive;

        if (_setActive) {
            UIManager.Instance.documentsOpenSound.Play();
            transform.GetChild(0).gameObject.SetActive(true);
        }
        currentDocuments = _num;

        ingameDocuments[_num].SetActive(_setActive);
        // Game input keys are off while a document is shown and come back on when it is hidden.
        InputManager.Instance.EnableInputKey(!_setActive);
    }

    public void Btn_PanelRefresh()
    {
        // Turning the current document off and on again re-runs its OnDisable and OnEnable.
        ingameDocuments[currentDocuments].SetActive(false);
        ingameDocuments[currentDocuments].SetActive(true);
    }
}
