// Stand-in for UnityEngine.AddressableAssets.AssetReference (addressable assets package): a key into
// the catalog, kept as its GUID string.
using System;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";

        public AssetReference()
        {
        }

        public AssetReference(string guid)
        {
            m_AssetGUID = guid ?? "";
        }

        public virtual string AssetGUID => m_AssetGUID;

        public bool RuntimeKeyIsValid()
        {
            return !string.IsNullOrEmpty(m_AssetGUID);
        }

        public override string ToString()
        {
            return "[" + m_AssetGUID + "]";
        }
    }
}
