/*
 * Scrolls a credits panel upward from 5000 units below its parent's bottom edge until it sits at y
 * = 0, restarting each time the component is enabled.
 */
using UnityEngine;

public class CreditAnim : MonoBehaviour
{
    [SerializeField] private RectTransform content;
    private bool isActive;

    private void OnEnable()
    {
        content.anchorMin = Vector2.zero;
        content.anchorMax = new Vector2(1,0);
        content.pivot = Vector2.zero;
        content.anchoredPosition = new Vector2(0,-5000);
        isActive = true;
    }

    private void OnDisable()
    {
        isActive = false;
    }

    private void Update()
    {
        ScrollDown();
    }

    private void ScrollDown()
    {
        if (isActive)
        {
            // Steps 0.1 units per frame regardless of frame time, so the full 5000-unit rise takes
            // 50,000 frames.
            content.anchoredPosition = new Vector2(0, content.anchoredPosition.y + 0.1f);
            if(content.anchoredPosition.y >= 0)
            {
                isActive = false;
            }
            
        }
        
    }

}
