/*
 * Once the player walks in, disables all equipment and fades into SceneMode.Main, passing 6 when
 * the current skill equals 11 and 5 otherwise.
 */
using UnityEngine;

public class LastMapLoadEndingScene : MonoBehaviour
{
    EquipmentSkill skill;
    Collider2D col2D;

    bool isLoading = false;

    void Awake()
    {
        skill = GameObject.FindWithTag("Player").transform.GetChild(3).GetComponent<EquipmentSkill>();
        col2D = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && !isLoading)
        {
            // Set first so later trigger entries during the fade start no second load.
            isLoading = true;
            EquipmentManager.Instance.Ability.AllEquipmentEnabled(false);

            if (skill.GetCurrentSkill == 11)
                GameManager.Instance.SceneFadeIn(SceneMode.Main, 6);
            else
                GameManager.Instance.SceneFadeIn(SceneMode.Main, 5);
        }
    }
}
