// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): hold the colour and material the code sets; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
