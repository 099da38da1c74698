/*
 * Runs two independent timed spawn sequences for a room and opens the exit once both are spent and
 * cleared. Start parses every wave's breed codes and the fixed waves' counts, then starts one
 * coroutine per kind. Each coroutine waits its wave's delay, records the wave index and spawns
 * monsters as children of this object. Fixed waves spawn a set count per breed, given as a percent
 * of the wave's maximum, while randomed waves draw each monster's breed by weight. The parsers
 * share pivot, result and the digit stacks, and each call resets or empties them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterWaveHandler : MonoBehaviour
{
    public GraphPathFindObjectController connectedController;
    public strFixedWave[] fixedWaveInform;

    public strRandomWave[] randomedWaveInforms;

    /// <summary>
    /// Breed indices drawn for the current randomed wave. GenerateRandomedMob drains it, so nothing
    /// carries over to the next wave.
    /// </summary>
    private Queue<int> queueSelectedNumber = new Queue<int>();

    /// <summary>
    /// Digits are pushed left to right and popped last digit first, so the pop count is the power
    /// of ten for each digit.
    /// </summary>
    Stack<int> mobStackNumber = new Stack<int>();

    Stack<float>ratioStack = new Stack<float>();

    private List<int>[] allBreedFixedMobLists;

    private List<int>[] allRatioFixedMobLists;
    
    private List<int>[] allWatingTimeFixedMobLists;

    private List<GameObject>[] allObjectFixedMobLists;
    
    private List<int>[] allBreedRandomedMobLists;

    private List<int>[] allValueRandomedMobLists;

    private List<int>[] allWatingTimeRandomedMobLists;

    private List<GameObject>[] allObjectRandomedMobLists;

    private int pivot;

    private float result;

    private int fixedSpawnIndexPivot = -1;

    private int randomedSpawnIndexPivot = -1;

    private float curFixedTime;
    private float curRandomedTime;

    CustomWaitForSeconds delayFixed = new CustomWaitForSeconds();
    CustomWaitForSeconds delayRandomed = new CustomWaitForSeconds();

    public bool isEnd;

    //---- 안개벽 스폰할수있게 (고정시간만)
    public GameObject m_ExitDoor;

    public Transform blackFog;

    public AudioController exitAudio;

    private void Start()
    {
        // Each delay gets a getter, not a value, so a coroutine sets curFixedTime or
        // curRandomedTime before yielding to pick that wave's wait.
        CustomWaitForSeconds.AssighDelayTime(delayFixed, () => curFixedTime);

        CustomWaitForSeconds.AssighDelayTime(delayRandomed, () => curRandomedTime);

        InitizFixedWave();

        InitizRandomedWave();

        StartCoroutine(StartFixedWave());

        StartCoroutine(StartRandomedWave());
    }

    private void Update()
    {
        //--- 자식 갯수가 0이면 문 나타나게함.
        int objectCount = this.transform.childCount;

        // The pivots start at -1 and are set only after a wave's wait, so the check waits for the
        // last wave of both kinds to be spawned; an empty wave array counts as done.
        if (!isEnd && fixedSpawnIndexPivot == fixedWaveInform.Length -1 && randomedSpawnIndexPivot == randomedWaveInforms.Length -1 && objectCount == 0)
        {
            isEnd = true;

            // The fog slides to local x 60 over three seconds. The room text, exit sound and exit
            // door come only when that tween completes.
            blackFog.DOLocalMoveX(60f, 3f).SetEase(Ease.InQuart).OnComplete(() =>
            {
                SingletonBehaviour<UIManager>.Instance.notificationUI.RoomText();
                exitAudio.PlayAudio(true);
                blackFog.gameObject.SetActive(false);
                m_ExitDoor.SetActive(true);
            });

            // Deactivating this object stops Update and both coroutines.
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Splits code into whole numbers, each ended by any character whose code is below '0', such as
    /// '/'. For example, "12/7" pushes 1 and 2, pops 2×1 + 1×10 = 12, then reads 7, giving [12, 7].
    /// Two separators in a row add a 0.
    /// </summary>
    private void AssignListWaveInforms(List<int> _list, string code)
    {
        pivot = 0;
        result = 0;

        while (pivot < code.Length)
        {
            result = 0;

            for (int i = pivot; i < code.Length; i++)
            {
                int tempNum = code[i] - '0';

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
                float tempNum = mobStackNumber.Pop() * Mathf.Pow(10, i);

                result = result + tempNum;
            }

            _list.Add((int)result);
        }
    }

    private void InitizFixedWave()
    {
        allBreedFixedMobLists = new List<int>[fixedWaveInform.Length];
        allRatioFixedMobLists = new List<int>[fixedWaveInform.Length];
        allWatingTimeFixedMobLists = new List<int>[fixedWaveInform.Length];
        allObjectFixedMobLists = new List<GameObject>[fixedWaveInform.Length];


        for (int i = 0; i < allBreedFixedMobLists.Length; i++)
        {
            allBreedFixedMobLists[i] = new List<int>();
            allRatioFixedMobLists[i] = new List<int>();
            allWatingTimeFixedMobLists[i] = new List<int>();
            allObjectFixedMobLists[i] = new List<GameObject>();
        }

        for(int i =0; i < fixedWaveInform.Length; i++)
        {
            // Breed and count lists are index-aligned: count k is how many of breed k to spawn.
            AssignListWaveInforms(allBreedFixedMobLists[i], fixedWaveInform[i].mobFixedBreedCode);

            RunAssignMobRatioList(allRatioFixedMobLists[i], ref fixedWaveInform[i]);
        }
    }

    /// <summary>
    /// Reads each number in mobFixedRatioCode as a percent of maxMonsterCount and stores the spawn
    /// count. For example, maximum 10 and "30/50/20" give 3, 5 and 2. Counts are truncated, so 25
    /// percent of 10 gives 2. A share below one monster becomes a roll: maximum 2 and "30" give
    /// 0.6, so the count is 1 when Random.Range(0.01f, 1) is at most 0.6, else 0.
    /// </summary>
    private void RunAssignMobRatioList(List<int> _list, ref strFixedWave _inform)
    {
        pivot = 0;

        result = 0;

        int isToltalRatioOver = 0;

        int countMob = 0;

        while (pivot < _inform.mobFixedRatioCode.Length)
        {
            result = 0;

            for (int i = pivot; i < _inform.mobFixedRatioCode.Length; i++)
            {
                int tempNum = _inform.mobFixedRatioCode[i] - '0';

                // Once earlier percents sum past 100, the next segment breaks on its first
                // character with nothing pushed. Its result is then 0, and the check below
                // returns.
                if (_inform.mobFixedRatioCode[i] == '/' || isToltalRatioOver > 100)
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

            // A 0 segment or reaching the maximum ends parsing. Breeds past that point get no
            // count entry and spawn nothing.
            if (result == 0 || countMob >= _inform.maxMonsterCount)
            {
                return;
            }

            float mobRatio = _inform.maxMonsterCount * (result / 100f);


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
                countMob = countMob + (int)mobRatio;
                _list.Add((int)mobRatio);
            }
        }
    }

    /// <summary>
    /// Spawns _ratio[i] monsters of breed _breed[i], so the breed list must be at least as long as
    /// the count list. Parenting them here is what Update's child count watches.
    /// </summary>
    private void GenerateRatioCount(List<int> _breed, List<int> _ratio)
    {
        for (int i = 0; i < _ratio.Count; i++)
        {
            for (int j = 0; j < _ratio[i]; j++)
            {
                GameObject tempInstance = CreationMonster(_breed[i], this.gameObject);

                tempInstance.transform.GetComponent<MonsterController>().refCollector.connectedPathFindScript = connectedController;

                tempInstance.transform.GetComponent<MonsterController>().isPlayerInSight = true;

                tempInstance.transform.SetParent(this.gameObject.transform);

                tempInstance.SetActive(true);  
            }
        }
    }

    private void InitizRandomedWave()
    {
        allBreedRandomedMobLists = new List<int>[randomedWaveInforms.Length];
        allValueRandomedMobLists = new List<int>[randomedWaveInforms.Length];
        allWatingTimeRandomedMobLists = new List<int>[randomedWaveInforms.Length];
        allObjectRandomedMobLists = new List<GameObject>[randomedWaveInforms.Length];

        for (int i = 0; i < randomedWaveInforms.Length; i++)
        {
            allBreedRandomedMobLists[i] = new List<int>();
            allValueRandomedMobLists[i] = new List<int>();
            allWatingTimeRandomedMobLists[i] = new List<int>();
            allObjectRandomedMobLists[i] = new List<GameObject>();
        }

        for (int i = 0; i < randomedWaveInforms.Length; i++)
        {
            AssignListWaveInforms(allBreedRandomedMobLists[i], randomedWaveInforms[i].mobBreedCode);
        }
    }

    /// <summary>
    /// Turns mobRandomCode into running weight totals, then draws maxMonsterCount breed indices.
    /// For example, "5/3/2" gives [5, 8, 10]. Random.Range(0, 10) returns 0 to 9, so 0–4 pick index
    /// 0, 5–7 index 1 and 8–9 index 2.
    /// </summary>
    private void AssignMobRandomList(List<int> _list, ref strRandomWave _inform)
    {
        pivot = 0;

        result = 0;

        int isToltalRatioOver = 0;

        int toltalRatio = 0;

        int countMob = 0;

        while (pivot < _inform.mobRandomCode.Length)
        {
            result = 0;

            for (int i = pivot; i < _inform.mobRandomCode.Length; i++)
            {
                int tempNum = _inform.mobRandomCode[i] - '0';

                if (_inform.mobRandomCode[i] == '/')
                {
                    pivot++;
                    break;
                }

                isToltalRatioOver = isToltalRatioOver + tempNum;

                ratioStack.Push(tempNum);

                pivot++;
            }

            int tempCount = ratioStack.Count;

            for (int i = 0; i < tempCount; i++)
            {
                float tempNum = ratioStack.Pop() * Mathf.Pow(10, i);

                result = result + tempNum;
            }

            toltalRatio = toltalRatio + (int)result;

            _list.Add(toltalRatio);
        }

        // Without the toltalRatio > 0 check, all-zero weights would never end this loop. With a
        // positive total, every draw falls below the last entry, so each pass adds one pick.
        while(countMob < _inform.maxMonsterCount && toltalRatio > 0)
        {
            int selecteNumber = Random.Range(0, toltalRatio);

            for(int i = 0; i < _list.Count; i++)
            {
                if(selecteNumber < _list[i])
                {
                    queueSelectedNumber.Enqueue(i);
                    countMob++;
                    break;
                }
            }
        }
    }

    //--- 몬스터 수량 할당 및 몬스터 비율 생성 생성.
    private void GenerateRandomedMob(List<int> _breed)
    {
       //--- 해당 큐에 들어온 인덱스에 대한 몬스터 소환
        while(queueSelectedNumber.Count > 0)
        {
            GameObject tempInstance = CreationMonster(_breed[queueSelectedNumber.Dequeue()], this.gameObject);

            tempInstance.transform.GetComponent<MonsterController>().refCollector.connectedPathFindScript = connectedController;

            tempInstance.transform.GetComponent<MonsterController>().isPlayerInSight = true;

            tempInstance.transform.SetParent(this.gameObject.transform);

            tempInstance.SetActive(true);
        }
    }

    /// <summary>
    /// Falls back to breed 1 when the number is not a key of UnionFactorRead.mobsDictionary. The
    /// float argument is truncated to int.
    /// </summary>
    private static GameObject CreationMonster(float _number, GameObject _parent)
    {
        GameObject tempObject = null;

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

    public IEnumerator StartFixedWave()
    {
        for(int i =0; i < fixedWaveInform.Length; i++)
        {
            // Each wait starts after the previous wave has spawned, so the wait codes are gaps
            // between waves, not times from Start.
            curFixedTime = fixedWaveInform[i].fixedSpawnWaitngCode;

            yield return delayFixed;

            // The index is set just before the synchronous spawn, so by the next Update the wave's
            // monsters are already children and the end check cannot fire early.
            fixedSpawnIndexPivot = i;

            GenerateRatioCount(allBreedFixedMobLists[i], allRatioFixedMobLists[i]);
        }
    }

    public IEnumerator StartRandomedWave()
    {
        for (int i = 0; i < randomedWaveInforms.Length; i++)
        {
            curRandomedTime = randomedWaveInforms[i].SpawnWaitngCode;

            yield return delayRandomed;

            randomedSpawnIndexPivot = i;

            // Weights are parsed only when this wave's turn comes, right before its draws are
            // spawned.
            AssignMobRandomList(allValueRandomedMobLists[i], ref randomedWaveInforms[i]);

            GenerateRandomedMob(allBreedRandomedMobLists[i]);
        }
    }
    private void OnDestroy()
    {
        for (int i = 0; i < allObjectFixedMobLists.Length; i++)
        {
            allObjectFixedMobLists[i].Clear();
        }
    }
}
