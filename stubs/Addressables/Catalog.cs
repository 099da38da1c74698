// Stand-in for the content catalog of the addressable assets package: what each key loads. The
// start registers scene builders, prefabs and assets here; registrations stay until Clear (a host
// Reset keeps them).
using System;
using System.Collections.Generic;

namespace UnityEngine.AddressableAssets
{
    public static class Catalog
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, object> assets = new Dictionary<string, object>();

        // build runs with the new scene active, so the objects it makes go into that scene.
        public static void RegisterScene(string key, Action build)
        {
            scenes[key] = build;
        }

        public static void RegisterPrefab(string key, GameObject prefab)
        {
            prefabs[key] = prefab;
        }

        public static void RegisterAsset(string key, object asset)
        {
            assets[key] = asset;
        }

        public static void Clear()
        {
            scenes.Clear();
            prefabs.Clear();
            assets.Clear();
        }

        internal static bool TryGetScene(string key, out Action build)
        {
            build = null;
            return key != null && scenes.TryGetValue(key, out build);
        }

        internal static bool TryGetPrefab(string key, out GameObject prefab)
        {
            prefab = null;
            return key != null && prefabs.TryGetValue(key, out prefab);
        }

        // A prefab or an asset.
        internal static bool TryGetAsset(string key, out object asset)
        {
            asset = null;
            if (key == null)
            {
                return false;
            }
            if (prefabs.TryGetValue(key, out GameObject prefab))
            {
                asset = prefab;
                return true;
            }
            return assets.TryGetValue(key, out asset);
        }
    }
}
