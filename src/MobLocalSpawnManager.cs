/*
 * Finds the monster spawners under two named sibling containers, initializes them and gives each
 * the position of the nearest object, this one or an ancestor, that has a RoomController.
 * RunAllSpawner starts every spawner and sets tryOnce. From then on, Update deactivates this
 * object once every spawner reports all its mobs eliminated. Each frame it also asks every spawner
 * to lower mob HP, but only when all of them report that only non-attacking mobs remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobLocalSpawnManager : MonoBehaviour
{
    List<MonsterSpawnHandler> allSpawnersScripts = new List<MonsterSpawnHandler>();
    public string NameSpawnersType1;
    public string NameSpawnersType2;
    public bool test;

    GameObject parents;
    GameObject parentsSpawnersType1;
    GameObject parentsSpawnersType2;
    [HideInInspector] public GameObject roomObject;
    private bool tryOnce;

    private void Start()
    {
        // Requires a parent transform, and both containers named NameSpawnersType1 and
        // NameSpawnersType2 must be among its direct children, because the loops below use them
        // without a check.
        parents = transform.parent.gameObject;


        // If several children share a name, the later child overwrites the earlier match.
        for (int i = 0; i < parents.transform.childCount; i++)
        {
            if (parents.transform.GetChild(i).name == NameSpawnersType1)
            {
                parentsSpawnersType1 = parents.transform.GetChild(i).gameObject;
            }
            else if(parents.transform.GetChild(i).name == NameSpawnersType2)
            {
                parentsSpawnersType2 = parents.transform.GetChild(i).gameObject;
            }
        }

        for (int i=0;i< parentsSpawnersType1.transform.childCount; i++)
        {
            // Only direct children of each container are scanned, and children without a
            // MonsterSpawnHandler are skipped.
            parentsSpawnersType1.transform.GetChild(i).TryGetComponent<MonsterSpawnHandler>(out MonsterSpawnHandler temp);

           if (temp != null)
            {
                allSpawnersScripts.Add(temp);
            }
        }
        for(int i=0;i<parentsSpawnersType2.transform.childCount;i++)
        {
            parentsSpawnersType2.transform.GetChild(i).TryGetComponent<MonsterSpawnHandler>(out MonsterSpawnHandler temp);

            if(temp != null)
            {
                allSpawnersScripts.Add(temp);
            }
        }

        for (int i =0 ;i<allSpawnersScripts.Count;i++)
        {
            allSpawnersScripts[i].GenerationInitial();
        }

        // The room search must come before InitzRoomPositionToAllSpawner, which reads roomObject.
        SearchRoomObject(this.gameObject);

        InitzRoomPositionToAllSpawner();

    }

    private void Update()
    {
        // The tryOnce gate makes the elimination check count only after RunAllSpawner has run.
        if (tryOnce && IsEliminatedAllMobs())
        {
            this.gameObject.SetActive(false);
        }

        // With test on, this starts the spawners from Update once, because RunAllSpawner sets
        // tryOnce.
        if (test)
        {
            if (!tryOnce)
            {
                RunAllSpawner();
            }
        }

        // Runs every frame, whether or not spawning has started.
        RunRowHpAllMobEachSpawner();
    }

    public void RunAllSpawner()
    {
        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            allSpawnersScripts[i].GenerationRatioCount();
        }
        tryOnce = true;
    }

    public void DeployAllMobsOutside()
    {
        StartCoroutine(DeployForOutOfBox());
    }

    // 스포너 리스트를 순환하며 몬스터들이 남아있는지 체크 한다
    // 만약 남은 몬스터 모두가 어택게이지가 유지되지 않고 있다면 체력을 줄이는 커맨드 함수를 스포너에게 이어서 실행 요청한다
    void RunRowHpAllMobEachSpawner()
    {
        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            if (!allSpawnersScripts[i].IsOnlyRemainMobsForNonAtack())
            {
                return;
            }
        }

        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            allSpawnersScripts[i].RunRowHpAllMob();
        }

    }

    bool IsGetRoomCntr(GameObject _object)
    {
        _object.TryGetComponent<RoomController>(out RoomController temp);

        if (temp != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Climbs one parent per recursive call. If no object up to the root has a RoomController,
    /// roomObject stays null and SetRoomPostion returns Vector2.zero.
    /// </summary>
    void SearchRoomObject(GameObject _object)
    {
        GameObject tempObject = _object;

        if (IsGetRoomCntr(tempObject))
        {
            roomObject = tempObject;
            return;
        }

        if (_object.transform.parent != null)
        {
            SearchRoomObject(tempObject.transform.parent.gameObject);
        }

    }

    void InitzRoomPositionToAllSpawner()
    {
        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            allSpawnersScripts[i].roomPosition = SetRoomPostion();
        }
    }

    bool IsEliminatedAllMobs()
    {
        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            if (!allSpawnersScripts[i].IsMobAllEliminated())
            {
                return false;
            }
        }
        return true;
    }

    Vector2 SetRoomPostion()
    {
        if (roomObject != null)
        {
            return roomObject.transform.position;
        }

        return Vector2.zero;
    }

    IEnumerator DeployForOutOfBox()
    {
        // Waits one second before the mobs of every spawner are moved outside.
        yield return new WaitForSeconds(1);
        for (int i = 0; i < allSpawnersScripts.Count; i++)
        {
            allSpawnersScripts[i].MoveMobsOutside();
        }
    }
}
