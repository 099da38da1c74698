/*
 * A debug panel that opens and closes with a key and switches between sub-panels. Its buttons jump
 * to lobby, stage and boss scenes through GameManager and edit the Player found by tag in Awake.
 * The speed and attack buttons change the player's values and then rewrite their labels, so the
 * labels only stay in step when changes go through these methods. Opening the panel shows the
 * cursor and closing it hides the cursor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LETestPanel : MonoBehaviour
{
    #region
    /// <summary>
    /// Defaults to F9, but the Inspector value overrides it.
    /// </summary>
    [SerializeField] private KeyCode OnOffKey = KeyCode.F9;
    [SerializeField] private GameObject[] panels;
    [SerializeField] private TextMeshProUGUI speedTmp;
    [SerializeField] private TextMeshProUGUI attackTmp;
    /// <summary>
    /// Both entries mirror the invincibility state and are always shown or hidden together.
    /// </summary>
    [SerializeField] private GameObject[] invincibilityBtn; // OnOff
    #endregion

    private Player player;

    private void Awake()
    {
        // Needs an object tagged Player that has a Player component when this wakes. Otherwise
        // FindWithTag returns null and this line throws.
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    private void Start()
    {
        SpeedRefresh();
        AttackRefresh();
    }

    private void Update()
    {
        if (Input.GetKeyDown(OnOffKey))
        {
            // Toggles against the first child's own active flag; that child is the root that
            // Btn_TurnOnOff shows and hides.
            bool _set = !transform.GetChild(0).gameObject.activeSelf;
            Btn_TurnOnOff(_set);
        }
    }

    private void AllPanelOff()
    {
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
    }

    public void Btn_PanelOn(int _index)
    {
        // Hides every sub-panel first so only one is visible. An out-of-range index throws after
        // the others are already hidden.
        AllPanelOff();
        panels[_index].SetActive(true);
    }

    public void Btn_TurnOnOff(bool _setActive)
    {
        transform.GetChild(0).gameObject.SetActive(_setActive);
        if (_setActive)
            Cursor.visible = true;
        else
            Cursor.visible = false;
    }

    #region 런타임 씬 이동
    public void Lobby_0()
    {
        // The lobby is index 3 in Main mode. Each jump also closes the panel and hides the cursor.
        GameManager.Instance.SceneFadeIn(SceneMode.Main, 3);
        Btn_TurnOnOff(false);
    }
    public void Stage_1()
    {
        // Each button number is one above the index it passes: Stage_1 loads stage 0 and Stage_6
        // loads stage 5.
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 0);
        Btn_TurnOnOff(false);
    }
    public void Stage_2()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 1);
        Btn_TurnOnOff(false);
    }
    public void Stage_3()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 2);
        Btn_TurnOnOff(false);
    }
    public void Stage_4()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 3);
        Btn_TurnOnOff(false);
    }
    public void Stage_5()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 4);
        Btn_TurnOnOff(false);
    }
    public void Stage_6()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Stage, 5);
        Btn_TurnOnOff(false);
    }

    public void Boss_1()
    {
        // Boss buttons use the same offset: Boss_1 passes 0 and Boss_6 passes 5.
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 0);
        Btn_TurnOnOff(false);
    }
    public void Boss_2()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 1);
        Btn_TurnOnOff(false);
    }
    public void Boss_3()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 2);
        Btn_TurnOnOff(false);
    }
    public void Boss_4()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 3);
        Btn_TurnOnOff(false);
    }
    public void Boss_5()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 4);
        Btn_TurnOnOff(false);
    }
    public void Boss_6()
    {
        GameManager.Instance.SceneFadeIn(SceneMode.Boss, 5);
        Btn_TurnOnOff(false);
    }
    #endregion

    #region 플레이어 기능
    public void Gold_Plus_1000()
    {
        // Adds a flat 1000 with no label to refresh.
        player.Gold += 1000;
    }

    public void SpeedRefresh()
    {
        speedTmp.text = $"{player.moveSpeed}";
    }

    public void Speed_Plus()
    {
        // Steps are 0.1 and 1. For example, 5 plus two small steps shows 5.2, though float sums
        // can print extra digits.
        player.moveSpeed += 0.1f;
        SpeedRefresh();
    }
    public void Speed_PlusPlus()
    {
        player.moveSpeed += 1f;
        SpeedRefresh();
    }
    public void Speed_Minus()
    {
        player.moveSpeed -= 0.1f;
        SpeedRefresh();
    }
    public void Speed_MinusMinus()
    {
        player.moveSpeed -= 1f;
        SpeedRefresh();
    }

    public void Health_Recovery()
    {
        // Sets health straight to MaxHealth instead of adding a fixed amount.
        player.Health = player.MaxHealth;
    }

    public void Invincibility_Mode()
    {
        // Any nonzero count counts as on, so a count of 2 is set to 0 and both indicators are
        // hidden.
        if (player.invincibilityCount == 0)
        {
            player.invincibilityCount = 1;
            invincibilityBtn[0].SetActive(true);
            invincibilityBtn[1].SetActive(true);
        }
        else
        {
            player.invincibilityCount = 0;
            invincibilityBtn[0].SetActive(false);
            invincibilityBtn[1].SetActive(false);
        }
    }

    public void AttackRefresh()
    {
        // Shows amplifyDamage as it is. The Attack buttons change it in steps of 1 or 10.
        attackTmp.text = $"{player.amplifyDamage}";
    }

    public void Attack_Plus()
    {
        player.amplifyDamage += 1f;
        AttackRefresh();
    }
    public void Attack_PlusPlus()
    {
        player.amplifyDamage += 10f;
        AttackRefresh();
    }
    public void Attack_Minus()
    {
        player.amplifyDamage -= 1f;
        AttackRefresh();
    }
    public void Attack_MinusMinus()
    {
        player.amplifyDamage -= 10f;
        AttackRefresh();
    }

    #endregion
}
