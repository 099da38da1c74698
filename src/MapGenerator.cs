using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Lives on a scene object whose Awake starts the whole build; every loaded room is parented to
/// this object's transform.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// One weighted entry of a roulette table: mapIndex selects an asset (or asset group) and
    /// mapProbability is its share of [0, 1], with shares accumulated in array order.
    /// </summary>
    [System.Serializable]
    struct MapGenerationProbability
    {
        public int mapIndex;
        public float mapProbability;
    }

    /// <summary>
    /// Room prefabs are grouped in blocks of decorationCount variants, so asset mapIndex *
    /// decorationCount + d is variant d of map type mapIndex. Special prefab 0 is the default boss
    /// exit and 7 the additional boss exit; the other special prefabs are chosen by the probability
    /// tables.
    /// </summary>
    [Header("AssetReference")]
    [SerializeField] AssetReference[] mapAssetReference;
    [SerializeField] AssetReference[] mapSpecialAssetReference;
    [Header("Audio")]
    [SerializeField] AudioController doorOpenAudio;
    [SerializeField] AudioController doorCloseAudio;
    [SerializeField] AudioController roomAppearAudio;
    [Header("SpawnRoom")]
    [SerializeField] RoomController spawnRoom;
    [Header("RandomRecord")]
    [SerializeField] List<int> randomRecord;
    [Header("Boss SceneIndex")]
    [SerializeField] int bossSceneIndex;
    [Header("Map Probability")]
    [SerializeField] MapGenerationProbability[] mapProbability;
    /// <summary>
    /// Number of decoration variants per map type, which is also the block size in
    /// mapAssetReference.
    /// </summary>
    [SerializeField] int decorationCount;
    [Header("Special Probability")]
    [SerializeField] MapGenerationProbability[] lowRewardProbability;
    [SerializeField] MapGenerationProbability[] middleRewardProbability;
    [SerializeField] MapGenerationProbability[] highRewardProbability;
    [SerializeField] MapGenerationProbability[] shopProbability;
    [SerializeField] MapGenerationProbability[] labProbability;
    [SerializeField] MapGenerationProbability[] waveProbability;
    /// <summary>
    /// Line number to its rooms in hall order, keys 0 to 7. Key 0 is never filled, and
    /// GetRoomController relies on that to fall back to spawnRoom.
    /// </summary>
    Dictionary<int, List<RoomController>> roomDictionary = new Dictionary<int, List<RoomController>>(8);
    Dictionary<int, int> bossHallDic = new Dictionary<int, int>(4);
    /// <summary>
    /// Line to one hall for the default rooms; keys 2, 3, 5 and 6, each drawn once.
    /// </summary>
    Dictionary<int, int> defaultRewardHallDic = new Dictionary<int, int>(4);
    /// <summary>
    /// Line to a second hall for the additional rooms; keys 2, 3, 4 and 7 always, and 5 or 6 only
    /// while a free hall is left on that line.
    /// </summary>
    Dictionary<int, int> additionalRewardHallDic = new Dictionary<int, int>(5);
    List<int> RewardRoomList = new List<int>(4)
    {
        2,
        3,
        5,
        6
    };

    RoomController prevHall;

    /// <summary>
    /// Keeps the map table's running total within 1 in the inspector, with a small float tolerance.
    /// Once the sum passes 1.001, that entry and every later one are set to 0, because the sum
    /// keeps the old values: 0.6, 0.5, 0.2 becomes 0.6, 0, 0. The special tables are not checked
    /// here.
    /// </summary>
    void OnValidate()
    {
        float temp = 0;
        for (int i = 0; i < mapProbability.Length; i++)
        {
            temp += mapProbability[i].mapProbability;
            if (temp > 1.001f)
            {
                mapProbability[i].mapProbability = 0;
            }
        }
    }

    void Awake()
    {
        // The line lists must exist before MapBuild, which indexes them from its first step.
        InitDictionary();
        MapBuild(1, 0);
    }

    void InitDictionary()
    {
        for (int i = 0; i < 8; i++)
        {
            roomDictionary.Add(i, new List<RoomController>(3));
        }
    }

    /// <summary>
    /// Builds one room per call and recurses from the load callback, so rooms are created strictly
    /// one after another, line by line. Hall 0 always gets a hall 1, hall 1 gets a hall 2 half the
    /// time, and hall 2 always ends the line, so each line holds two or three rooms.
    /// </summary>
    void MapBuild(int _lineLevel, int _roomLevel)
    {
        // 마지막 층을 지나면 재귀 종료
        if (_lineLevel > 7)
        {
            roomDictionary[1][0].mobLocalSpawnManager.RunAllSpawner();
            SpecialMapBuild();
            return;
        }

        // 생성
        Addressables.InstantiateAsync(mapAssetReference[MapRandomIndex(_lineLevel)], transform).Completed += handle =>
        {
            // 생성된 객체에 필요한 정보 구성
            if (handle.Result.TryGetComponent<RoomController>(out RoomController prevRoom))
            {
                // Registering the room here lets later decoration picks on this line and on its
                // child lines see its DecorationIndex.
                roomDictionary[_lineLevel].Add(prevRoom);
                prevRoom.LineLevel = _lineLevel;
                prevRoom.HallLevel = _roomLevel;
                prevRoom.enemyObj.SetActive(true);
                prevRoom.DoorOpenAudio = doorOpenAudio;
                prevRoom.DoorCloseAudio = doorCloseAudio;
                prevRoom.RoomAppearAudio = roomAppearAudio;
                // A room whose prefab carries a record gets the next pooled index; when the pool
                // is empty, the record reference is set to null instead.
                if (prevRoom.Record != null)
                {
                    int recordIndex = GetRandomRecord();
                    if (recordIndex == -1)
                    {
                        prevRoom.Record = null;
                    }
                    else
                    {
                        prevRoom.Record.GetComponent<InteractorRandomRecord>().RecordIndex = recordIndex;
                    }
                }
            }

            prevHall = GetRoomController(_lineLevel, _roomLevel);
            prevHall.SetNextRoomController(prevRoom);
            if (_lineLevel == 1 || _lineLevel == 5 || _lineLevel == 6)
            {
                if (_lineLevel == 5 && _roomLevel == 0)
                {
                    handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_One, prevRoom.LeftFloor_Two);
                }
                else if (_lineLevel == 6 && _roomLevel == 0)
                {
                    handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_Two, prevRoom.LeftFloor_One);
                }
                else if (_lineLevel == 1 && _roomLevel == 0)
                {
                    handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_One, prevRoom.LeftFloor_One);
                }
                else if (Random.Range(1, 3) == 1)
                {
                    handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_One, prevRoom.LeftFloor_One);
                }
                else
                {
                    handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_Two, prevRoom.LeftFloor_Two);
                }
            }
            else if (_lineLevel == 2 || _lineLevel == 4)
            {
                handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_Two, prevRoom.LeftFloor_One);
            }
            else if (_lineLevel == 3 || _lineLevel == 7)
            {
                handle.Result.transform.position = GetRoomPosition(prevHall.RightFloor_One, prevRoom.LeftFloor_Two);
            }

            prevRoom.FieldLevel = prevHall.FieldLevel + 1;
            // && binds tighter than ||, so hall 0 always continues and only hall 1 rolls the 50%
            // chance.
            if (prevRoom.HallLevel == 0 ||
                prevRoom.HallLevel == 1 && Random.Range(0, 1f) < 0.5f)
            {
                MapBuild(_lineLevel, _roomLevel + 1);
            }
            else
            {
                // Marks the last room of the line before the next line starts at hall 0.
                prevRoom.EndOfLine = true;
                MapBuild(_lineLevel + 1, 0);
            }
        };
    }

    /// <summary>
    /// Roulette over mapProbability, followed by a decoration within that map type's block. Entry 0
    /// wins if r is below its share, the last entry wins once r passes all earlier shares, and any
    /// other entry wins if r falls strictly inside its band. With shares 0.5, 0.3, 0.2 and r =
    /// 0.65, entry 0 fails, minimum becomes 0.5, and entry 1 (band 0.5 to 0.8) wins; with its
    /// mapIndex 1, decorationCount 4 and decoration 2, the asset is 6.
    /// </summary>
    int MapRandomIndex(int _lineLevel)
    {
        float randomNum = Random.Range(0f, 1f);
        int mapIndex = 0;
        float minimum = 0;
        while (mapIndex < mapProbability.Length)
        {
            if (mapIndex == 0 && randomNum < mapProbability[mapIndex].mapProbability ||
                mapIndex == mapProbability.Length - 1 && randomNum > minimum ||
                randomNum > minimum && randomNum < minimum + mapProbability[mapIndex].mapProbability)
            {
                break;
            }
            minimum += mapProbability[mapIndex].mapProbability;
            mapIndex++;
        }

        return mapProbability[mapIndex].mapIndex * decorationCount + MapDecorationRandomIndex(_lineLevel);
    }

    /// <summary>
    /// Picks a decoration used by no room of the parent line and no room already on this line, so
    /// joined rooms differ. decorationCount must exceed the indexes removed (up to three from the
    /// parent line plus two from this line), or the final pick indexes an empty list.
    /// </summary>
    int MapDecorationRandomIndex(int _lineLevel)
    {
        List<int> decorationIndexes = new List<int>(decorationCount);

        for (int i = 0; i < decorationCount; i++)
        {
            decorationIndexes.Add(i);
        }

        for (int i = 0; i < roomDictionary[GetPrevLine(_lineLevel)].Count; i++)
        {
            decorationIndexes.Remove(roomDictionary[GetPrevLine(_lineLevel)][i].DecorationIndex);
        }

        for (int i = 0; i < roomDictionary[_lineLevel].Count; i++)
        {
            decorationIndexes.Remove(roomDictionary[_lineLevel][i].DecorationIndex);
        }

        return decorationIndexes[Random.Range(0, decorationIndexes.Count)];
    }

    /// <summary>
    /// Opens the joint: on the previous hall's floor, child 0 is hidden and child 1 shown, and both
    /// children of the new room's floor are hidden. For an unrotated, unscaled root with the floor
    /// as a direct child, the result puts the new floor onto the old one: old floor (10, 0, 0) and
    /// new floor local (-5, 2, 0) give a root at (15, -2, 0).
    /// </summary>
    Vector3 GetRoomPosition(Transform _prevRoomFloor, Transform _roomFloor)
    {
        _prevRoomFloor.GetChild(0).gameObject.SetActive(false);
        _prevRoomFloor.GetChild(1).gameObject.SetActive(true);
        _roomFloor.GetChild(0).gameObject.SetActive(false);
        _roomFloor.GetChild(1).gameObject.SetActive(false);
        return _prevRoomFloor.position - _roomFloor.localPosition;
    }

    RoomController GetRoomController(int _lineLevel, int _roomLevel)
    {
        for (int i = _lineLevel; i >= 0; i = GetPrevLine(i, ref _roomLevel))
        {
            if (_roomLevel != 0 && roomDictionary[i].Count != 0)
            {
                return roomDictionary[i][_roomLevel - 1];
            }
        }

        return spawnRoom;
    }

    int GetPrevLine(int _lineLevel, ref int _roomLevel)
    {
        if (_lineLevel <= 0)
        {
            return -1;
        }

        int tempLine = (_lineLevel % 2 == 0 ? _lineLevel : _lineLevel - 1) / 2;
        _roomLevel = roomDictionary[tempLine].Count;
        return tempLine;
    }

    /// <summary>
    /// Same parent mapping without touching a hall; used by the decoration check.
    /// </summary>
    int GetPrevLine(int _lineLevel)
    {
        return (_lineLevel % 2 == 0 ? _lineLevel : _lineLevel - 1) / 2;
    }

    /// <summary>
    /// Removes the drawn entry so no record index repeats, and returns -1 once the pool is empty.
    /// </summary>
    int GetRandomRecord()
    {
        if (randomRecord.Count == 0)
        {
            return -1;
        } 
        
        int randomIndex = Random.Range(0, randomRecord.Count);
        int result = randomRecord[randomIndex];
        randomRecord.RemoveAt(randomIndex);
        return result;
    }

    void SpecialMapBuild()
    {
        SetSpawnLineList();

        SpawnDefaultLowRewardRoom();
        SpawnDefaultMiddleRewardRoom();
        SpawnDefaultHighRewardRoom();
        SpawnDefaultShopRoom();
        SpawnDefaultLabRoom();
        SpawnDefaultWaveRoom();
        SpawnAdditionalLabRoom();
        SpawnAdditionalWaveRoom();
        SpawnAdditionalFirstMiddleRewardRoom();
        SpawnAdditionalShopRoom();
        SpawnAdditionalSecondMiddleRewardRoom();
        SpawnDefaultBossRoom();
        SpawnDefaultBossRoom();
        SpawnAdditionalBossRoom();
        SpawnAdditionalBossRoom();

        // The fade starts right after the loads are requested, without waiting for their
        // callbacks.
        GameManager.Instance.SceneFadeOut();
    }

    void SetSpawnLineList()
    {
        bossHallDic.Add(4, roomDictionary[4].Count - 1);
        bossHallDic.Add(5, roomDictionary[5].Count - 1);
        bossHallDic.Add(6, roomDictionary[6].Count - 1);
        bossHallDic.Add(7, roomDictionary[7].Count - 1);

        List<int> lineList_1 = new List<int>(3);
        List<int> lineList_2 = new List<int>(3);
        List<int> lineList_3 = new List<int>(3);
        List<int> lineList_4 = new List<int>(3);
        List<int> lineList_5 = new List<int>(3);
        List<int> lineList_6 = new List<int>(3);

        SetLineHallList(lineList_1, 2);
        SetLineHallList(lineList_2, 3);
        SetLineHallList(lineList_3, 4, true);
        SetLineHallList(lineList_4, 5, true);
        SetLineHallList(lineList_5, 6, true);
        SetLineHallList(lineList_6, 7, true);

        // Drawing twice from one list gives two different halls on the same line.
        defaultRewardHallDic.Add(2, GetHallIndex(lineList_1));
        defaultRewardHallDic.Add(3, GetHallIndex(lineList_2));
        defaultRewardHallDic.Add(5, GetHallIndex(lineList_4));
        defaultRewardHallDic.Add(6, GetHallIndex(lineList_5));

        additionalRewardHallDic.Add(2, GetHallIndex(lineList_1));
        additionalRewardHallDic.Add(3, GetHallIndex(lineList_2));
        additionalRewardHallDic.Add(4, GetHallIndex(lineList_3));
        if (lineList_4.Count > 0)
        {
            additionalRewardHallDic.Add(5, GetHallIndex(lineList_4));
        }
        if (lineList_5.Count > 0)
        {
            additionalRewardHallDic.Add(6, GetHallIndex(lineList_5));
        }
        additionalRewardHallDic.Add(7, GetHallIndex(lineList_6));
    }

    /// <summary>
    /// Adds hall indexes 0 to count - 1, or up to count - 2 when the last hall is held back.
    /// </summary>
    void SetLineHallList(List<int> _list, int _line, bool _removeLastHall = false)
    {
        for (int i = 0; i < roomDictionary[_line].Count - (_removeLastHall ? 1 : 0); i++)
        {
            _list.Add(i);
        }
    }

    /// <summary>
    /// Draws a hall index without replacement, returning -1 when none are left.
    /// </summary>
    int GetHallIndex(List<int> _list)
    {
        if (_list.Count == 0)
        {
            return -1;
        }

        int randomIndex = Random.Range(0, _list.Count);
        int result = _list[randomIndex];
        _list.RemoveAt(randomIndex);
        return result;
    }

    /// <summary>
    /// Pattern shared by the special spawns: pick a line, read its hall, remove the key so later
    /// calls cannot reuse it, then load the room. Default rooms sit in the column x = -50 and
    /// additional ones at x = -150, one row per room type 50 units apart. The callback moves the
    /// room's entrance (child 0 of child 0) under the hall's door, snaps and hides it, sets
    /// IsDoorActivated and shows the room's child 1.
    /// </summary>
    void SpawnDefaultLowRewardRoom()
    {
        List<int> defaultKey = new List<int>(defaultRewardHallDic.Keys);
        int randomLine = defaultKey[Random.Range(0, defaultKey.Count)];
        defaultRewardHallDic.TryGetValue(randomLine, out int hall);
        defaultRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(lowRewardProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, -125f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            // GetChild(0) is the moved entrance only when the door had no earlier children, since
            // SetParent appends it last.
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    /// <summary>
    /// This door is on spawnRoom and takes no hall from the dictionaries; unlike the others, its
    /// entrance stays visible.
    /// </summary>
    void SpawnDefaultMiddleRewardRoom()
    {
        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(middleRewardProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, -75f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(spawnRoom.doorTransform);
            spawnRoom.doorTransform.GetChild(0).localPosition = Vector3.zero;
            spawnRoom.doorTransform.GetChild(0).gameObject.SetActive(true);
            spawnRoom.IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnDefaultHighRewardRoom()
    {
        List<int> defaultKey = new List<int>(defaultRewardHallDic.Keys);
        int randomLine = defaultKey[Random.Range(0, defaultKey.Count)];
        defaultRewardHallDic.TryGetValue(randomLine, out int hall);
        defaultRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(highRewardProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, -25f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnDefaultShopRoom()
    {
        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(shopProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, 25f, 0f);
            int hall = roomDictionary[1].Count - 1;
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[1][hall].doorTransform);
            roomDictionary[1][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[1][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[1][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnDefaultLabRoom()
    {
        List<int> defaultKey = new List<int>(defaultRewardHallDic.Keys);
        int randomLine = defaultKey[Random.Range(0, defaultKey.Count)];
        defaultRewardHallDic.TryGetValue(randomLine, out int hall);
        defaultRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(labProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, 75f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnDefaultWaveRoom()
    {
        List<int> defaultKey = new List<int>(defaultRewardHallDic.Keys);
        int randomLine = defaultKey[Random.Range(0, defaultKey.Count)];
        defaultRewardHallDic.TryGetValue(randomLine, out int hall);
        defaultRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(waveProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-50f, 125f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnAdditionalLabRoom()
    {
        int randomLine = Random.Range(2, 4);
        additionalRewardHallDic.TryGetValue(randomLine, out int hall);
        additionalRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(labProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-150f, 75f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnAdditionalWaveRoom()
    {
        int randomLine = 0;
        if (additionalRewardHallDic.ContainsKey(2))
        {
            randomLine = 2;
        }
        else
        {
            randomLine = 3;
        }
        additionalRewardHallDic.TryGetValue(randomLine, out int hall);
        additionalRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(waveProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-150f, 125f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnAdditionalFirstMiddleRewardRoom()
    {
        // The keys left are 4 and 7, plus 5 or 6 where available, so at least two remain for this
        // room and the shop.
        List<int> additionalKey = new List<int>(additionalRewardHallDic.Keys);
        int randomLine = additionalKey[Random.Range(0, additionalKey.Count)];
        additionalRewardHallDic.TryGetValue(randomLine, out int hall);
        additionalRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(middleRewardProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-150f, -25f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnAdditionalSecondMiddleRewardRoom()
    {
        List<int> additionalKey = new List<int>(additionalRewardHallDic.Keys);
        // If only two keys were left after the lab and wave, the first middle reward and the shop
        // used them both, and this room is skipped.
        if (additionalKey.Count == 0)
        {
            return;
        }
        int randomLine = additionalKey[Random.Range(0, additionalKey.Count)];
        additionalRewardHallDic.TryGetValue(randomLine, out int hall);
        additionalRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(middleRewardProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-150f, -75f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnAdditionalShopRoom()
    {
        List<int> additionalKey = new List<int>(additionalRewardHallDic.Keys);
        int randomLine = additionalKey[Random.Range(0, additionalKey.Count)];
        additionalRewardHallDic.TryGetValue(randomLine, out int hall);
        additionalRewardHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[GetRandomRoom(shopProbability)], transform).Completed += handle =>
        {
            handle.Result.transform.position = new Vector3(-150f, 25f, 0f);
            handle.Result.transform.GetChild(0).GetChild(0).SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            handle.Result.transform.GetChild(1).gameObject.SetActive(true);
        };
    }

    void SpawnDefaultBossRoom()
    {
        List<int> bossKey = new List<int>(bossHallDic.Keys);
        int randomLine = bossKey[Random.Range(0, bossKey.Count)];
        bossHallDic.TryGetValue(randomLine, out int hall);
        bossHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[0], transform).Completed += handle =>
        {
            handle.Result.transform.SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
            InteractiveLoadScene script = handle.Result.GetComponent<InteractiveLoadScene>();
            script.SceneMode = SceneMode.Boss;
            script.SceneIndex = bossSceneIndex;
        };
    }

    /// <summary>
    /// Takes the two lines the default boss calls left and loads special prefab 7, without scene
    /// settings.
    /// </summary>
    void SpawnAdditionalBossRoom()
    {
        List<int> bossKey = new List<int>(bossHallDic.Keys);
        int randomLine = bossKey[Random.Range(0, bossKey.Count)];
        bossHallDic.TryGetValue(randomLine, out int hall);
        bossHallDic.Remove(randomLine);

        Addressables.InstantiateAsync(mapSpecialAssetReference[7], transform).Completed += handle =>
        {
            handle.Result.transform.SetParent(roomDictionary[randomLine][hall].doorTransform);
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).localPosition = Vector3.zero;
            roomDictionary[randomLine][hall].doorTransform.GetChild(0).gameObject.SetActive(false);
            roomDictionary[randomLine][hall].IsDoorActivated = true;
        };
    }

    /// <summary>
    /// Same roulette as MapRandomIndex, returning the chosen entry's mapIndex as an index into
    /// mapSpecialAssetReference.
    /// </summary>
    int GetRandomRoom(MapGenerationProbability[] _probability)
    {
        float randomNum = Random.Range(0f, 1f);
        int probIndex = 0;
        float minimum = 0;
        while (probIndex < _probability.Length)
        {
            if (probIndex == 0 && randomNum < _probability[probIndex].mapProbability ||
                probIndex == _probability.Length - 1 && randomNum > minimum ||
                randomNum > minimum && randomNum < minimum + _probability[probIndex].mapProbability)
            {
                break;
            }
            minimum += _probability[probIndex].mapProbability;
            probIndex++;
        }

        return _probability[probIndex].mapIndex;
    }
}
