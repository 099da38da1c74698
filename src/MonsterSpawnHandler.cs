using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a room from monsterBreedCode and monsterCountRatio and answers whether every monster has
/// been cleared.
/// </summary>
public class MonsterSpawnHandler : MonoBehaviour
{
    public GraphPathFindObjectController connectedController;
    //--- 데이터 설정에 관한 스택.
    Stack<int> mobStackNumber = new Stack<int>();

    Stack<float> ratioStack = new Stack<float>();

    //--- 씬이 이제 맨 처음 입장하면 1웨이브에서 이런 몬스터들이 나온다는 영역에 박제할 데이터 리스트
    //--- 이 버전은 히든방. 

    [Space]
    public string monsterBreedCode;

    private List<int> allMobsListInFirstWave = new List<int>();
    //--- 각 종을 대표하는 몬스터 전체 리스트

    [Space]
    public string monsterCountRatio;

    private List<int> allMobsRatioList = new List<int>();
    //--- 각 종에 대한 몬스터 전체 규모에 대한 비율 데이터

    [Space]
    public bool isAllEqualCount;

    [Space]
    public int maxMonsterCount;

    [HideInInspector]
    public Vector2 roomPosition;

    //--- 이 아래 리스트는 몬스터들이 퍼지지 못하게 가둬둘 영역이 필요할 시 부모 이하의 모든 몬스터를 박제하는 리스트로 사용된다.
    //--- 별도의 몬스터 리젠 시스템은 없다.

    [HideInInspector]
    public List<GameObject> allMobsList = new List<GameObject>();

    private int pivot;

    private float result;

    [HideInInspector]
    public int countAllMobs;

    private int indexPivot;

    public void GenerationInitial()
    {
        RunAssignMobBreedList(allMobsListInFirstWave, monsterBreedCode);

        
        RunAssignMobRatioList(allMobsRatioList, monsterCountRatio);

        // Counts allMobsList only, not the monsters made by GenerationRatioCount.
        countAllMobs = allMobsList.Count;
    }

    public void LetsRead()
    {
        for (int i = 0; i < allMobsList.Count; i++)
        {
            allMobsList[i].transform.position = transform.position;
            allMobsList[i].transform.SetParent(transform);
            //--- 기초적인 방 밖에서 갇힌 시 가둬둘 위치 배치

            allMobsList[i].GetComponent<MonsterController>().refCollector.connectedPathFindScript = connectedController;
        }
    }

    //--- 새로 시작하는 방은 리스트에 몬스터 품종과 각 품종의 비율을 불러온 뒤, 통합 채프에 따른 생성 비율을 리스트로 만들어서 뿌림
    private void RunAssignMobBreedList(List<int> _list, string _codes)
    {
        pivot = 0;

        result = 0;

        while (pivot < _codes.Length)
        {
            result = 0;

            for (int i = pivot; i < _codes.Length; i++)
            {
                int tempNum = _codes[i] - '0';

                // Every negative value is a non-digit and ends the current number.
                if (tempNum > 0 || tempNum == 0)
                {
                    mobStackNumber.Push(tempNum);
                }

                else
                {
                    pivot++;
                    break;
                }

                pivot++;
            }

            int tempCount = mobStackNumber.Count;

            for (int i = 0; i < tempCount; i++)
            {
                // Popping returns digits last first, so index i is the 10^i place: pushes 1,2
                // rebuild 12.
                float tempNum = mobStackNumber.Pop() * Mathf.Pow(10, i);

                result = result + tempNum;
            }

           _list.Add((int)result);
        }
    }

