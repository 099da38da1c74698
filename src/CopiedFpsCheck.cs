/*
 * Shows a smoothed frame time and FPS in the top-left corner, with the font scaled to screen
 * height and the colour taken from three inspector sliders.
 */
using UnityEngine;

public class CopiedFpsCheck : MonoBehaviour
{
    float deltaTime;
    [Range(1,100)] public int fFont_Size;
    [Range(0, 1)] public float Red;
    [Range(0, 1)] public float Green;
    [Range(0, 1)] public float Blue;

    void Start()
    {
        fFont_Size = fFont_Size == 0 ? 50 : fFont_Size;
    }
    //해상도 상관없이 상관관계를 크게하기 위한 fFont_Size
    void Update()
    {
        // This is a moving average: each frame moves the estimate 10% toward the latest unscaled
        // frame time, so Time.timeScale does not affect it.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 0.02f);
        style.alignment = TextAnchor.UpperLeft;
        // This uses integer division: a 1080-pixel-high screen with fFont_Size 50 gives 2160 / 50
        // = 43.
        style.fontSize = h * 2 / fFont_Size;
        style.normal.textColor = new Color(Red, Green, Blue, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);

    }
}
