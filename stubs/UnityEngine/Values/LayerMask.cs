// Stand-in for UnityEngine.LayerMask (Unity engine): a plain working replacement.
// Layer names come from StandIn.Host.LayerNames (the start fills them).
using System;
using StandIn;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask m) => m.m_Mask;

        public static implicit operator LayerMask(int i)
        {
            LayerMask m;
            m.m_Mask = i;
            return m;
        }

        // The layer number of a name, or -1 if no layer has that name.
        public static int NameToLayer(string n)
        {
            if (string.IsNullOrEmpty(n))
            {
                return -1;
            }
            string[] names = Host.LayerNames;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == n)
                {
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            string[] names = Host.LayerNames;
            if (layer < 0 || layer >= names.Length)
            {
                return "";
            }
            return names[layer] ?? "";
        }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            if (names == null)
            {
                return 0;
            }
            foreach (string n in names)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
