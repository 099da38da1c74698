/*
 * Holds the enemy prefab lists, grouped by ground and air role, that the spawner picks from at
 * random; the spawner looks it up on its grandparent.
 */
using UnityEngine;

public class EnemyList : MonoBehaviour
{
    public GameObject[] ground_Long_Range_Attack_E;
    public GameObject[] ground_Short_Range_Attack_E;
    public GameObject[] ground_Defense_E;
    public GameObject[] ground_Mini_E;
    public GameObject[] ground_Rush_E;
    public GameObject[] ground_Tank_E;
    public GameObject[] ground_Wizard_E;

    public GameObject[] air_Medium_E;
    public GameObject[] air_Mini_E;
    public GameObject[] air_Large_E;
    public GameObject[] air_wizard_E;
}
