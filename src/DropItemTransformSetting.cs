/*
 * Places an item panel next to a dropped item's collider, on the side away from the player.
 * PanelTransformSetting compares the player's world x with the collider's center x, then moves one
 * bottom corner of the panel onto the matching top corner of the collider, converted to screen
 * space by the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropItemTransformSetting : MonoBehaviour
{
    [Header("Cashing")]
    [SerializeField]
    private GameObject panelGameObject;//패널 캐싱
    [SerializeField]
    private RectTransform panelRectTransform;//패널 캐싱

    public void PanelTransformSetting(Collider2D _object, Transform _player)
    {
        UpDownCheck(_playerTransform: _player, _itemCol2D: _object);
    }

    /// <summary>
    /// Returns true only when the player is strictly right of the item's center, so an equal x
    /// counts as left: player x 2 and center x 2 gives false.
    /// </summary>
    public bool CalculatingDistanceToItem(Transform _playerTransform, Collider2D _itemCol2D)
    {
        //_itemCol2D.bounds.center; 스프라이트 중심 월드 좌표
        //이 변수는 월드 좌표임을 주의

        if(_playerTransform.position.x > _itemCol2D.bounds.center.x)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void UpPanelTransformDefalut(Collider2D _object)
    {
        // The bottom-left corner goes onto the collider's top-right, so the panel opens rightward
        // and upward from the item.
        Vector2 panelPivorAnchorSetting = new Vector2(0,0);
        panelRectTransform.anchorMax = panelPivorAnchorSetting;
        panelRectTransform.anchorMin = panelPivorAnchorSetting;
        panelRectTransform.pivot = panelPivorAnchorSetting;

        Vector2 uiStartPos = new Vector2(_object.bounds.center.x + _object.bounds.extents.x , _object.bounds.center.y + _object.bounds.extents.y);

        // Without a main camera the panel keeps its previous position.
        if(Camera.main != null)
        {
            panelGameObject.transform.position = Camera.main.WorldToScreenPoint(uiStartPos);
        }
    }

    private void DownPanelTransformDefalut(Collider2D _object)
    {
        // The bottom-right corner goes onto the collider's top-left, so the panel opens leftward,
        // away from a player standing on the right.
        Vector2 panelPivorAnchorSetting = new Vector2(1,0);
        panelRectTransform.anchorMax = panelPivorAnchorSetting;
        panelRectTransform.anchorMin = panelPivorAnchorSetting;
        panelRectTransform.pivot = panelPivorAnchorSetting;


        Vector2 uiStartPos = new Vector2(_object.bounds.center.x - _object.bounds.extents.x , _object.bounds.center.y + _object.bounds.extents.y);

        if(Camera.main != null)
        {
            panelGameObject.transform.position = Camera.main.WorldToScreenPoint(uiStartPos);
        }
    }

    private void UpDownCheck(Transform _playerTransform, Collider2D _itemCol2D)
    {
       if(!CalculatingDistanceToItem(_playerTransform: _playerTransform, _itemCol2D: _itemCol2D))
        {
            UpPanelTransformDefalut(_itemCol2D);
        }
        else
        {
            DownPanelTransformDefalut(_itemCol2D);
        }
    }
}
