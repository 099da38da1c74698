/*
 * Pooled marker that, on each enable, moves above the player's collider, shows the interaction
 * text and hands itself to ReturnObject.
 */
using UnityEngine;

public class XObject : MonoBehaviour
{
    private Collider2D playerCol2D; // 플레이어 컬라이더

    private ReturnObject returnObject; // 반환

    private void Awake()
    {
        playerCol2D = GameObject.FindWithTag("Player").GetComponent<Collider2D>();

        returnObject = GetComponent<ReturnObject>();
    }

    private void OnEnable()
    {
        PositionSetting(playerCol2D); // 위치 셋팅

        SingletonBehaviour<UIManager>.Instance.notificationUI.InteractText(); // 상호 작용 텍스트 출력

        Return();
    }

    private void Return()
    {
        returnObject.Return(); // 반환
    }

    private void PositionSetting(Collider2D _player) // 위치 셋팅
    {
        Vector2 _pos = Vector2.zero;

        // The marker sits 0.6 above the collider's top edge. With a center y of 2 and an extents y
        // of 0.5, it lands at y 3.1.
        _pos = new Vector2(_player.bounds.center.x, _player.bounds.center.y + _player.bounds.extents.y + 0.6f);

        transform.position = _pos;
    }
}
