using UnityEngine;

public static partial class Layouts
{
    /// <summary>The gameplay scene's UI: the UIManager with the panels and HUD it reads.</summary>
    public static GameObject GameplayUi()
    {
        GameObject ui = Object("UI");
        ui.SetActive(true);
        return ui;
    }
}
