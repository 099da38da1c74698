using System.Collections;
using UnityEngine;

/// <summary>
/// 0 : 무적 장치
/// 무적을 갖게하는 방어 기기
/// 무적 능력치에 따른 설정
/// </summary>
public class Immunity : MonoBehaviour {
    [Header("Components")]
    private Armor armor; //어떤 방어 기기를 장착했는지에 대한 참조
    private Player player; //플레이어 컴포넌트에 대한 참조
    private KnockBack knockBack; //피격 시 넉백을 무력화하기 위해

    [Header("Immunity To Hit")]
    public bool applyImmunity; //피격으로 인한 데미지 무적 여부
    public bool isHitImmunity; //피격으로 인한 무적 변수
    public float timeOfHitImmunity; //피격 시 무적 시간
    private bool isDamaged;

    private void Awake() {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        armor = transform.parent.GetComponent<Armor>();
        knockBack = GameObject.FindWithTag("Player").GetComponent<KnockBack>();
    }

    private void Start() {
        StartCoroutine(ImmunityCoroutine());
        player.damagedAction += Damaged;
    }

    private void OnDestroy() {
        if (player != null) player.damagedAction -= Damaged;
    }

    /// <summary>
    /// This only sets a flag, and the coroutine applies the immunity.
    /// </summary>
    private void Damaged(float _dmg) {
        if (!isHitImmunity) { // 피해를 받았을 경우 무적이 아니라면 무적 처리 실행
            isDamaged = true;
        }
    }

    //피격 시 무적 효과
    public IEnumerator ImmunityCoroutine() {
        WaitUntil damageReceived = new WaitUntil(() => { return isDamaged && !isHitImmunity; }); //적어도 한 마리의 적에게 피해를 받았을 때
        // The duration is read once at start, so later changes to timeOfHitImmunity have no
        // effect.
        WaitForSeconds immunityTime = new WaitForSeconds(timeOfHitImmunity); //무적 시간

        while(true) {
            yield return damageReceived;

            if (applyImmunity) {
                // Immunity begins one frame after the hit registers.
                yield return null;
                isHitImmunity = true;
                player.IsInvincibility = true;

                // Knockback is turned off during immunity and restored after it.
                bool knockBackActivation = knockBack.knockBackActivation;
                knockBack.knockBackActivation = false;  // 무적상태일때는 넉백을 받지 않도록 수정
                yield return immunityTime;

                isHitImmunity = false;
                player.IsInvincibility = false;
                knockBack.knockBackActivation = knockBackActivation;
            }

            // This flag is cleared even when applyImmunity is false, so a hit without immunity is
            // simply ignored.
            isDamaged = false;
            
            yield return null;
        }
    }
}
