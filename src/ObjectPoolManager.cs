using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : SingletonBehaviour<ObjectPoolManager>
{
    /// <summary>
    /// Keys must be registered through AddObjectPool first; every lookup below indexes directly, so
    /// an unknown key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, ObjectPool> objectPools = new Dictionary<string, ObjectPool>();

    private void Awake()
    {
        MakeSingleton();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        objectPools.Clear();
        // After this the manager is unusable; any later call fails on the null dictionary.
        objectPools = null;

        Resources.UnloadUnusedAssets();
    }

    #region GameObject

    /// <summary> 풀에 원하는 프리팹이 없으면 생성하고 위치는 가져온 위치로 배치 </summary>
    /// <param name="_key">원하는 풀</param>
    /// <param name="_prefabCode">원하는 프리팹 코드</param>
    /// <param name="_position">생성 후 이동시킬 위치</param>
    /// <param name="_transform">부모될 transform</param>
    public GameObject GetObject(string _key, int _prefabCode, Vector3 _position, Transform _transform = null)
    {
        // Places the object at _position and, when _transform is given, parents it there;
        // _prefabCode picks a prefab within the pool.
        return objectPools[_key].GetObject(_position, _prefabCode, _transform);
    }

    /// <summary>
    /// 풀에 원하는 게임오브젝트가 없으면 생성 하고 위치는 가져온 위치로 변경
    /// </summary>
    /// <param name="_key">원하는 풀</param>
    /// <param name="_position">생성 후 이동시킬 위치</param>
    /// <param name="_transform">부모될 transform</param>
    public GameObject GetObject(string _key, Vector3 _position, Transform _transform = null)
    {        
        return objectPools[_key].GetObject(_position, _transform);
    }

    /// <summary> 오브젝트 풀로 반호나후 비활성화 처리 </summary>
    /// <param name="_key">원하는 풀</param>
    /// <param name="_prefab">원하는 오브젝트</param>
    /// <param name="_prefabCode">오브젝트를 찾을 프리팹 코드</param>
    public void ReturnObject(string _key, GameObject _prefab, int _prefabCode = 0)
    {
        // _prefabCode must match the code used in GetObject so the object goes back to the right
        // sub-pool.
        objectPools[_key].ReturnObject(_prefab, _prefabCode);
    }

    /// <summary> 해당하는 코드의 오브젝트 풀 초기화 </summary>
    /// <param name="_key">원하는 풀</param>
    public void ReturnAllObject(string _key)
    {
        objectPools[_key].ReturnAllObject();
    }

    /// <summary> 오브젝트 풀 세팅 </summary>
    /// <param name="_key">원하는 풀</param>
    /// <param name="_prefab">프리팹</param>
    public void SetObjectPool(string _key, GameObject _prefab)
    {        
        objectPools[_key].SetObjectPool(_prefab);
    }

    /// <summary> 오브젝트 풀 세팅 </summary>
    /// <param name="_key">원하는 풀</param>
    /// <param name="_prefab">프리팹</param>
    public void SetObjectPool(string _key, GameObject[] _prefab, InstantiateType _type = InstantiateType.None)
    {
        objectPools[_key].SetObjectPool(_prefab, _type);
    }

    /// <summary> 해당하는 오브젝트 풀 초기화 </summary>
    /// <param name="_key">원하는 풀</param>
    public void DestroyAllObject(string _key)
    {
        objectPools[_key].DestroyAllObject();
    }

    #endregion

    #region Mapping Key and ObjectPool

    /// <summary> 오브젝트 풀 추가 </summary>
    /// <param name="_key">추가될 키</param>
    /// <param name="_objectPool">오브젝트 풀 값</param>
    public void AddObjectPool(string _key, ObjectPool _objectPool)
    {
        // Dictionary.Add throws if the key is already registered, so a pool must be removed before
        // its key is reused.
        objectPools.Add(_key, _objectPool);
    }

    /// <summary> 오브젝트 풀 삭제 </summary>
    /// <param name="_key">삭제될 키</param>
    public void RemoveObjectPool(string _key)
    {
        // Removing a key leaves its pooled objects alive; call DestroyAllObject first to clear
        // them.
        objectPools.Remove(_key);
    }

    #endregion
}
