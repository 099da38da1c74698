/*
 * Drains the player's barrier over time. Barrier waits until the barrier is above the ability
 * floor limitLeastBarrier, then waits armor.barrierTime. It subtracts Armor.DecreaseBarrier,
 * raises the barrier back to the floor if it fell below it, refreshes the health bar and repeats.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 방어 장치를 종류에 따라서 클래스를 상속하는 클래스
/// </summary>
public class TypeOfArmor : MonoBehaviour {
    private Armor armor;
    private Player player;

    private void Awake() {
        armor = transform.GetComponent<Armor>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start() {
        StartCoroutine(Barrier());
    }

    //배리어가 0 이상일 때 배리어가 깎임
    private IEnumerator Barrier() {
        WaitUntil waitIsBarrier = new WaitUntil(() => {
            return player.Barrier > SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier;
        });

        while (true) {
            yield return waitIsBarrier;

            float timer = 0;
            // The timer uses frame time, so a barrierTime changed during the wait takes effect at
            // once.
            while(timer < armor.barrierTime) {
                timer += Time.deltaTime;
                yield return null;
            }

            // The decrease is a share of the current barrier kept within minDecrease and
            // maxDecrease. A barrier of 50 at rate 0.1 with no ability bonus gives 5 before
            // clamping.
            player.Barrier -= armor.DecreaseBarrier;

            if(player.Barrier < SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier) {
                player.Barrier = SingletonBehaviour<EquipmentManager>.Instance.Ability.Armor.limitLeastBarrier;
            }

            player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
            player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);

            yield return null;
        }
    }
}
