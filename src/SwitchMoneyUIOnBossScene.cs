/*
 * Hides the money UI while this object is enabled and shows it again when it is disabled or
 * destroyed. isEnable records the last state sent, so each change is applied once, and both
 * directions do nothing when there is no UIManager instance.
 */
using UnityEngine;

public class SwitchMoneyUIOnBossScene : MonoBehaviour
{
    /// <summary>
    /// Starts true so that the first OnEnable hides the UI.
    /// </summary>
    private bool isEnable = true;

    private void OnEnable()
    {
        DisableMoneyUI();
    }

    private void OnDisable()
    {
        EnableMoneyUI();
    }

    private void OnDestroy()
    {
        // After OnDisable has already run, this finds isEnable true and does nothing.
        EnableMoneyUI();
    }

    private void EnableMoneyUI()
    {
        if (isEnable || SingletonBehaviour<UIManager>.Instance == null) return;

        isEnable = true;
        Debug.Log("들어옴");
        SingletonBehaviour<UIManager>.Instance.moneyUI.OnOffUI(true, false);
    }

    private void DisableMoneyUI()
    {
        if (!isEnable || SingletonBehaviour<UIManager>.Instance == null) return;

        isEnable = false;
        SingletonBehaviour<UIManager>.Instance.moneyUI.OnOffUI(false, true);
    }
}
