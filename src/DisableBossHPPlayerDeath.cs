/*
 * Waits in a coroutine, started each time this object is enabled, until the tagged Player reports
 * death, then marks and hides the boss health UI.
 */
using System.Collections;
using UnityEngine;

public class DisableBossHPPlayerDeath : MonoBehaviour
{
    [SerializeField] private BossHealthUI bossHealthUI;
    private Player player;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnEnable()
    {
        StartCoroutine(CheckPlayerDeath());
    }

    private IEnumerator CheckPlayerDeath()
    {
        yield return new WaitUntil(() => { return player.IsDeath; });
        bossHealthUI.deactiveMoneyUI = true; 
        bossHealthUI.OnOffUI(false);
    }
}
