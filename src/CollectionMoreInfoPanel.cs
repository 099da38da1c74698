/*
 * Shows or hides a details panel and points its two localized text components at a string table
 * and an entry key. The localization system then supplies the title and body text. CollectionSlot
 * opens the panel first and then sets both references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;

public class CollectionMoreInfoPanel : MonoBehaviour
{
    #region 변수

    [SerializeField] private GameObject panel;
    [SerializeField] private LocalizeStringEvent titleText;
    [SerializeField] private LocalizeStringEvent contentText;

    #endregion

    #region 함수

    public void OnOffUI(bool _setActive)
    {
        panel.SetActive(_setActive);
    }


    /// <summary>
    /// The first argument is the table name and the second is the entry key inside that table. The
    /// content method below takes the same pair.
    /// </summary>
    public void InputTitleText(string _titleIndex, string _key)
    {
        titleText.StringReference.TableReference = _titleIndex;
        titleText.StringReference.TableEntryReference = _key;
    }
    public void InputContentText(string _contentIndex, string _key)
    {
        contentText.StringReference.TableReference = _contentIndex;
        contentText.StringReference.TableEntryReference = _key;
    }

    #endregion
}
