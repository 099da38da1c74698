/*
 * Scales the sprite uniformly on Awake so its width matches the main orthographic camera's visible
 * world width.
 */
using UnityEngine;

public class CutScene_Size : MonoBehaviour
{
    public SpriteRenderer spri;
    void Awake()
    {
        float thisWidth = spri.sprite.bounds.size.x;
        var height = Camera.main.orthographicSize * 2f / Screen.height * Screen.width;
        transform.localScale = new Vector2(height / thisWidth, height / thisWidth);
    }
}
