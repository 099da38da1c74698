// Stand-in for UnityEngine.Camera (Unity engine): an orthographic 2D camera looking along +z.
// Points map between the screen (Screen.width x Screen.height pixels, origin bottom-left), the viewport
// (0..1) and the world through the camera's position and orthographicSize (half the view height).
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first enabled camera on an active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.All<Camera>())
                {
                    if (c.enabled && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * halfW, c.y + (p.y - 0.5f) * 2f * halfH, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect;
            return new Vector3((p.x - c.x) / (2f * halfW) + 0.5f, (p.y - c.y) / (2f * halfH) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}
