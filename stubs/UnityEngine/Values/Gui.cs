// Stand-in for UnityEngine.Gizmos, GUI, GUIStyle, GUIStyleState, TextAnchor and RectTransformUtility
// (Unity engine): debug drawing and immediate-mode labels do nothing; the values are held.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawRay(Vector3 from, Vector3 dir)
        {
        }

        public static void DrawLine(Vector3 a, Vector3 b)
        {
        }

        public static void DrawSphere(Vector3 c, float r)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        private static readonly System.Collections.Generic.List<string> labels = new System.Collections.Generic.List<string>();

        // Nothing is drawn; the text is kept until TakeLabels (the start's "show" prints it).
        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }

        // The labels drawn since the last call, then forgets them.
        public static string[] TakeLabels()
        {
            string[] taken = labels.ToArray();
            labels.Clear();
            return taken;
        }
    }

    public static class RectTransformUtility
    {
        // The screen point in the rectangle's local space, from the rectangle's world position and scale
        // (no rotation). Without a camera the canvas is in screen pixels; with one the point goes through
        // that camera first.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null)
            {
                return false;
            }
            Vector3 origin = rect.position;
            Vector3 world = screenPoint;
            if (cam != null)
            {
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, origin.z - cam.transform.position.z));
            }
            Vector3 scale = rect.lossyScale;
            float sx = Mathf.Abs(scale.x) > 1e-6f ? scale.x : 1f;
            float sy = Mathf.Abs(scale.y) > 1e-6f ? scale.y : 1f;
            localPoint = new Vector2((world.x - origin.x) / sx, (world.y - origin.y) / sy);
            return true;
        }
    }
}
