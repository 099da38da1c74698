/*
 * On each enable, computes the boss-entry price from the current scene level and shows it.
 * LoadBossScene charges that price and starts the boss scene fade, doing nothing if the player
 * lacks gold.
 */
using TMPro;
using UnityEngine;

public class NpcBossGoldButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI goldText;
    private const int Gold = 20;
    private const int IncreaseGold = 30;

    private Player player;
    private int gold;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void OnEnable()
    {
        // Level 1 costs 20 and level 3 costs 20 + 30 × 2 = 80; levels below 1 clamp the extra to
        // 0.
        gold = Gold + IncreaseGold * Mathf.Clamp(SingletonBehaviour<GameManager>.Instance.SceneLevel - 1, 0, SingletonBehaviour<GameManager>.Instance.SceneLevel);

        goldText.text = gold.ToString();
    }

    public void LoadBossScene()
    {
        if (player.Gold < gold) return;

        player.Gold -= gold;
        SingletonBehaviour<GameManager>.Instance.SceneFadeIn(SceneMode.Boss, SingletonBehaviour<GameManager>.Instance.SceneNumber);
    }
}
