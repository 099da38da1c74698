using UnityEngine;
using DG.Tweening;
using TMPro;

/// <summary>
/// 몬스터에게 데미지를 줬을 때 출력되는 텍스트 UI 클래스
/// </summary>
public class DamageTextUI : MonoBehaviour
{
    #region MyRegion
    [Header("Setting")]

    //시작 위치 보정 변수
    [SerializeField]
    private Vector2 addStartTransform = new Vector2(0, 0.3f);//몬스터 콜라이더의 윗부분(top)부터 + lastPointY로 부터 시작

    //고치지 마세요(연출) 텍스트 시작위치에 4방향으로 흩뿌리게 출력
    [SerializeField]
    private Vector2 addRandomStartTransform;//최대 값. 범위는 0 -> (-값)~(값) 4방향 사각형. 흩뿌리기 연출
    [SerializeField]
    private float randomMovingX = 0.2f;//마지막 위치로 갈 때 x방향 추가로 흩어지는 정도(기존 X 위치 +- 값)

    [SerializeField]
    private float lastPointY = 1f;//몬스터 콜라이더의 윗부분으로 부터 얼마나 위에 도착할 것인지

    [SerializeField]
    private float outputTime = 1f;//출력되는 시간

    #endregion

    #region 몬스터TF

    /// <summary>
    /// The start point is the top edge of the collider, or the bottom edge when _isDown is true,
    /// plus a fixed offset and random jitter. For example, a center y of 2 and an extent of 0.5
    /// give a base y of 2.5 before the 0.3 offset.
    /// </summary>
    public void DamageUIMovement(Collider2D _monster, float _damage, bool _isDown = false)
    {
        float randomX = Random.Range(-addRandomStartTransform.x, addRandomStartTransform.x);
        float randomY = Random.Range(-addRandomStartTransform.y, addRandomStartTransform.y);

        Vector2 startVec = new Vector2(_monster.bounds.center.x + addStartTransform.x + randomX, _monster.bounds.center.y + _monster.bounds.extents.y * (_isDown ? -1 : 1)  + addStartTransform.y + randomY);

        DamageTextOutput(_damage);
        TextStartSetting(startVec);
        DamageUIAnim();
    }
    private void TextStartSetting(Vector2 _startWorldTransform)//텍스트UI 위치 초기화
    {
        this.gameObject.SetActive(true);

        transform.GetComponent<RectTransform>().position = _startWorldTransform;
        // Resets the color to opaque white, because a pooled object comes back faded to zero
        // alpha.
        transform.GetComponent<TextMeshPro>().color = Vector4.one;
    }

    //데미지 텍스트 출력
    private void DamageTextOutput(float _damage)
    {
        // Damage of 1 or more is truncated to an integer, for example 12.9 shows as "12". Smaller
        // damage shows one decimal place, for example "0.4".
        var text = (_damage >= 1) ? ((int)_damage).ToString() : _damage.ToString("F1");

        GetComponent<TextMeshPro>().text = text;
    }

    //출력 애니메이션 (위로 올라가며 투명값) 후에 되돌아감
    private void DamageUIAnim()
    {
        var rect = transform.GetComponent<RectTransform>();

        float randomX = rect.anchoredPosition.x + Random.Range(-randomMovingX, randomMovingX);

        //이동 후 투명하게
        rect.GetComponent<TextMeshPro>().DOColor(Vector4.zero, outputTime).SetEase(Ease.Linear);
        // The text rises by lastPointY while it fades. When done, any remaining tweens are killed
        // and the object goes back to its pool.
        rect.DOAnchorPos(new Vector3(randomX, rect.anchoredPosition.y + lastPointY), outputTime).SetEase(Ease.Linear).OnComplete(() => 
        { 

            DOTween.Kill(transform);
            transform.GetComponent<ReturnObject>().Return();
        });
    }
    #endregion

}
