/*
 * Places an interaction prompt beside the player on screen, on the side away from the target. It
 * switches the prompt's anchors and pivot, then converts a world point through the main camera.
 */
using UnityEngine;

public class InteractionText : MonoBehaviour
{
    [SerializeField]
    private RectTransform interactionText;

    private Vector2 uiPosition;
    private Vector2 uiAnchor;

    public void OnOffUI(bool _setActive)
    {
        this.interactionText.gameObject.SetActive(_setActive);
    }

    public void PositionSetting(Collider2D _player, Collider2D _target)
    {
        // When the target is to the left, the pivot is bottom-left and the point is the player's
        // right edge, so the text extends rightward. Otherwise the pivot is bottom-right at the
        // left edge. Equal centers count as not left.
        if (IsTargetLeft(_player, _target))
        {
            uiAnchor = Vector2.zero;
            interactionText.anchorMax = uiAnchor;
            interactionText.anchorMin = uiAnchor;
            interactionText.pivot = uiAnchor;
            uiPosition = new Vector2(_player.bounds.center.x + _player.bounds.extents.x, _player.bounds.center.y);
        }
        else
        {
            uiAnchor = new Vector2(1, 0);
            interactionText.anchorMax = uiAnchor;
            interactionText.anchorMin = uiAnchor;
            interactionText.pivot = uiAnchor;
            uiPosition = new Vector2(_player.bounds.center.x - _player.bounds.extents.x, _player.bounds.center.y);
        }

        interactionText.transform.position = Camera.main.WorldToScreenPoint(uiPosition);
    }

    private bool IsTargetLeft(Collider2D _player, Collider2D _target)
    {
        if (_player.bounds.center.x > _target.bounds.center.x) return true;
        return false;
    }
}
