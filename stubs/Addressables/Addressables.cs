// Stand-in for UnityEngine.AddressableAssets.Addressables (addressable assets package): loads,
// instantiations and scene loads by key (an AssetReference, by its GUID, or a string) from the
// Catalog. Each completes on the next frame; an unknown key gives a failed handle and logs an error.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string k = KeyOf(key);
            return new AsyncOp<TObject>(op =>
            {
                if (!Catalog.TryGetAsset(k, out object asset))
                {
                    op.Fail(Unknown(key));
                    return default;
                }
                if (!(asset is TObject result))
                {
                    op.Fail("The asset of key '" + k + "' is not a " + typeof(TObject).Name + ".");
                    return default;
                }
                return result;
            }).Handle;
        }

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null,
            bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            string k = KeyOf(key);
            return new AsyncOp<GameObject>(op =>
            {
                if (!Catalog.TryGetPrefab(k, out GameObject prefab) || prefab == null)
                {
                    op.Fail(Unknown(key));
                    return null;
                }
                GameObject go = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
                if (instantiateInWorldSpace && parent != null)
                {
                    go.transform.position = prefab.transform.position;
                    go.transform.rotation = prefab.transform.rotation;
                }
                return go;
            }).Handle;
        }

        // Destroys the instance.
        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance == null)
            {
                return false;
            }
            Object.Destroy(instance);
            return true;
        }

        // Releasing a handle makes it invalid; releasing an asset keeps nothing to free here.
        public static void Release<TObject>(TObject obj)
        {
            if (obj is IOpHandle handle && handle.Op != null)
            {
                handle.Op.valid = false;
            }
        }

        // Makes a scene named by the key and runs its builder with it active. Additive leaves the
        // active scene as it was; Single first unloads every other scene (but DontDestroyOnLoad)
        // and leaves the new one active.
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single,
            bool activateOnLoad = true, int priority = 100)
        {
            string k = KeyOf(key);
            return new AsyncOp<SceneInstance>(op =>
            {
                if (!Catalog.TryGetScene(k, out Action build))
                {
                    op.Fail(Unknown(key));
                    return default;
                }
                if (loadMode == LoadSceneMode.Single)
                {
                    foreach (HostScene other in new List<HostScene>(Host.Scenes))
                    {
                        if (other.Name != DontDestroyOnLoadScene)
                        {
                            Host.UnloadScene(other);
                            Host.Out.WriteLine("scene unloaded: " + other.Name);
                        }
                    }
                }
                HostScene previous = Host.ActiveScene;
                HostScene scene = Host.CreateScene(k);
                Host.ActiveScene = scene;
                try
                {
                    build?.Invoke();
                }
                finally
                {
                    bool keep = loadMode == LoadSceneMode.Additive && previous != null && previous.IsLoaded;
                    Host.ActiveScene = keep ? previous : scene;
                }
                Host.Out.WriteLine("scene loaded: " + k);
                return new SceneInstance(scene);
            }).Handle;
        }

        // Unloads the scene of a load handle (its objects are destroyed); autoReleaseHandle makes
        // that load handle invalid.
        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle,
            bool autoReleaseHandle = true)
        {
            return new AsyncOp<SceneInstance>(op =>
            {
                HostScene scene = handle.IsValid() && handle.IsDone ? handle.Result.scene : null;
                if (scene == null || !scene.IsLoaded)
                {
                    op.Fail("UnloadSceneAsync: the handle holds no loaded scene.");
                    return default;
                }
                Host.UnloadScene(scene);
                Host.Out.WriteLine("scene unloaded: " + scene.Name);
                if (autoReleaseHandle)
                {
                    handle.op.valid = false;
                }
                return handle.Result;
            }).Handle;
        }

        const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        static string KeyOf(object key)
        {
            if (key is AssetReference reference)
            {
                return reference.AssetGUID;
            }
            return key as string ?? key?.ToString();
        }

        static string Unknown(object key)
        {
            return "InvalidKeyException: no catalog entry for key '" + KeyOf(key) + "'.";
        }
    }
}
