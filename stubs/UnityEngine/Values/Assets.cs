// Stand-in for UnityEngine.Sprite, Texture, RenderTexture, Shader and Material (Unity engine): plain
// assets holding their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        // The sprite's extent in world units around its pivot (1 x 1 unless the start sets it).
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
    }

    // Named float and int properties, stored and read back (an int is kept as a float, as the engine does).
    public class Material : Object
    {
        public Shader shader;

        [SerializeField] private List<string> m_Names = new List<string>();
        [SerializeField] private List<float> m_Values = new List<float>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Names.AddRange(source.m_Names);
            m_Values.AddRange(source.m_Values);
        }

        public void SetFloat(string n, float v)
        {
            int i = m_Names.IndexOf(n);
            if (i < 0)
            {
                m_Names.Add(n);
                m_Values.Add(v);
            }
            else
            {
                m_Values[i] = v;
            }
        }

        public float GetFloat(string n)
        {
            int i = m_Names.IndexOf(n);
            return i < 0 ? 0f : m_Values[i];
        }

        public void SetInt(string n, int v) => SetFloat(n, v);

        public int GetInt(string n) => (int)GetFloat(n);

        public bool HasProperty(string n) => m_Names.Contains(n);
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }
}
