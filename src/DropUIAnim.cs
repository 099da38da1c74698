/*
 * Previews the drop panel's opening animation with DOTween, driven by two test keys read in
 * Update. The reset key collapses the frame lines and background and hides and clears the texts
 * and gages. The play key chains the frame tweens in a sequence, and once the background has grown
 * it reveals the rows that match currentItemType. It then types hard-coded sample strings with
 * DOText and fills gage images by sixths.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DropUIAnim : MonoBehaviour
{
    [SerializeField]private GameObject line1;
    [SerializeField]private GameObject line2;
    [SerializeField]private GameObject line3;
    [SerializeField]private GameObject background;
    /// <summary>
    /// texts, gages and gagePersentImage are treated as parallel arrays: UIReset indexes all three
    /// with texts.Length, so gages and gagePersentImage need at least as many elements as texts.
    /// </summary>
    [SerializeField]private TextMeshProUGUI[] texts;
    [SerializeField]private TextMeshProUGUI[] gages; 
    [SerializeField]private Image[] gagePersentImage;

    public ItemType currentItemType;

    string testTitle3 = "에너지 전환 보고서";
    string testTitle2 = "보급형 권총";
    string testTitle1 = "자기장 쉴드 설치 장치";
    string testCategorize = "분류: 실드 생성 장치";
    string testInfo = "분석: 특수 가공된 영혼력으로 피해를 흡수하는 장벽을 설치하는 장치. 흡수 된 에너지를 전방으로 발사한다.";

    [Header("TestKeySetting")]
    public KeyCode uiResetBtn = KeyCode.Alpha8;
    public KeyCode playUiAnim = KeyCode.Alpha9;

    /// <summary>
    /// This nested enum is separate from the ItemType that DropItemUIInputData.InputItem takes, and
    /// inside this class it hides that type.
    /// </summary>
    public enum ItemType
    {
        none,
        weapon,
        item,
        other,
    }

    private void Update()
    {
        if(Input.GetKeyDown(uiResetBtn))
        {
            UIReset();
        }
        if (Input.GetKeyDown(playUiAnim))
        {
            UiAnim();
        }
    }

    void UIReset()
    {
        line1.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 0);
        line2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 2);
        line3.SetActive(false);
        // A zero size makes the background invisible until UiAnim widens it. Its height stays 0 in
        // both states.
        background.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        for (int i =0; i< texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            gages[i].gameObject.SetActive(false);
            texts[i].text = null;
            gagePersentImage[i].fillAmount = 0;
        }
    }

    void UiAnim()
    {
        // Appended tweens play one after another: line1 takes 0.15 s, line2 0.1 s (line3 appears
        // when it ends), and the background 0.1 s. The row reveal therefore starts about 0.35 s
        // after the key press.
        Sequence uiSeq = DOTween.Sequence();

        uiSeq.Append(line1.
            GetComponent<RectTransform>().
            DOSizeDelta(new Vector2(2, 65), 0.15f))
            .Append(line2.
            GetComponent<RectTransform>().
            DOSizeDelta(new Vector2(20, 2), 0.1f)
            .OnComplete(() => {
                line3.SetActive(true);
            }))
            .Append(background.
            GetComponent<RectTransform>().
            DOSizeDelta(new Vector2(400, 0), 0.1f)
            .OnComplete(() =>
            {
                // The item type is read when the background tween completes, not when the key is
                // pressed. none, or any unlisted value, throws inside this callback.
                switch (currentItemType)
                {
                    case ItemType.weapon:
                        texts[0].gameObject.SetActive(true);
                        for(int i = 0; i<gages.Length; i++)
                        {
                            gages[i].gameObject.SetActive(true);
                        }
                        UiAnimWeapon();
                        break;
                    case ItemType.other:
                        for (int i = 0; i < texts.Length; i++)
                        {
                            texts[i].gameObject.SetActive(true);
                        }
                        UiAnimOther();
                        break;
                    case ItemType.item:
                        texts[0].gameObject.SetActive(true);
                        UiAnimItem();
                        break;
                    default:
                        throw new Exception("잘못된 값 currentItemType : " + currentItemType.ToString());
                }
            }));
    }

    void UiAnimOther()
    {
        texts[0].DOText(testTitle1, 0.2f).SetEase(Ease.Linear);
        texts[1].DOText(testCategorize, 0.2f).SetEase(Ease.Linear);
        texts[2].DOText(testInfo, 0.35f).SetEase(Ease.Linear);
    }

    void UiAnimWeapon()
    {
        texts[0].DOText(testTitle2, 0.2f).SetEase(Ease.Linear); 
        UiAnimGagePersent(0, 1);
        UiAnimGagePersent(1, 2);
        UiAnimGagePersent(2, 4);
    }

    void UiAnimGagePersent(int _gageImageIndex, int _persent)
    {
        // Only 0 to 6 sixths are accepted. Anything else throws before a tween starts.
        if (_persent < 0 || _persent > 6)
        {
            throw new Exception("잘못된 퍼센트 값 : " + _persent.ToString());
        }
        // 0.1666 approximates one sixth. For example, 4 gives 0.6664 and 6 gives 0.9996, which is
        // just short of a full fill.
        float persentTarget = 0.1666f * _persent;
        gagePersentImage[_gageImageIndex].DOFillAmount(persentTarget, 0.3f).SetEase(Ease.Linear);
    }

    void UiAnimItem()
    {
        texts[0].DOText(testTitle3, 0.2f).SetEase(Ease.Linear);
    }
}
