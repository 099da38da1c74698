using UnityEngine;

/// <summary> 싱글톤 적용 시킴 </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Once set, Instance returns null so that objects torn down later do not look up a destroyed
    /// singleton.
    /// </summary>
    private static bool isApplicationQuit = false;

    public static T Instance
    {
        get
        {
            if (isApplicationQuit)
                return default(T);

            // Lazy lookup lets Instance be used before this object's Awake runs.
            if(instance == null)
                instance = FindObjectOfType<T>();

            return instance;
        }
    }

    private static T instance;

    protected void MakeSingleton()
    {
        // Cleared here so that a new instance made after a teardown can be found again.
        isApplicationQuit = false;

        if(instance != null)
        { 
            // A duplicate destroys its whole GameObject, not only the component.
            if(this != instance)
                Destroy(gameObject);

            return;
        }
        
        instance = GetComponent<T>();
    }

    public virtual void OnApplicationQuit()
    {
        isApplicationQuit = true;
    }

    public virtual void OnDestroy()
    {
        // Only the live instance raises the quit flag and clears the shared reference; a duplicate
        // destroyed by MakeSingleton leaves both alone.
        if (this != instance)
            return;

        isApplicationQuit = true;
        instance = default(T);
    }
}
