/*
 * Lets the player trade a fixed amount of health for a random gold drop. Interact refuses if the
 * player is already at zero health. Otherwise it subtracts the cost, kills the player or refreshes
 * the health bar, and plays a sound. It then makes three independent rolls for small, middle and
 * big coin piles. Each roll that succeeds takes a random count of coins from the object pool at
 * spawnPoint and throws them mostly upward.
 */
using TMPro;
using UnityEngine;

public class HealthToGoldConverter : MonoBehaviour, IInteractable
{
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    [Header("Absolute Health")]
    [SerializeField] private float health;
    [SerializeField] private TextMeshPro healthUI;

    [Header("Small Gold")]
    [SerializeField] private float smallPercentage;
    [SerializeField] private int smallMinCount;
    [SerializeField] private int smallMaxCount;

    [Header("Middle Gold")]
    [SerializeField] private float middlePercentage;
    [SerializeField] private int middleMinCount;
    [SerializeField] private int middleMaxCount;

    [Header("Max Gold")]
    [SerializeField] private float bigPercentage;
    [SerializeField] private int bigMinCount;
    [SerializeField] private int bigMaxCount;

    private Player player;
    private AudioController audioController;

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        audioController = GetComponent<AudioController>();
        healthUI.text = health.ToString();
    }

    public bool Interact()
    {
        if (player.Health <= 0)
            return false;

        player.Health -= health;

        // Any result of zero or less counts as death. Otherwise both the health and shield
        // displays are redrawn with the new values.
        if(player.Health <= 0)
        {
            player.Death();
        }
        else
        {
            player.healthBar.HealthRefresh(player.Health, player.MaxHealth, player.Barrier);
            player.healthBar.ShieldRefresh(player.Health, player.MaxHealth, player.Barrier);
        }

        audioController.StopAudio();
        audioController.Play();

        // The three rolls are independent, so one use can drop none, some or all of the tiers. The
        // drop also happens when this payment kills the player.
        CheckGold("SmallMoney", smallPercentage, smallMinCount, smallMaxCount);
        CheckGold("MiddleMoney", middlePercentage, middleMinCount, middleMaxCount);
        CheckGold("BigMoney", bigPercentage, bigMinCount, bigMaxCount);
        
        return true;
    }

    private void CheckGold(string _key, float _percentage, int _min, int _max)
    {
        // The roll succeeds when it is at most _percentage, so 0 never drops and 1 always drops.
        if(Random.Range(0.0f, 1.0f) <= _percentage)
        {
            // Random.Range with ints excludes its maximum, so the +1 makes _max reachable. For
            // example, min 2 and max 4 give 2, 3 or 4 coins.
            int count = Random.Range(_min, _max+1);

            for (int i = 0; i < count; i++)
            {
                GameObject testObject = SingletonBehaviour<ObjectPoolManager>.Instance.GetObject(_key, 0, spawnPoint.position);

                AddForceRandomDirection(testObject, 5.0f);
            }
        }
    }

    private void AddForceRandomDirection(GameObject _obj, float _power)
    {
        // The impulse points mostly upward with a small sideways spread. With power 5, x falls in
        // −1 to 1 and y is 5.
        Vector2 pushPower = new Vector2(UnityEngine.Random.Range(-0.2f, 0.2f), 1.0f) * _power;

        _obj.GetComponent<Rigidbody2D>().AddForce(pushPower, ForceMode2D.Impulse);
    }
}
