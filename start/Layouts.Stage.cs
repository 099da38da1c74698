using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static partial class Layouts
{
    /// <summary>Where the player starts a stage: in the spawn room, left of its right-hand exit.</summary>
    public static readonly Vector2 StageStart = new Vector2(0f, 0.5f);

    /// <summary>Registers the stage scenes ("Stage0".."Stage5") with the catalog, with their rooms and monsters.</summary>
    private static void RegisterStageScenes()
    {
        MonsterCollisions();
        RegisterRooms();
        MonsterKinds();
        for (int i = 0; i < StageSceneCount; i++)
        {
            int index = i;
            Catalog.RegisterScene(StageKey(index), () => StageScene(index));
        }
    }

    /// <summary>
    /// A stage: the StageController that places the player and hooks the camera, the screen's post-process
    /// Volume, and the map (the spawn room and the MapGenerator that builds the rest and ends the fade).
    /// </summary>
    private static void StageScene(int _index)
    {
        GameObject camera = Object("StageCamera");
        CinemachineVirtualCamera virtualCamera = camera.AddComponent<CinemachineVirtualCamera>();
        CinemachineFollowZoom zoom = camera.AddComponent<CinemachineFollowZoom>();
        Object("Body", camera.transform).AddComponent<CinemachineFramingTransposer>().gameObject.SetActive(true);
        camera.SetActive(true);

        GameObject stage = Object("Stage");
        stage.AddComponent<StageController>()
            .Set("isMovePosition", true)
            .Set("startPosition", StageStart)
            .Set("cinemachine", virtualCamera)
            .Set("cinemachineFollow", zoom);
        stage.SetActive(true);

        ScreenVolume();
        StageMap(_index);
        BossNpc();
        if (_index == StageResearcherStage)
            StageResearcher();
    }

    /// <summary>The stage whose start has the researcher's first talk (ConversationMode.StageTwoMode: the second stage).</summary>
    public const int StageResearcherStage = 1;

    /// <summary>Where the researcher shows for that talk: right of the player's start, in the spawn room.</summary>
    public const float StageResearcherX = 4f;

    /// <summary>
    /// ActivateStageResearcherAI: until the save file has the stage researcher met, the researcher
    /// (hidden) shows once the stage's fade is over, the camera frames it and its talk opens.
    /// </summary>
    private static void StageResearcher()
    {
        GameObject holder = Object("StageResearcher");
        holder.transform.position = new Vector3(StageResearcherX, 1f, 0f);
        GameObject researcher = Object("Researcher", holder.transform);
        researcher.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        researcher.AddComponent<SpriteRenderer>();
        holder.AddComponent<ActivateStageResearcherAI>().Set("researcherObject", researcher);
        holder.SetActive(true);
    }

    /// <summary>The spawn room and the MapGenerator of stage _index (its boss door leads to boss _index).</summary>
    public static MapGenerator StageMap(int _index)
    {
        GameObject sounds = Object("MapSounds");
        AudioController doorOpen = Sound(Object("DoorOpen", sounds.transform));
        AudioController doorClose = Sound(Object("DoorClose", sounds.transform));
        AudioController roomAppear = Sound(Object("RoomAppear", sounds.transform));
        for (int i = 0; i < sounds.transform.childCount; i++)
            sounds.transform.GetChild(i).gameObject.SetActive(true);
        sounds.SetActive(true);

        GameObject spawnRoom = Room("SpawnRoom", 0, null);
        spawnRoom.SetActive(true);

        var rooms = new AssetReference[RoomDecorations];
        for (int i = 0; i < RoomDecorations; i++)
            rooms[i] = new AssetReference(RoomKey(_index, i));
        var specials = new AssetReference[SpecialRooms.Length];
        for (int i = 0; i < SpecialRooms.Length; i++)
            specials[i] = new AssetReference(SpecialRoomKey(_index, i));

        GameObject map = Object("Map");
        MapGenerator generator = map.AddComponent<MapGenerator>()
            .Set("mapAssetReference", rooms)
            .Set("mapSpecialAssetReference", specials)
            .Set("doorOpenAudio", doorOpen)
            .Set("doorCloseAudio", doorClose)
            .Set("roomAppearAudio", roomAppear)
            .Set("spawnRoom", spawnRoom.GetComponent<RoomController>())
            .Set("randomRecord", new List<int>())
            .Set("bossSceneIndex", _index)
            .Set("mapProbability", Probabilities(0))
            .Set("decorationCount", RoomDecorations)
            .Set("lowRewardProbability", Probabilities(1))
            .Set("middleRewardProbability", Probabilities(2))
            .Set("highRewardProbability", Probabilities(3))
            .Set("shopProbability", Probabilities(4))
            .Set("labProbability", Probabilities(5))
            .Set("waveProbability", Probabilities(6));
        map.SetActive(true);
        return generator;
    }

    /// <summary>A MapGenerator probability table (its entry type is private to it) with one sure entry.</summary>
    private static Array Probabilities(int _index)
    {
        Type entryType = typeof(MapGenerator).GetNestedType("MapGenerationProbability", BindingFlags.NonPublic);
        Array table = Array.CreateInstance(entryType, 1);
        object entry = Activator.CreateInstance(entryType);
        entryType.GetField("mapIndex").SetValue(entry, _index);
        entryType.GetField("mapProbability").SetValue(entry, 1f);
        table.SetValue(entry, 0);
        return table;
    }

    /// <summary>Where the lobby's way into stage 0 stands: behind the shutter wall (LobbyWallX), near
    /// the ground's left end.</summary>
    public const float StageEntranceX = -22.5f;

    /// <summary>The lobby's way into stage 0: a door the player uses (InteractiveLoadScene).</summary>
    public static void StageEntrance(Transform _parent)
    {
        GameObject door = Object("StageEntrance", _parent);
        door.transform.localPosition = new Vector3(StageEntranceX, 0.5f, 0f);
        SpriteRenderer[] sprites = Interactable(door);
        door.AddComponent<InteractiveLoadScene>()
            .Set("sceneMode", SceneMode.Stage)
            .Set("sceneIndex", 0)
            .Set("isUpdateStage", true)
            .Set("spriteRenderers", sprites)
            .Set("audioController", door.GetComponent<AudioController>());
        door.SetActive(true);
    }
}
