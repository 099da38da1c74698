/*
 * Runs the final boss intro and the return trip, both with white fades. A player trigger, accepted
 * only when the current skill equals 11, shows the intro animation and locks equipment.
 * StartAnimation, reached through the intro controller's PlayIntro, saves the player's position,
 * moves them to the arena and starts the boss. After the monster dies, EndBoss fades out and puts
 * the player back at the saved position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LastMapEndingController : MonoBehaviour
{
    [SerializeField]
    Animator blockAnimator;
    [SerializeField]
    AnimCtrlrAnemone animCtrlrAnemone;
    [SerializeField]
    MonsterController monsterController;

    [SerializeField]
    GameObject lastBossIntroAni;

    EquipmentSkill skill;
    Rigidbody2D playerRig2D;

    void Awake()
    {
        var t_Player = GameObject.FindWithTag("Player");
        playerRig2D = t_Player.GetComponent<Rigidbody2D>();
        // Relies on the player's fourth child holding EquipmentSkill.
        skill = t_Player.transform.GetChild(3).GetComponent<EquipmentSkill>();

        monsterController.refCollector.funcsRunAfterDeath += () =>
        {
            StartCoroutine(EndBoss());
        };
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player") || skill.GetCurrentSkill != 11)
            return;

        lastBossIntroAni.SetActive(true);
        EquipmentManager.Instance.Ability.AllEquipmentEnabled(false);

        playerRig2D.velocity = Vector2.zero;
        // Turning off this trigger's collider keeps the intro from firing twice.
        GetComponent<Collider2D>().enabled = false;
    }

    public void StartAnimation()
    {
        StartCoroutine(StartBoss());
    }

    IEnumerator StartBoss()
    {
        // Saved before the teleport so EndBoss can return the player here.
        currentPos = playerRig2D.transform.position;

        blockAnimator.SetBool("readyForIntro", true);

        GameManager.Instance.HallFade(true, 2f, Color.white);
        yield return new WaitUntil(() => GameManager.Instance.HallFadeInComplete == true);

        playerRig2D.velocity = Vector2.zero;
        playerRig2D.transform.position = new Vector2(264.9f, 110f);
        lastBossIntroAni.SetActive(false);
        GameManager.Instance.HallFade(false, 2f, Color.white);

        animCtrlrAnemone.StartIntro();
        EquipmentManager.Instance.Ability.AllEquipmentEnabled(true);

        yield return null;
    }

    IEnumerator EndBoss()
    {
        GameManager.Instance.HallFade(true, 2f, Color.white);
        yield return new WaitUntil(() => GameManager.Instance.HallFadeInComplete == true);

        playerRig2D.velocity = Vector2.zero;
        playerRig2D.transform.position = currentPos;
        Debug.Log(currentPos);
        GameManager.Instance.HallFade(false, 2f, Color.white);
        yield return null;

    }

    /// <summary>
    /// Holds zero until StartBoss records a position.
    /// </summary>
    Vector3 currentPos = Vector3.zero;
}
