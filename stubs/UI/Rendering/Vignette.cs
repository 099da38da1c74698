// Stand-in for UnityEngine.Rendering.Universal.Vignette (render pipeline package): the vignette settings the code sets.
namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ColorParameter color = new ColorParameter(Color.black, false);
        public Vector2Parameter center = new Vector2Parameter(new Vector2(0.5f, 0.5f), false);
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f, false);
        public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1f, false);
        public BoolParameter rounded = new BoolParameter(false, false);
    }
}
