/*
 * Scene holder for boss bullet objects and clone prefabs, filled in the Inspector and grouped by
 * headers into two phases. It has no logic of its own; BulletBoxBlaspThunder finds it by name and
 * reads thunderDisappear from it.
 */
using UnityEngine;

public class BulletPannelBlasp : MonoBehaviour
{
    /// <summary>
    /// Must match the panel object's name in the scene, because lookups go through GameObject.Find.
    /// </summary>
    public const string panelObjectName = "BulletPannelForBoss";

    [Header("For Pase 1")]
    [Space]
    [Header("InHierarchy")]
    public GameObject[] thunders;

    public GameObject[] wreckages;

    public GameObject greatWrkg;

    public GameObject[] laserCrack;

    public GameObject[] vtcLaser;

    [Space]
    [Header("PrefabForClone")]
    public GameObject[] bulletBlackHall;

    public GameObject objectTimeSlow;

    public GameObject objectTimeStop;

    public GameObject objectBlockBullet;

    public GameObject thunderDisappear;

    public GameObject objectHoleBullet;

    [Header("For Pase 2")]
    public GameObject burstLaser;

    public GameObject groundThunder;

    public GameObject chopObject;

    public GameObject grndLeftThunder;

    public GameObject grndRightThunder;

    public GameObject grndCenterThunder;

    public GameObject grabBlackHall;

    [Space]
    [Header("PrefabForClone")]
    public GameObject[] cloneWreckages;

    [Header("PathBox")]
    public GameObject pathBox;

    [Header("Crack")]
    public GameObject[] objsCrack;

    public GameObject crackObjParent;

    [Header("Laser")]
    public GameObject[] objsForLaser;
}
