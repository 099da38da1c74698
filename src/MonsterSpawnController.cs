/*
 * Builds a pool of monsters from per-prefab counts, then releases pooled monsters one at a time on
 * a fixed cycle. Start runs two coroutines: Initialzation creates the instances and sets
 * updateAvailalble, and RunRegenerateRoutine waits for that flag before starting its spawn loop.
 * Monsters come back to the queue through InsertMobToQueue, which each instance is given as its
 * return callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawnController : MonoBehaviour
{
    //--- 연 몬스터 리젠 혹은 몬스터 레이드 시 몬스터 소환 공장.

    public GameObject[] exhibitedMobPrefabs;

    /// <summary>
    /// Holds one digit per prefab, in order, giving how many of that prefab to create, so '3' makes
    /// 3. It must be at least as long as exhibitedMobPrefabs.
    /// </summary>
    public string countCode;

    private int[] Each_Number_Array;

    private Queue<GameObject> queueForEnableMobs = new Queue<GameObject>();

    private bool updateAvailalble;

    public float cycleTime;

    private float delayTime;

    public GameObject PathFindZone;

    private void Start()
    {
        StartCoroutine(Initialzation());
        StartCoroutine(RunRegenerateRoutine());
    }

    private void OnDestroy()
    {
        queueForEnableMobs.Clear();
        queueForEnableMobs = null;
    }

    private void LetsMakeMobObject(GameObject _mob, int _count)
    {
        for(int i =0; i < _count; i++)
        {
            GameObject tempInstance = Instantiate(_mob, this.gameObject.transform);

            tempInstance.GetComponent<MonsterController>().FuncReturnResourceToObjectPooling = InsertMobToQueue;

            queueForEnableMobs.Enqueue(tempInstance);
        }
    }

    //--- 이건 몬스터가 죽을때 실행되는 메서드
    private void InsertMobToQueue(GameObject _mob)
    {
        // A returning monster restarts the countdown, so the next release comes a full cycleTime
        // later.
        delayTime = 0;

        queueForEnableMobs.Enqueue(_mob);
    }

    private IEnumerator Initialzation()
    {
        yield return null;

        Each_Number_Array = new int[countCode.Length];

        for (int i = 0; i < countCode.Length; i++)
        {
            Each_Number_Array[i] = countCode[i] - '0';
        }

        for (int i = 0; i < exhibitedMobPrefabs.Length; i++)
        {
            LetsMakeMobObject(exhibitedMobPrefabs[i], Each_Number_Array[i]);
        }

        yield return null;
        yield return null;
        yield return null;
        yield return null;

        updateAvailalble = true;
         

        // Count is captured first because Dequeue shrinks the queue. This loop empties the queue,
        // so the spawn loop releases only monsters later returned through InsertMobToQueue.
        int count = queueForEnableMobs.Count;

        //---  이 코드는 스폰 지점 주변에 배회하면서 퍼질 오류를 방지하기 위한 코드
        //--  #PathFinding 시스템 관련.
        for(int i =0; i < count; i++)
        {
            GameObject tempInstance = queueForEnableMobs.Dequeue();

            tempInstance.GetComponent<MonsterController>().refCollector.connectedPathFindScript = PathFindZone.GetComponent<GraphPathFindObjectController>();

            tempInstance.SetActive(false);
        }
    }

    //--- 몬스터 대기시간 초과 인지하기
    private IEnumerator RunRegenerateRoutine()
    {
        yield return new WaitUntil(() => updateAvailalble);

        //--- 몬스터 대기썻으면 돌려주기.
        CustomWaitUntil waitRegenerate = new CustomWaitUntil();

        CustomWaitUntil.AssighCondition(waitRegenerate, () => queueForEnableMobs.Count != 0);

        while (true)
        {
            delayTime += Time.deltaTime;

            // Clamping makes the equality test below exact. With cycleTime 2, delayTime stops at
            // 2, one monster is released and delayTime drops to 0.
            if (delayTime > cycleTime) delayTime = cycleTime;


            if (delayTime == cycleTime && queueForEnableMobs.Count > 0)
            {
                GameObject tempInstance = queueForEnableMobs.Dequeue();

                tempInstance.transform.localPosition = Vector2.zero;

                tempInstance.SetActive(true);

                delayTime = 0;
            }

            yield return waitRegenerate;
        }
    }
}
