/*
 * Shows the Player's gold as text, refreshed every frame.
 */
using TMPro;
using UnityEngine;

public class TestGold : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    private Player player;

    private void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Update()
    {
        text.text = $"{player.Gold} Gold";
    }
}
