/*
 * Shows or hides the main and credit panels from UI button events, setting each panel's active
 * state to the value the button passes.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    #region Inspector

    [SerializeField] private GameObject mainUI;
    [SerializeField] private GameObject creditUI;
    [SerializeField] private GameObject[] underLines;

    #endregion
    #region Destroy

    /// <summary>
    /// Drops the two panel references when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        mainUI = null;
        creditUI = null;
    }

    #endregion
    #region Buttons

    public void Btn_OnOffCredit(bool _setActive)
    {
        creditUI.SetActive(_setActive);
    }

    public void Btn_OnOffMain(bool _setActive)
    {
        mainUI.SetActive(_setActive);
    }

    #endregion
}
