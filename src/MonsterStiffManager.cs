/*
 * Keeps a fixed pool of frozen-monster sprite copies. After each scene load it instantiates
 * maxStiffCount inactive copies of GeneralStiffOb under this object, and AssignMobStiff copies a
 * monster's transform and sprite look onto the next slot. Before the next scene load every copy is
 * destroyed and the list emptied. The list, queue and cursor are static, so all instances and the
 * static assign call share them. CreationStiff must have run before AssignMobStiff, which indexes
 * allStiffList directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 몬스터 동결 처리에 사용됩니다. <br/>
/// SingletonBehaviour&lt;GameManager&gt;.Instance 씬 전환 시 Destroy 호출로 인해 <br/>
/// 몬스터 동결 부자연스러움을 줄이기 위해 풀링 방식 사용하여 제작되었습니다.
/// </summary>
public class MonsterStiffManager : MonoBehaviour
{
    public GameObject GeneralStiffOb;
    [SerializeField]
    public static int maxStiffCount = 10;
    [HideInInspector]
    public static List<GameObject> allStiffList = new List<GameObject>();
    public static Queue<GameObject> enableStiffQueue = new Queue<GameObject>();
    /// <summary>
    /// Number of slots handed out since the last wrap, so the next slot is index curPivot; with 10
    /// slots, calls one to ten fill indices 0 to 9, and the eleventh wraps to 0.
    /// </summary>
    private static int curPivot = 0;
    private void Awake()
    {
        // The pool is built after each scene load and torn down before the next one.
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += CreationStiff;
        SingletonBehaviour<GameManager>.Instance.SceneLoadBefore += DestroyAllStiff;
    }
    private void OnDestroy()
    {
        // During shutdown GameManager may already be gone, and unsubscribing is then skipped.
        if (SingletonBehaviour<GameManager>.Instance == null)
        {
            return;
        }
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= CreationStiff;
        SingletonBehaviour<GameManager>.Instance.SceneLoadBefore -= DestroyAllStiff;
    }
    public static void AssignMobStiff(GameObject _mob, SpriteRenderer _spriteR)
    {
        if (curPivot < maxStiffCount)
        {
            curPivot++;
            allStiffList[curPivot - 1].SetActive(true);
            allStiffList[curPivot - 1].transform.position = _mob.transform.position;
            allStiffList[curPivot - 1].transform.localScale = _mob.transform.lossyScale;
            allStiffList[curPivot - 1].transform.rotation = _mob.transform.rotation;
            allStiffList[curPivot - 1].GetComponent<SpriteRenderer>().sprite = _spriteR.sprite;
            allStiffList[curPivot - 1].GetComponent<SpriteRenderer>().color = _spriteR.color;
            allStiffList[curPivot - 1].GetComponent<SpriteRenderer>().sortingOrder = _spriteR.sortingOrder;
            enableStiffQueue.Enqueue(allStiffList[curPivot - 1]);
        }
        else
        {
            // With the pool used up, the oldest queue entry is dropped and slot 0 is reused in
            // place without being deactivated first.
            enableStiffQueue.Dequeue();
            // Pivot restarts at 0 and is advanced after use, so the next call takes index 1.
            curPivot = 0;
            allStiffList[curPivot].SetActive(true);
            allStiffList[curPivot].transform.position = _mob.transform.position;
            allStiffList[curPivot].transform.localScale = _mob.transform.lossyScale;
            allStiffList[curPivot].transform.rotation = _mob.transform.rotation;
            allStiffList[curPivot].GetComponent<SpriteRenderer>().sprite = _spriteR.sprite;
            allStiffList[curPivot].GetComponent<SpriteRenderer>().color = _spriteR.color;
            allStiffList[curPivot].GetComponent<SpriteRenderer>().sortingOrder = _spriteR.sortingOrder;
            enableStiffQueue.Enqueue(allStiffList[curPivot]);
            curPivot++;
        }
    }
    public void CreationStiff()
    {
        for (int i = 0; i < maxStiffCount; i++)
        {
            GameObject stiff = Instantiate(GeneralStiffOb, transform);
            allStiffList.Add(stiff);
            stiff.SetActive(false);
        }
    }
    public void DestroyAllStiff()
    {
        // Resetting the cursor makes the next scene's assignments start at slot 0 of the new pool.
        curPivot = 0;

        for (int i = 0; i < enableStiffQueue.Count; i++)
        {
            enableStiffQueue.Dequeue();
        }
        enableStiffQueue.Clear();

        for (int i = 0; i < allStiffList.Count; i++)
        {
            // Destroy takes effect at the end of the frame, so the sprites are cleared first.
            allStiffList[i].GetComponent<SpriteRenderer>().sprite = null;
        }

        for (int i = 0; i < allStiffList.Count; i++)
        {
            Destroy(allStiffList[i]);
        }
        allStiffList.Clear();
    }
}
