/*
 * Sells a chance to raise the equipped weapon's grade by one. Each attempt costs a fixed amount of
 * gold and succeeds with a 25% chance. Interact refuses, without charging, when the player is
 * short of gold or the weapon is already at its maximum grade. Otherwise it charges the gold,
 * rolls, and shows the matching particles and notification text, then plays the audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldUpgradeWeaponGrade : MonoBehaviour, IInteractable
{
    [Header("Interactor")]
    [SerializeField] private SpriteRenderer[] spriteRenderers;

    [Header("Gold")]
    [SerializeField] private int m_Gold;
    [SerializeField] private ShopFieldGoldUIObject shopFieldGoldUIObject;

    [Header("Audio")]
    [SerializeField] private AudioController audioController;

    [Header("Effects")]
    [SerializeField] private ParticleSystem[] goodParticles;
    [SerializeField] private ParticleSystem[] badParticles;

    private Player player;

    public InteractorType GetInteractorType => InteractorType.Default;

    public int GetInteractorIndex => 0;

    public int GetWeaponGrade => 0;

    public SpriteRenderer[] GetSpriteRenderers => spriteRenderers;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start()
    {
        // The in-world price label shows the same m_Gold value that Interact charges.
        shopFieldGoldUIObject.InputMoney(m_Gold);
    }

    public bool Interact()
    {
        Weapon weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;

        // Checking before the deduction means a refused attempt costs nothing and returns false to
        // the interactor.
        if (player.Gold < m_Gold || weapon.WeaponGrade.grade >= weapon.WeaponGrade.maxGrade)
            return false;

        player.Gold -= m_Gold;

        // Random.Range with floats can return 1.0 as well as 0, so a roll of 0.25 or lower
        // succeeds, which is a 25% chance.
        if(Random.Range(0.0f, 1.0f) <= 0.25f)
        {
            // The grade is read into a local, incremented and then assigned back through the
            // WeaponGrade property, so the weapon receives the new value through its setter.
            WeaponGrade grade = weapon.WeaponGrade;
            grade.grade ++;
            weapon.WeaponGrade = grade;
            PlayParticles(true);
            SingletonBehaviour<UIManager>.Instance.notificationUI.SuccessText();
        }
        else
        {
            PlayParticles(false);
            SingletonBehaviour<UIManager>.Instance.notificationUI.FailText();
        }

        // Stopping first restarts the sound when attempts come in quick succession.
        audioController.StopAudio();
        audioController.Play();

        return true;
    }

    private void PlayParticles(bool _isGood)
    {
        if(_isGood)
        {
            for (int i = 0; i < goodParticles.Length; i++)
            {
                // A system that is already playing is stopped so Play starts it again from the
                // beginning.
                if(goodParticles[i].isPlaying)
                    goodParticles[i].Stop();
                goodParticles[i].Play();
            }
        }
        else
        {
            for (int i = 0; i < badParticles.Length; i++)
            {
                if(badParticles[i].isPlaying)
                    badParticles[i].Stop();
                badParticles[i].Play();
            }
        }
    }
}
