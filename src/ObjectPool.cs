/*
 * Keeps one queue of inactive instances per prefab slot. Awake fills each queue with prefabAmount
 * objects, GetObject hands them out, and activateObject tracks the live ones. Each instance
 * carries a ReturnObject that GetObject stamps with its queue index and the pool key.
 * ReturnObject.Return goes back through ObjectPoolManager with that key, and
 * ObjectPool.ReturnObject requeues the instance under the given index. In Random mode, every fill
 * picks a random prefab; in InOrder mode, GetObject without a code cycles through the slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    [SerializeField] GameObject[] prefab;
    /// <summary>
    /// The number of instances per queue at fill time; GetObject creates more when a queue is
    /// empty, so this is a starting size, not a cap.
    /// </summary>
    [SerializeField] int prefabAmount;
    [SerializeField] string key;
    [SerializeField] InstantiateType instantiateType;
    [SerializeField] bool isDestroy;
    [SerializeField] bool isAwake;

    List<Queue<GameObject>> objectPool;
    /// <summary>
    /// Instances handed out and not yet returned; OnDestroy and DestroyAllObject destroy whatever
    /// is still listed.
    /// </summary>
    [SerializeField] List<GameObject> activateObject;

    /// <summary>
    /// Next queue for InOrder handouts that pass no explicit code.
    /// </summary>
    private int prefabCode;

    void Awake()
    {
        objectPool = new List<Queue<GameObject>>();
        activateObject = new List<GameObject>();

        if (prefab != null && prefab.Length > 0)
        {
            for (int frefabIndex = 0; frefabIndex < prefab.Length; frefabIndex++)
            {
                objectPool.Add(new Queue<GameObject>());

                for (int index = 0; index < prefabAmount; index++)
                {
                    // In Random mode, queue i holds random prefabs rather than prefab i; for
                    // example, 3 prefabs with prefabAmount 5 give 3 queues of 5 mixed instances.
                    objectPool[frefabIndex].Enqueue(CreateNewObject(prefab[instantiateType == InstantiateType.Random ? Random.Range(0, prefab.Length) : frefabIndex]));
                }
            }
        }
    }

    void Start()
    {
        // With isAwake set, the pool registers itself under its serialized key; otherwise a script
        // registers it through AddObjectPool.
        if (isAwake)
        {
            SingletonBehaviour<ObjectPoolManager>.Instance.AddObjectPool(key, this);
        }

        // 씬 시작전 초기화
        if(SingletonBehaviour<GameManager>.Instance != null)
        {
            GameManager instance = SingletonBehaviour<GameManager>.Instance;
            instance.SceneLoadBefore += ReturnAllObject;
        }
    }
    void OnDestroy()
    {
        // 모든 인스턴스 제거
        while (activateObject.Count > 0)
        {
            GameObject returnObject = activateObject[0];
            activateObject.RemoveAt(0);
            Destroy(returnObject);
        }
        activateObject.Clear();
        activateObject = null;

        // 씬 시작전 초기화
        if (SingletonBehaviour<GameManager>.Instance != null)
        {
            GameManager instance = SingletonBehaviour<GameManager>.Instance;
            instance.SceneLoadBefore -= ReturnAllObject;
        }

        // 풀 삭제
        if (SingletonBehaviour<ObjectPoolManager>.Instance != null && isDestroy)
        {
            SingletonBehaviour<ObjectPoolManager>.Instance.RemoveObjectPool(key);
        }
    }

    // GameManager가 씬 시작전 호출
    public void ReturnAllObject()
    {
        // The loop ends only as the returns shrink activateObject, which ObjectPool.ReturnObject
        // does by removing the instance.
        while (activateObject.Count > 0)
        {
            ReturnObject component = activateObject[0].GetComponent<ReturnObject>();

            component.Return();
        }
    }

    // 스크립트로 사용시
    public void AddObjectPool(string _key, int _amount)
    {
        // Awake has already filled the queues with the serialized prefabAmount, so the new amount
        // only affects later fills through SetObjectPool.
        key = _key;
        prefabAmount = _amount;

        SingletonBehaviour<ObjectPoolManager>.Instance.AddObjectPool(_key, this);
    }

    // 기본 풀
    //포지션 지정
    public GameObject GetObject(Vector3 _position, int _prefabCode = -1, Transform _transform = null)
    {
        if (prefab.Length == 0)
        {
            return null;
        }

        GameObject instance;
        // A code of -1 means prefabCode is used, while an explicit code picks that queue and
        // leaves the InOrder cursor alone. With 3 prefabs in InOrder mode, three calls without a
        // code use queues 0, 1 and 2, and prefabCode then wraps to 0.
        int code = _prefabCode != -1 ? _prefabCode : prefabCode;

        if (objectPool[code].Count > 0)
        {
            instance = objectPool[code].Dequeue();
        }
        else
        {
            instance = CreateNewObject(prefab[instantiateType == InstantiateType.Random ? Random.Range(0, prefab.Length) : code]);
        }

        activateObject.Add(instance);

        instance.transform.GetComponent<ReturnObject>().SetReturnCode(code, key);
        instance.transform.SetParent(_transform);
        instance.transform.position = _position;
        instance.SetActive(true);

        if (instantiateType == InstantiateType.InOrder && _prefabCode == -1)
        {
            // Pre-increments, then wraps to 0 once the index reaches prefab.Length.
            prefabCode = ++prefabCode < prefab.Length ? prefabCode : 0;
        }

        return instance;
    }
    public GameObject GetObject(Vector3 _position, Transform _transform = null)
    {
        if (prefab.Length == 0)
        {
            return null;
        }

        GameObject instance;

        // Uses queue 0 and code 0 whatever the mode, and never advances prefabCode.
        if (objectPool[0].Count > 0)
        {
            instance = objectPool[0].Dequeue();
        }
        else
        {
            instance = CreateNewObject(prefab[instantiateType == InstantiateType.Random ? Random.Range(0, prefab.Length) : 0]);
        }

        activateObject.Add(instance);

        instance.transform.GetComponent<ReturnObject>().SetReturnCode(0, key);

        instance.transform.SetParent(_transform);
        instance.transform.position = _position;
        instance.SetActive(true);

        return instance;
    }

    public void ReturnObject(GameObject _prefab, int _prefabCode = 0)
    {
        activateObject.Remove(_prefab);

        // An active instance is reparented under the pool, deactivated and queued under
        // _prefabCode; one that arrives already inactive is destroyed instead.
        if (_prefab.activeInHierarchy)
        {
            _prefab.transform.SetParent(transform);
            _prefab.SetActive(false);
            objectPool[_prefabCode].Enqueue(_prefab);
        }
        else
        {
            Destroy(_prefab);
        }
    }

    // 인스턴스 변경
    // 아예 씹어버림
    // 엄밀히 말하면 풀은 유지된다!
    public void SetObjectPool(GameObject _prefab)
    {
        // Every existing instance, queued or handed out, is destroyed before the new prefabs are
        // set, even when the argument turns out to be null.
        DestroyAllObject();

        if (_prefab == null)
        {
            return;
        }

        prefab = new GameObject[1] { _prefab };
        prefabCode = 0;

        objectPool = new List<Queue<GameObject>>();
        objectPool.Add(new Queue<GameObject>());

        for (int index = 0; index < prefabAmount; index++)
        {
            objectPool[0].Enqueue(CreateNewObject(prefab[0]));
        }
    }
    public void SetObjectPool(GameObject[] _prefab, InstantiateType _type)
    {
        DestroyAllObject();

        if (_prefab.Length == 0)
        {
            return;
        }

        prefab = _prefab;
        prefabCode = 0;
        instantiateType = _type;

        objectPool = new List<Queue<GameObject>>();

        // Random mode gets a single queue of mixed instances, and any other mode gets one queue
        // per prefab.
        if (instantiateType == InstantiateType.Random)
        {
            objectPool.Add(new Queue<GameObject>());
        }
        else
        {
            for (int prefabIndex = 0; prefabIndex < _prefab.Length; prefabIndex++)
            {
                objectPool.Add(new Queue<GameObject>());
            }
        }

        for (int poolCountIndex = 0; poolCountIndex < objectPool.Count; poolCountIndex++)
        {
            for (int index = 0; index < prefabAmount; index++)
            {
                objectPool[poolCountIndex].Enqueue(CreateNewObject(prefab[instantiateType == InstantiateType.Random ? Random.Range(0, prefab.Length) : poolCountIndex]));
            }
        }
    }
    public void DestroyAllObject()
    {
        // 모든 인스턴스 제거
        while (activateObject.Count > 0)
        {
            GameObject returnObject = activateObject[0];
            activateObject.RemoveAt(0);
            Destroy(returnObject);
        }

        for (int queueIndex = 0; queueIndex < objectPool.Count; queueIndex++)
        {
            while (objectPool[queueIndex].Count > 0)
            {
                Destroy(objectPool[queueIndex].Dequeue());
            }
        }
    }

    // 새로운 인스턴스 생성
    GameObject CreateNewObject(GameObject _poolingObject)
    {
        // New instances start inactive under the pool, and GetObject later calls SetReturnCode on
        // their ReturnObject, so each prefab needs that component.
        GameObject createObject = Instantiate(_poolingObject);
        createObject.SetActive(false);
        createObject.transform.SetParent(transform);

        if (!createObject.transform.TryGetComponent<ReturnObject>(out _))
        {
            Debug.LogWarning("ReturnObject : " + createObject.name);
        }

        return createObject;
    }
}
