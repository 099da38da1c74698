/*
 * Fills a map area with randomly chosen enemies when the scene starts, and parents each one to the
 * third child of this object. For mapCase 1 it spawns groups in a fixed order, from big to small.
 * Each enemy adds a weight to trueEnemy_num: 4 for tanks, rushers and large flyers, 3 for
 * defenders and wizards, 2 for medium and 1 for mini enemies. After the first four groups, and
 * after each later group, it checks the budget enemy_num; once the budget is reached it adds two
 * short-range extras and stops. Five frames later, PathOn gives every spawned MonsterController
 * the shared path-find controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Spawn_Manage : MonoBehaviour
{
    private EnemyList enemy_List;

    [SerializeField] private GraphPathFindObjectController pathFindObjectScript;

    /// <summary>
    /// Selects the spawn layout in WhatCase; only 1 spawns anything.
    /// </summary>
    public int mapCase;
    /// <summary>
    /// A weight budget, not a head count, because each spawn adds its weight to trueEnemy_num.
    /// </summary>
    [SerializeField] private int enemy_num = 20;
    /// <summary>
    /// Offsets from this object's position, indexed by the loop counter. point_ground needs at
    /// least seven entries, because Spawn_Extra reads indices 5 and 6.
    /// </summary>
    [SerializeField] private Vector3[] point_ground;
    [SerializeField] private Vector3[] point_air;

    [SerializeField] private Vector3[] point_ground_wizard;
    [SerializeField] private Vector3[] point_air_wizard;

    private int trueEnemy_num = 0;

    /// <summary>
    /// One loop counter shared by every spawn loop and by PathOn.
    /// </summary>
    private int a;
    private float f_Random;
    private int i_Random;

    /// <summary>
    /// Counts every spawn, including the extras that add nothing to the budget.
    /// </summary>
    public int enemyAlive;

    private GameObject nowEnemy;

    private void Start()
    {
        // The EnemyList must be on this object's grandparent.
        enemy_List = transform.parent.parent.GetComponent<EnemyList>();

        enemyAlive = 0;

        WhatCase();

        StartCoroutine(PathOn());
    }

    private void WhatCase()
    {
        switch (mapCase)
        {
            case 0:
                break;
            case 1:
                Case_1_All_Spawn();
                break;
            default:
                break;
        }
    }

    private void Case_1_All_Spawn()
    {
        trueEnemy_num = 0;

        Spawn_Ground_Big();
        Spawn_Air_Big();
        Spawn_Gound_Defense();
        Spawn_Wizard();

        // The first four groups always run, and the budget is checked only after them.
        if (trueEnemy_num >= enemy_num)
        {
            Spawn_Extra();
            return;
        }

        Spawn_Ground_Medium();
        if (trueEnemy_num >= enemy_num)
        {
            Spawn_Extra();
            return;
        }

        Spawn_Air_Medium();
        if (trueEnemy_num >= enemy_num)
        {
            Spawn_Extra();
            return;
        }

        Spawn_Ground_Mini();
        if (trueEnemy_num >= enemy_num)
        {
            Spawn_Extra();
            return;
        }

        Spawn_Air_Mini();
        if (trueEnemy_num >= enemy_num)
        {
            Spawn_Extra();
            return;
        }


        // Reached only when the budget is still unmet, so ground minis get a second roll.
        Spawn_Ground_Mini();
    }

    private void Spawn_Ground_Big()
    {
        // Example: enemy_num 20 gives a float from 0 to 2.4. The loop runs while a < f_Random - 1,
        // so 2.4 spawns two enemies (a = 0 and 1), and any value up to 1 spawns none.
        f_Random = Random.Range(0, enemy_num * 0.12f);
        // One coin flip per call, so the whole group is either all tanks or all rushers.
        i_Random = Random.Range(0, 2);

        for (a = 0; a < f_Random - 1; a++)
        {
            if (i_Random == 0)
            {
                nowEnemy = Instantiate(enemy_List.ground_Tank_E[Random.Range(0, enemy_List.ground_Tank_E.Length)], transform.position + point_ground[a], Quaternion.identity);
                // The third child collects the spawned enemies, and PathOn walks it later.
                nowEnemy.transform.parent = transform.GetChild(2);
            }
            else
            {
                nowEnemy = Instantiate(enemy_List.ground_Rush_E[Random.Range(0, enemy_List.ground_Rush_E.Length)], transform.position + point_ground[a], Quaternion.identity);
                nowEnemy.transform.parent = transform.GetChild(2);
            }

            trueEnemy_num += 4;
            enemyAlive += 1;
        }

    }

    private void Spawn_Air_Big()
    {
        f_Random = Random.Range(0, enemy_num * 0.1f);

        for (a = 0; a < f_Random - 1; a++)
        {
            nowEnemy = Instantiate(enemy_List.air_Large_E[Random.Range(0, enemy_List.air_Large_E.Length)], transform.position + point_air[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            trueEnemy_num += 4;
            enemyAlive += 1;
        }

    }

    private void Spawn_Air_Medium()
    {
        f_Random = Random.Range(0, enemy_num * 0.2f);

        for (a = 0; a < f_Random - 1; a++)
        {
            nowEnemy = Instantiate(enemy_List.air_Medium_E[Random.Range(0, enemy_List.air_Medium_E.Length)], transform.position + point_air[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            trueEnemy_num += 2;
            enemyAlive += 1;
        }
    }

    private void Spawn_Air_Mini()
    {
        f_Random = Random.Range(0, enemy_num * 0.4f);

        for (a = 0; a < f_Random - 1; a++)
        {
            nowEnemy = Instantiate(enemy_List.air_Mini_E[Random.Range(0, enemy_List.air_Mini_E.Length)], transform.position + point_air[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            trueEnemy_num += 1;
            enemyAlive += 1;
        }
    }

    private void Spawn_Gound_Defense()
    {
        f_Random = Random.Range(0, enemy_num * 0.1f);

        // Starts at 1 and runs while a < f_Random, which gives the same count as the other groups'
        // f_Random - 1 limit but places the first enemy at point_ground[1]. Example: 2.4 spawns at
        // a = 1 and 2.
        for (a = 1; a < f_Random; a++)
        {
            nowEnemy = Instantiate(enemy_List.ground_Defense_E[Random.Range(0, enemy_List.ground_Defense_E.Length)], transform.position + point_ground[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            trueEnemy_num += 3;
            enemyAlive += 1;
        }
    }

    private void Spawn_Wizard()
    {
        f_Random = Random.Range(0, enemy_num * 0.1f);
        // One coin flip decides whether the whole group is ground or air wizards, each using its
        // own position array.
        i_Random = Random.Range(0, 2);

        for (a = 0; a < f_Random - 1; a++)
        {
            if(i_Random == 0)
            {
                nowEnemy = Instantiate(enemy_List.ground_Wizard_E[Random.Range(0, enemy_List.ground_Wizard_E.Length)], transform.position + point_ground_wizard[a], Quaternion.identity);
                nowEnemy.transform.parent = transform.GetChild(2);
            }
            else
            {
                nowEnemy = Instantiate(enemy_List.air_wizard_E[Random.Range(0, enemy_List.air_wizard_E.Length)], transform.position + point_air_wizard[a], Quaternion.identity);
                nowEnemy.transform.parent = transform.GetChild(2);
            }

            trueEnemy_num += 3;
            enemyAlive += 1;
        }
    }

    private void Spawn_Extra()
    {
        // Always two short-range enemies, at point_ground[5] and [6]. They count toward enemyAlive
        // but not toward the budget.
        for (a = 5; a < 7; a++)
        {
            nowEnemy = Instantiate(enemy_List.ground_Short_Range_Attack_E[Random.Range(0, enemy_List.ground_Short_Range_Attack_E.Length)], transform.position + point_ground[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            enemyAlive += 1;
        }
    }

    private void Spawn_Ground_Medium()
    {
        f_Random = Random.Range(0, enemy_num * 0.3f);
        i_Random = Random.Range(0, 2);

        for (a = 0; a < f_Random - 1; a++)
        {
            if (i_Random == 0)
            {
                nowEnemy = Instantiate(enemy_List.ground_Long_Range_Attack_E[Random.Range(0, enemy_List.ground_Long_Range_Attack_E.Length)], transform.position + point_ground[a], Quaternion.identity);
                nowEnemy.transform.parent = transform.GetChild(2);
            }
            else
            {
                nowEnemy = Instantiate(enemy_List.ground_Short_Range_Attack_E[Random.Range(0, enemy_List.ground_Short_Range_Attack_E.Length)], transform.position + point_ground[a], Quaternion.identity);
                nowEnemy.transform.parent = transform.GetChild(2);
            }

            trueEnemy_num += 2;
            enemyAlive += 1;
        }
    }

    private void Spawn_Ground_Mini()
    {
        f_Random = Random.Range(0, enemy_num * 0.4f);

        for (a = 0; a < f_Random - 1; a++)
        {
            nowEnemy = Instantiate(enemy_List.ground_Mini_E[Random.Range(0, enemy_List.ground_Mini_E.Length)], transform.position + point_ground[a], Quaternion.identity);
            nowEnemy.transform.parent = transform.GetChild(2);

            trueEnemy_num += 1;
            enemyAlive += 1;
        }

    }

    private IEnumerator PathOn()
    {
        // Five frames pass before paths are linked, so the spawned enemies have run their Start
        // first.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        for (a = 0; a < transform.GetChild(2).childCount; a++)
        {
            // Each spawned enemy gets the same path-find controller assigned in the Inspector.
            transform.GetChild(2).GetChild(a).GetComponent<MonsterController>().refCollector.connectedPathFindScript = pathFindObjectScript;
        }
    }
}