    private void RunAssignMobRatioList(List<int> _list, string _codes)
    {
        pivot = 0;

        result = 0;

        int isToltalRatioOver = 0;

        int countMob = 0;

        while (pivot < _codes.Length)
        {
            result = 0;

            for (int i = pivot; i < _codes.Length; i++)
            {
                int tempNum = _codes[i] - '0';

                // Once the percents read so far add up past 100, parsing stops.
                if (_codes[i] == '/' || isToltalRatioOver > 100)
                {
                    pivot++;
                    break;
                }

                ratioStack.Push(tempNum);

                pivot++;
            }

            int tempCount = ratioStack.Count;

            for (int i = 0; i < tempCount; i++)
            {
                float tempNum = ratioStack.Pop() * Mathf.Pow(10, i);

                result = result + tempNum;
            }

            isToltalRatioOver = isToltalRatioOver + (int)result;

            // A zero share or a reached cap stops parsing, and every later breed gets no entry.
            if (result == 0 || countMob >= maxMonsterCount)
            {
                return;
            }

            float mobRatio = maxMonsterCount * (result / 100f);

            // Shares below one monster become 1 or 0 by chance, with odds equal to the fraction.
            if (mobRatio < 1 && mobRatio > 0)
            {
                if (Random.Range(0.01f, 1) <= mobRatio)
                {
                    countMob++;
                    _list.Add(1);
                }

                else
                {
                    _list.Add(0);
                }
            }

            else
            {
                // Larger shares drop their fraction, so 2.7 monsters become 2.
                countMob = countMob + (int)mobRatio;
                _list.Add((int)mobRatio);
            }
        }
    }

    //---  하나- 하나씩 생성해서 리스트에 넣고, 그 리스트를 활용하여 모든 몬스터를 정지시키거나, 모든 몬스터를 뒤지게 만듬.

    public void GenerationRatioCount()
    {
        for (int i = 0; i < allMobsRatioList.Count; i++)
        {
            for(int j = 0; j < allMobsRatioList[i]; j++)
            {
                // Breed and ratio lists pair by index; more ratio entries than breeds throws.
                GameObject tempInstance = CreationMonster(allMobsListInFirstWave[i], this.gameObject);
                tempInstance.transform.SetParent(this.transform);
                tempInstance.transform.position = this.transform.position;

                tempInstance.GetComponent<MonsterController>().refCollector.connectedPathFindScript = connectedController;
            }

            // Records the last breed index handled, which IsMobAllEliminated compares against.
            indexPivot = i;
        }
    }

    private static GameObject CreationMonster(float _number, GameObject _parent)
    {
        GameObject tempObject = null;

        // A breed code with no dictionary entry spawns breed 1 instead.
        if (UnionFactorRead.mobsDictionary.TryGetValue((int)_number, out GameObject _obj))
        {
            tempObject = MonsterCreatureManager.Spawn((int)_number, _parent.transform.position);
        }

        else
        {
            tempObject = MonsterCreatureManager.Spawn(1, _parent.transform.position);
        }

        return tempObject;
    }

    public void EliminationAllMobs()
    {

    }

    public bool IsMobAllEliminated()
    {
        // Counts every child transform, so any non-monster child keeps this false.
        if(indexPivot == allMobsRatioList.Count -1 && transform.childCount == 0)
        {
            return true;
        }

        return false;
    }

    //--- 일반 몬스터만 남아있는지 파악함. 일반 몬스터만 남아있는지 파악하는 메서드. 이건 BS 씬 변환시 사용함.
    public bool IsOnlyRemainMobsForNonAtack()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            // Every child with a MonsterController must pass; children without one are skipped.
            if(transform.GetChild(i).TryGetComponent(out MonsterController _controller))
            {
                if (_controller.mobIdentity.selectForBreed != 21 && _controller.mobIdentity.selectForBreed != 45)
                {
                    return false;
                }
            }
        }

        return true;
    }

    //--- 맵 밖으로 배회하여 떠도는 일반 몬스터들 체력 정지 시킴. 왔다 갔다 하는 것 방지
    public void RunRowHpAllMob()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).TryGetComponent(out MonsterController _controller))
            {
                _controller.refCollector.getMobStat.curHp = -1;
            }
        }
    }

    public void MoveMobsOutside()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            float xDifferent = Mathf.Abs(transform.GetChild(i).transform.position.x - roomPosition.x);

            // Monsters more than 16 units across from roomPosition go back to the spawn point.
            if(16f < xDifferent)
            {
                transform.GetChild(i).transform.position = transform.position;
            }
        }
    }

    private void OnDestroy()
    {
        allMobsList.Clear();
        allMobsList = null;
    }
}
