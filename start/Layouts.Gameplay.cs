using UnityEngine;

public static partial class Layouts
{
    /// <summary>Main scene 2: the gameplay scene that stays loaded through the lobby, stages and bosses.</summary>
    private static void GameplayScene()
    {
        GameplayUi();
        MonsterManagers();
    }

    /// <summary>Main scene 3: the lobby.</summary>
    private static void LobbyScene()
    {
        Object("Lobby").SetActive(true);
    }
}
