// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and SortingLayer (Unity engine):
// plain holders of their values; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public int sortingLayerID;

        [SerializeField] private Material m_Material;
        [NonSerialized] private bool m_OwnsMaterial;

        // This renderer's own material: the shared one is copied on first use (as the engine does).
        public Material material
        {
            get
            {
                if (m_Material != null && !m_OwnsMaterial)
                {
                    m_Material = new Material(m_Material);
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = value != null;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        [SerializeField] private Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        // Indices past the positions are ignored (the engine only logs them).
        public void SetPosition(int i, Vector3 p)
        {
            if (i >= 0 && i < m_Positions.Length)
            {
                m_Positions[i] = p;
            }
        }

        public Vector3 GetPosition(int i)
        {
            return i >= 0 && i < m_Positions.Length ? m_Positions[i] : Vector3.zero;
        }
    }

    public struct SortingLayer
    {
        // "Default" is 0; any other name gets a stable id of its own.
        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "Default")
            {
                return 0;
            }
            return Animator.StringToHash(name);
        }
    }
}
