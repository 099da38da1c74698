/*
 * Pools monster GameObjects in static queues keyed by a stat code. Spawn reuses a queued object
 * for that code, or instantiates the prefab stored under it in UnionFactorRead.mobsDictionary and
 * subscribes ReturnQueue to the controller's return event. ReturnQueue puts the object back in the
 * queue for its selectForBreed code. listForQueue holds the same queues as the dictionary, so
 * ClearAllQueue, run on GameManager's SceneLoadBefore, can destroy the pooled objects and empty
 * both collections.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterCreatureManager : MonoBehaviour
{
    public static Dictionary<int, Queue<GameObject>> dictnaryAllQueue = new Dictionary<int, Queue<GameObject>>();
    public static List<Queue<GameObject>> listForQueue = new List<Queue<GameObject>>();

    private void Awake()
    {
        GameManager _instance = GameManager.Instance;
        _instance.SceneLoadBefore += ClearAllQueue;
    }

    void OnDestroy()
    {
        // When GameManager.Instance is already gone, there is no event left to unsubscribe from.
        if (GameManager.Instance == null) return;
        GameManager _instance = GameManager.Instance;
        _instance.SceneLoadBefore -= ClearAllQueue;
    }

    #region  [ 오브젝트 풀링 함수 선언부 ]
    private static void ClearAllQueue()
    {
        int _length = listForQueue.Count;


        for (int i = 0; i < _length; i++)
        {
            // Only objects sitting in a queue are destroyed here, and monsters that are active in
            // the scene are not touched.
            DestroyObjectInQueue(listForQueue[i]);
            listForQueue[i].Clear();
        }
        listForQueue.Clear();
        dictnaryAllQueue.Clear();
    }

    public static GameObject Spawn(int _statCode, Vector2 worldPoint)
    {
        if (dictnaryAllQueue.ContainsKey(_statCode))
        {
            if (dictnaryAllQueue[_statCode].Count > 0)
            {
                var tempObject = dictnaryAllQueue[_statCode].Dequeue();
                // The object is moved before it is activated, so it appears at the new point.
                tempObject.transform.position = worldPoint;
                tempObject.SetActive(true);

                return tempObject;
            }
            else
            {
                return AssignNewObject(_statCode, worldPoint);
            }
        }

        // The first request for a code creates its queue and registers it in both collections
        // before instantiating.
        if (!dictnaryAllQueue.ContainsKey(_statCode))
        {
            Queue<GameObject> temp = new Queue<GameObject>();
            listForQueue.Add(temp);
            dictnaryAllQueue.Add(_statCode, temp);

            return AssignNewObject(_statCode, worldPoint);
        }
        return null;
    }

    private static GameObject AssignNewObject(int _statCode, Vector2 _worldPoint)
    {
        // Needs the code as a key in mobsDictionary and a scene object named "AllTemporaryMobs",
        // which becomes the parent.
        var temp = GameObject.Instantiate(UnionFactorRead.mobsDictionary[_statCode],
            GameObject.Find("AllTemporaryMobs").transform);
        temp.transform.position = _worldPoint;

        temp.GetComponent<MonsterController>().FuncReturnResourceToObjectPooling
            += ReturnQueue;

        return temp;
    }
    private static void ReturnQueue(GameObject _object)
    {
        // The returned object goes back into a queue only if the code stored in its identity
        // matches a key that Spawn registered.
        int _stateCode = _object.GetComponent<MonsterController>().mobIdentity.selectForBreed;

        _object.transform.parent = GameObject.Find("AllTemporaryMobs").transform;

        if (dictnaryAllQueue.ContainsKey(_stateCode))
        {
            dictnaryAllQueue[_stateCode].Enqueue(_object);
            return;
        }

        // Codes with no queue, for example after ClearAllQueue emptied the dictionary, get the
        // object destroyed instead.
        Destroy(_object);
    }

    private static void DestroyObjectInQueue(Queue<GameObject> _thing)
    {
        // The count is read once because Dequeue shrinks the queue on each pass.
        int _threeCount = _thing.Count;

        for (int i = 0; i < _threeCount; i++)
        {
            Destroy(_thing.Dequeue());
        }
    }
    #endregion
}
