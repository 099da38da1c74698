using UnityEngine;

public static partial class Layouts
{
    /// <summary>Where the player starts in the lobby.</summary>
    public static readonly Vector2 LobbyStart = new Vector2(0f, 0.5f);

    /// <summary>
    /// Main scene 2: the gameplay scene that stays loaded through the lobby, stages and bosses: the UI
    /// with its HUD, the object pools, the player with its devices, EquipmentManager loading the default
    /// devices and UnionFactorsEdit; then what the other layouts add to them (effects, combat, items,
    /// monster managers, debug tools).
    /// </summary>
    private static void GameplayScene()
    {
        RegisterDevicePrefabs();
        GameplayUi();
        Pools();
        Player player = PlayerObject();
        Effects(player);
        EquipmentManager equipment = Equipment(player, hudEquipmentPage);
        UnionFactors(player);
        CombatPlayer(player);
        Items(player, equipment);
        MonsterManagers();
        player.gameObject.SetActive(true);
        equipment.gameObject.SetActive(true);
        DebugTools();
    }

    /// <summary>
    /// Main scene 3: the lobby: ground from x -24 to 20, a wall to slide on, a wall at the ground's left
    /// end, a one-way platform, and the StageController that puts the player at its start point and
    /// ends the scene fade.
    /// </summary>
    private static void LobbyScene()
    {
        GameObject lobby = Object("Lobby");
        Block("Ground", lobby.transform, "Ground", new Vector2(-2f, -1f), new Vector2(44f, 2f));
        Block("Wall", lobby.transform, "Ground", new Vector2(8.5f, 5f), new Vector2(1f, 10f));
        Block("LeftWall", lobby.transform, "Ground", new Vector2(-24.5f, 5f), new Vector2(1f, 10f));
        Block("Platform", lobby.transform, "PlatformGround", new Vector2(-5f, 1.1f), new Vector2(4f, 0.2f))
            .gameObject.AddComponent<PlatformEffector2D>();

        GameObject camera = Object("VirtualCamera", lobby.transform);
        camera.AddComponent<Cinemachine.CinemachineVirtualCamera>();
        camera.SetActive(true);
        lobby.AddComponent<StageController>()
            .Set("isFadeOut", true)
            .Set("isMovePosition", true)
            .Set("startPosition", LobbyStart)
            .Set("cinemachine", camera.GetComponent<Cinemachine.CinemachineVirtualCamera>());
        ScreenVolume();
        CombatLobby(lobby.transform);
        LobbyItems(lobby.transform);
        LobbyObjects(lobby.transform);
        StageEntrance(lobby.transform);
        lobby.SetActive(true);
    }

    /// <summary>A solid box on a layer (a one-way platform when it gets a PlatformEffector2D).</summary>
    private static BoxCollider2D Block(string _name, Transform _parent, string _layer, Vector2 _center, Vector2 _size)
    {
        GameObject block = Object(_name, _parent);
        block.layer = Layer(_layer);
        block.transform.position = _center;
        BoxCollider2D box = block.AddComponent<BoxCollider2D>();
        box.size = _size;
        box.usedByEffector = _layer == "PlatformGround";
        block.SetActive(true);
        return box;
    }
}
