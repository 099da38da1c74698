/*
 * Pools the projectile and damage objects that enemies, elites and bosses fire, keyed by integer
 * codes. Each code owns a static Queue, and the static dictionary maps the code to that queue.
 * SceneLoadBefore destroys the pooled objects and empties the map, and SceneLoadAfter clears the
 * queues and registers all 52 codes again. ShotPrjc takes a spare object from the code's queue or,
 * when that queue is empty, instantiates one from a prefab found by asset GUID, then gives it its
 * data and activates it. Within this class the queues are only emptied, never filled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// All fields and working methods are static, so every instance shares one set of queues and one
/// dictionary. An instance only ties the static handlers to GameManager's scene events. With two
/// instances alive, each handler runs twice per load, which InitAllExternalEfc tolerates because it
/// clears before adding.
/// </summary>
public class MonsterPrjctManager : MonoBehaviour
{
    /// <summary>
    /// Projectile codes used by name; each value is the key that this manager registers for it.
    /// </summary>
    public enum MonsterSpecificPrjc
    {
        /// <summary>
        /// Each value equals a key registered in AddForStageTp2. 1103201 and 1103301 map to
        /// queueDroneFireFightTp1 and queueDroneRustTp1, 1105101 maps to queueRobotBrnOrdnrTp1, and
        /// 1105201 and 1105202 map to queueRobotBrnGiantTp1 and queueRobotBrnGiantTp2. ShotPrjc
        /// takes an int, so a member must be passed with an explicit (int) cast. Changing a value
        /// here without changing the matching Add call makes ShotPrjc's lookup fail for it.
        /// </summary>
        Spe_DroneFirefight_Atck = 1103201,
        Spe_DroneRustCleaner_Atck = 1103301,
        Spe_Robot_A_ServoBurn = 1105101,
        Spe_Robot_G_ServoBurn_ShockWave = 1105201,
        Spe_Robot_G_ServoBurn_Shield = 1105202
    }

    /// <summary>
    /// Maps each projectile code to the queue of idle instances for it. The queues are the static
    /// fields below, and Queue is a reference type, so an object dequeued through the dictionary
    /// also leaves the named field. The map is filled only by InitAllExternalEfc and emptied by
    /// both AllQueueCear and DestroyAllPrjc, so lookups succeed only after a SceneLoadAfter and
    /// before the next SceneLoadBefore.
    /// </summary>
    public static Dictionary<int, Queue<GameObject>> dicAllExternalPrj = new Dictionary<int, Queue<GameObject>>(); //Объявляем в статике словарь из очередей под каждый снаряд мобов и противников в сцене

    //Выполняем подписку к загрузке и выходу с любой из сцен.
    void Awake()
    {
        // The handlers are static, but the subscription lasts only until OnDestroy removes it.
        // SceneLoadBefore is wired to teardown and SceneLoadAfter to setup, so a scene load first
        // destroys the old scene's pooled objects and then rebuilds the map.
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter += InitAllExternalEfc;
        SingletonBehaviour<GameManager>.Instance.SceneLoadBefore += DestroyAllPrjc;
    }
    private void OnDestroy()
    {
        // When the GameManager instance is gone there is nothing to unsubscribe from. Reading its
        // events through a null reference would throw a NullReferenceException, so the method
        // returns early.
        if (SingletonBehaviour<GameManager>.Instance == null) return;
        SingletonBehaviour<GameManager>.Instance.SceneLoadAfter -= InitAllExternalEfc;
        // Removing the same static method groups that Awake added detaches exactly those two
        // handlers.
        SingletonBehaviour<GameManager>.Instance.SceneLoadBefore -= DestroyAllPrjc;
    }

    //Вызов методов Инициализации и Очистки, при загрузки сцены.
    private static void InitAllExternalEfc()
    {
        // Clearing comes first because Dictionary.Add throws ArgumentException for a key that is
        // already present. Without it, a second call or a load with no SceneLoadBefore in between
        // would fail on the first Add.
        AllQueueCear();

        // The five Add methods register 13, 14, 11, 5 and 9 codes, 52 in all, one per queue field.
        // Their order doesn't matter as long as no code appears twice across them.
        AddForStageTp1();
        AddForStageTp2();
        AddForStageTp3();

        AddForElite();
        AddForBoss();
    }

    /// <summary>
    /// Queue.Clear only drops references, so any GameObjects still queued are not destroyed here.
    /// In the normal load order DestroyAllPrjc has already dequeued and destroyed them, so these
    /// calls then act on empty queues.
    /// </summary>
    private static void AllQueueCear() //Методы по очистке очередей в сцене от мусора. Перед входом в сцену.
    {
        ClearForStageTp1();
        ClearForStageTp2();
        ClearForStageTp3();

        ClearForElite();
        ClearForBoss();

        // Emptying the map after the queues leaves every code unregistered until the Add calls in
        // InitAllExternalEfc run.
        dicAllExternalPrj.Clear();
    }
    /// <summary>
    /// Destroys every pooled object in all 52 queues, then empties the map. DestroyObjectInQueue
    /// dequeues as it destroys, so each queue is left empty as well. Objects that ShotPrjc handed
    /// out and that are no longer in a queue are not touched here.
    /// </summary>
    private static void DestroyAllPrjc()
    {
        // Each call empties and destroys one queue. The list covers the same 52 queues as the five
        // Clear methods, in the same grouping.
        DestroyObjectInQueue(queueScrapHeavyTp1);
        DestroyObjectInQueue(queueScrapHeavyTp2);
        DestroyObjectInQueue(queueDustNormalTp1);
        DestroyObjectInQueue(queueDroneGnrlTp1);
        DestroyObjectInQueue(queueDustGreatTp1);
        DestroyObjectInQueue(queueRobotGnrlTp1);
        DestroyObjectInQueue(queueRobotGiantTp1);
        DestroyObjectInQueue(queueRobotGiantTp2);
        DestroyObjectInQueue(queueRobotGiantTp3);
        DestroyObjectInQueue(queueRobotGuardTp1);
        DestroyObjectInQueue(queueRobotSuicideTp1);
        DestroyObjectInQueue(queueTurretGnrlTp1);
        DestroyObjectInQueue(queueTurretEncrchTp1);

        DestroyObjectInQueue(queueRobotBrnOrdnrTp1);
        DestroyObjectInQueue(queueRobotBrnGiantTp1);
        DestroyObjectInQueue(queueRobotBrnGiantTp2);
        DestroyObjectInQueue(queueRobotBrnGiantTp3);
        DestroyObjectInQueue(queueDroneFireFightTp1);
        DestroyObjectInQueue(queueRobotArsonTp1);
        DestroyObjectInQueue(queueRobotScrapRecklessTp1);
        DestroyObjectInQueue(queuePotUnionTp1);
        DestroyObjectInQueue(queueCinderLightTp1);
        DestroyObjectInQueue(queueRobotWasteTp1);
        DestroyObjectInQueue(queueCinderMagmaTp1);
        DestroyObjectInQueue(queueDronePunchTp1);
        DestroyObjectInQueue(queueDronePunchTp2);
        DestroyObjectInQueue(queueDroneRustTp1);

        DestroyObjectInQueue(queueStatueArmTp1);
        DestroyObjectInQueue(queueStatueWingTp1);
        DestroyObjectInQueue(queueStatueStrgorTp1);
        DestroyObjectInQueue(queueStatueFaceTp1);
        DestroyObjectInQueue(queueStatueCrackBulletTp1);
        DestroyObjectInQueue(queueStatueCrackDmgTp1);
        DestroyObjectInQueue(queueStatueSpaceTp1);
        DestroyObjectInQueue(queueStatueSpaceTp2);
        DestroyObjectInQueue(queueStatueTimeTp1);
        DestroyObjectInQueue(queueGhostReaperTp1);
        DestroyObjectInQueue(queueStatueRollorTp1);

        DestroyObjectInQueue(queueEliteGuardianTp1);
        DestroyObjectInQueue(queueEliteGuardianTp2);
        DestroyObjectInQueue(queueEliteGuardianTp3);
        DestroyObjectInQueue(queueEliteGuardianTp4);
        DestroyObjectInQueue(queueEliteTrfcWrdrTp1);

        DestroyObjectInQueue(queueBossResrcherTp1);

        DestroyObjectInQueue(queueBossTransprtTp1);
        DestroyObjectInQueue(queueBossTransprtTp2);

        DestroyObjectInQueue(queueBossScrapTumorTp1);
        DestroyObjectInQueue(queueBossScrapTumorTp2);

        DestroyObjectInQueue(queueBossBlasphTp1);
        DestroyObjectInQueue(queueBossBlasphWrckageTp1);
        DestroyObjectInQueue(queueBossBlasphWrckageTp2);
        DestroyObjectInQueue(queueBossBlasphWrckageTp3);

        // From here until the next SceneLoadAfter the map is empty, so a ShotPrjc call in that
        // window throws KeyNotFoundException at its dictionary lookup.
        dicAllExternalPrj.Clear();
    }
    #region private Замена текущих очередей на присланные данные

    #region Объявляем по очереди под каждый снаряд
    //1
    public static Queue<GameObject> queueScrapHeavyTp1 = new Queue<GameObject>();
    /// <summary>
    /// Each queue field is used in four places that must stay in step: one Clear method, one Add
    /// method with its code, the destroy list in DestroyAllPrjc, and a case in AssignNewPrjc for
    /// its code. A queue missing from the Add methods can't be reached through ShotPrjc. A queue
    /// missing from DestroyAllPrjc keeps its objects after SceneLoadBefore, until AllQueueCear
    /// drops the references without destroying them.
    /// </summary>
    public static Queue<GameObject> queueScrapHeavyTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueDustNormalTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueDustGreatTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueDroneGnrlTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotGnrlTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotGiantTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotGiantTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotGiantTp3 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotGuardTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotSuicideTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueTurretEncrchTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueTurretGnrlTp1 = new Queue<GameObject>();
    //2
    public static Queue<GameObject> queueRobotBrnOrdnrTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotBrnGiantTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotBrnGiantTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotBrnGiantTp3 = new Queue<GameObject>();
    public static Queue<GameObject> queueDroneFireFightTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotArsonTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotScrapRecklessTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queuePotUnionTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueCinderLightTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueRobotWasteTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueCinderMagmaTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueDronePunchTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueDronePunchTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueDroneRustTp1 = new Queue<GameObject>();
    //3
    public static Queue<GameObject> queueStatueArmTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueWingTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueStrgorTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueFaceTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueCrackBulletTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueCrackDmgTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueSpaceTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueSpaceTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueTimeTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueGhostReaperTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueStatueRollorTp1 = new Queue<GameObject>();
    //Elites
    public static Queue<GameObject> queueEliteGuardianTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueEliteGuardianTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueEliteGuardianTp3 = new Queue<GameObject>();
    public static Queue<GameObject> queueEliteGuardianTp4 = new Queue<GameObject>();
    public static Queue<GameObject> queueEliteTrfcWrdrTp1 = new Queue<GameObject>();
    //Boss
    public static Queue<GameObject> queueBossResrcherTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossTransprtTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossTransprtTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossScrapTumorTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossScrapTumorTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossBlasphTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossBlasphWrckageTp1 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossBlasphWrckageTp2 = new Queue<GameObject>();
    public static Queue<GameObject> queueBossBlasphWrckageTp3 = new Queue<GameObject>();
    #endregion

    #region Методы по очистке и добавлению в словарик очередей
    //Методы по очистке и добавлению в словарик очередей
    private static void ClearForStageTp1()
    {
        // The order of Clear calls within each group is free, since each call empties only its own
        // queue.
        queueScrapHeavyTp1.Clear();
        queueScrapHeavyTp2.Clear();
        queueDustNormalTp1.Clear();
        queueDustGreatTp1.Clear();
        queueRobotGnrlTp1.Clear();
        queueTurretGnrlTp1.Clear();
        queueRobotGiantTp1.Clear();
        queueRobotSuicideTp1.Clear();
        queueRobotGiantTp2.Clear();
        queueDroneGnrlTp1.Clear();
        queueRobotGiantTp3.Clear();
        queueTurretEncrchTp1.Clear();
        queueRobotGuardTp1.Clear();
    }
    private static void ClearForStageTp2()
    {
        queueRobotBrnOrdnrTp1.Clear();
        queueRobotBrnGiantTp1.Clear();
        queueRobotBrnGiantTp2.Clear();
        queueRobotBrnGiantTp3.Clear();
        queueDroneFireFightTp1.Clear();
        queueRobotArsonTp1.Clear();
        queueRobotScrapRecklessTp1.Clear();
        queuePotUnionTp1.Clear();
        queueCinderLightTp1.Clear();
        queueRobotWasteTp1.Clear();
        queueCinderMagmaTp1.Clear();
        queueDronePunchTp1.Clear();
        queueDronePunchTp2.Clear();
        queueDroneRustTp1.Clear();
    }
    private static void ClearForStageTp3()
    {
        queueStatueArmTp1.Clear();
        queueStatueFaceTp1.Clear();
        queueStatueCrackBulletTp1.Clear();
        queueStatueCrackDmgTp1.Clear();
        queueStatueWingTp1.Clear();
        queueStatueStrgorTp1.Clear();
        queueStatueSpaceTp1.Clear();
        queueStatueSpaceTp2.Clear();
        queueStatueTimeTp1.Clear();
        queueGhostReaperTp1.Clear();
        queueStatueRollorTp1.Clear();
    }
    private static void ClearForElite()
    {
        queueEliteGuardianTp1.Clear();
        queueEliteGuardianTp2.Clear();
        queueEliteGuardianTp3.Clear();
        queueEliteGuardianTp4.Clear();
        queueEliteTrfcWrdrTp1.Clear();
    }
    /// <summary>
    /// The nine boss queues here match the nine codes in AddForBoss and the nine boss entries at
    /// the end of DestroyAllPrjc.
    /// </summary>
    private static void ClearForBoss()
    {
        queueBossResrcherTp1.Clear();
        queueBossTransprtTp1.Clear();
        queueBossTransprtTp2.Clear();
        queueBossScrapTumorTp1.Clear();
        queueBossScrapTumorTp2.Clear();
        queueBossBlasphTp1.Clear();
        queueBossBlasphWrckageTp1.Clear();
        queueBossBlasphWrckageTp2.Clear();
        queueBossBlasphWrckageTp3.Clear();
    }
    /// <summary>
    /// Registers the first group's 13 queues. Every key must be unique across all five Add methods.
    /// A repeated key makes Dictionary.Add throw, which stops the rest of InitAllExternalEfc and
    /// leaves the later groups unregistered.
    /// </summary>
    private static void AddForStageTp1()
    {
        //1
        dicAllExternalPrj.Add(1100301, queueScrapHeavyTp1);
        // Codes that differ only in their last digits, such as 1100301 and 1100302, each get their
        // own queue here and their own case in AssignNewPrjc.
        dicAllExternalPrj.Add(1100302, queueScrapHeavyTp2);
        dicAllExternalPrj.Add(1101201, queueDustNormalTp1);
        dicAllExternalPrj.Add(1101301, queueDustGreatTp1);
        dicAllExternalPrj.Add(1103101, queueDroneGnrlTp1);
        dicAllExternalPrj.Add(1102101, queueRobotGnrlTp1);
        dicAllExternalPrj.Add(1102201, queueRobotGiantTp1);
        dicAllExternalPrj.Add(1102202, queueRobotGiantTp2);
        dicAllExternalPrj.Add(1102203, queueRobotGiantTp3);
        dicAllExternalPrj.Add(1102501, queueRobotGuardTp1);
        dicAllExternalPrj.Add(1102301, queueRobotSuicideTp1);
        dicAllExternalPrj.Add(1104101, queueTurretGnrlTp1);
        dicAllExternalPrj.Add(1104201, queueTurretEncrchTp1);
    }
    private static void AddForStageTp2()
    {
        //2
        dicAllExternalPrj.Add(1105101, queueRobotBrnOrdnrTp1);
        // The codes 1105101, 1105201 and 1105202 in this method are the values carried by
        // Spe_Robot_A_ServoBurn, Spe_Robot_G_ServoBurn_ShockWave and Spe_Robot_G_ServoBurn_Shield.
        dicAllExternalPrj.Add(1105201, queueRobotBrnGiantTp1);
        dicAllExternalPrj.Add(1105202, queueRobotBrnGiantTp2);
        dicAllExternalPrj.Add(1105203, queueRobotBrnGiantTp3);
        // This key and 1103301 below are the values of Spe_DroneFirefight_Atck and
        // Spe_DroneRustCleaner_Atck.
        dicAllExternalPrj.Add(1103201, queueDroneFireFightTp1);
        dicAllExternalPrj.Add(1102601, queueRobotArsonTp1);
        dicAllExternalPrj.Add(1100601, queueRobotScrapRecklessTp1);
        dicAllExternalPrj.Add(1106301, queuePotUnionTp1);
        dicAllExternalPrj.Add(1107101, queueCinderLightTp1);
        dicAllExternalPrj.Add(1102701, queueRobotWasteTp1);
        dicAllExternalPrj.Add(1107201, queueCinderMagmaTp1);
        dicAllExternalPrj.Add(1103401, queueDronePunchTp1);
        dicAllExternalPrj.Add(1103402, queueDronePunchTp2);
        dicAllExternalPrj.Add(1103301, queueDroneRustTp1);
    }
    private static void AddForStageTp3()
    {
        //3
        dicAllExternalPrj.Add(1108301, queueStatueStrgorTp1);
        // The statue codes are added in a different order from the fields and Clear calls; the
        // order has no effect on lookups.
        dicAllExternalPrj.Add(1108401, queueStatueFaceTp1);
        dicAllExternalPrj.Add(1108601, queueStatueCrackBulletTp1);
        dicAllExternalPrj.Add(1108901, queueStatueTimeTp1);
        dicAllExternalPrj.Add(1108602, queueStatueCrackDmgTp1);
        dicAllExternalPrj.Add(1108801, queueStatueSpaceTp1);
        dicAllExternalPrj.Add(1108802, queueStatueSpaceTp2);
        dicAllExternalPrj.Add(1109001, queueStatueWingTp1);
        dicAllExternalPrj.Add(1109201, queueStatueArmTp1);
        dicAllExternalPrj.Add(1109401, queueGhostReaperTp1);
        dicAllExternalPrj.Add(1108201, queueStatueRollorTp1);
    }
    private static void AddForElite()
    {
        //Элита
        dicAllExternalPrj.Add(16110101, queueEliteGuardianTp1);
        // Elite and boss codes have eight digits and stage codes have seven. All are plain int
        // keys in the same map, so they only need to be distinct from one another.
        dicAllExternalPrj.Add(16110102, queueEliteGuardianTp2);
        dicAllExternalPrj.Add(16110103, queueEliteGuardianTp3);
        dicAllExternalPrj.Add(16110104, queueEliteGuardianTp4);
        dicAllExternalPrj.Add(16110201, queueEliteTrfcWrdrTp1);
    }
    private static void AddForBoss()
    {
        //Босс
        //1
        dicAllExternalPrj.Add(16100101, queueBossResrcherTp1);
        dicAllExternalPrj.Add(16100501, queueBossTransprtTp1);
        dicAllExternalPrj.Add(16100502, queueBossTransprtTp2);
        dicAllExternalPrj.Add(16100601, queueBossScrapTumorTp1);
        dicAllExternalPrj.Add(16100602, queueBossScrapTumorTp2);
        //2
        dicAllExternalPrj.Add(16100301, queueBossBlasphTp1);
        // The codes 16100301 to 16100304 use consecutive last digits, yet each still needs its own
        // queue, its own Add call and its own case in AssignNewPrjc.
        dicAllExternalPrj.Add(16100302, queueBossBlasphWrckageTp1);
        dicAllExternalPrj.Add(16100303, queueBossBlasphWrckageTp2);
        dicAllExternalPrj.Add(16100304, queueBossBlasphWrckageTp3);
    }
    #endregion
    #endregion
    #region private Уничтожение монобехов
    /// <summary>
    /// Takes the count once before the loop and dequeues that many times, so every object present
    /// at the start is destroyed and the queue ends empty. An empty queue gives a count of zero,
    /// and the loop does nothing.
    /// </summary>
    private static void DestroyObjectInQueue(Queue<GameObject> _thing)
    {
        // Reading Count in the loop condition would stop early, since each Dequeue lowers it. With
        // 4 objects the checks would be 0<4, 1<3 and 2<2, destroying only 2 and leaving 2 queued.
        int _count = _thing.Count;

        for (int i = 0; i < _count; i++)
        {
            // Object.Destroy defers the actual destruction to the end of the current frame. The
            // reference is already out of the queue, so ShotPrjc can't hand the object out again.
            UnityEngine.Object.Destroy(_thing.Dequeue());
        }
    }
    #endregion

    #region public Главный метод. Выдаём целевой снаряд оружию и врагам на арене.
    /// <summary>
    /// Returns an active object for the code _value, with _infs assigned to its IMobExternalPrjc
    /// component. Example: ShotPrjc(1100301, info) with queueScrapHeavyTp1 holding 2 objects
    /// dequeues one and leaves 1. With that queue empty, it calls AssignNewPrjc(1100301), which
    /// instantiates the dmgObjScrapHeavyTp1 prefab. This method does not put the returned object
    /// back into any queue.
    /// </summary>
    public static GameObject ShotPrjc(int _value, StrMobExtrnPrjc _infs)
    {
        // The indexer throws KeyNotFoundException for a code that InitAllExternalEfc hasn't
        // registered, including every code between SceneLoadBefore and SceneLoadAfter.
        // AssignNewPrjc is reached only after this lookup succeeds.
        Queue<GameObject> _scrapProjectileHeavyTp1 = dicAllExternalPrj[_value];

        GameObject _newShot;

        // A queued object was already set up by InitPrjc when it was first created, so reuse skips
        // that call and only receives new data and activation below.
        if (_scrapProjectileHeavyTp1.Count > 0)
        {
            _newShot = _scrapProjectileHeavyTp1.Dequeue();
        }
        else
        {
            // On an empty queue a fresh instance is created and the queue stays empty. A burst of
            // N shots with nothing returned to the queue therefore creates N objects.
            _newShot = AssignNewPrjc(_value);
        }
        // Both reused and new objects must carry a component implementing IMobExternalPrjc. If
        // none is found, GetComponent gives null and the assignment below throws.
        IMobExternalPrjc _scripShot = _newShot.GetComponent<IMobExternalPrjc>();
        _scripShot.inform = _infs;

        // The data is assigned before SetActive(true), so anything the component does when it is
        // enabled already sees the new inform value rather than the one from a previous use.
        _newShot.SetActive(true);

        return _newShot;
    }

    /// <summary>
    /// Builds one inactive, initialised object for a code. Each case follows the same three steps:
    /// instantiate the code's prefab under the AllMobprojectiles object, call InitPrjc once, then
    /// deactivate it so that ShotPrjc can assign its data before it becomes active.
    /// </summary>
    private static GameObject AssignNewPrjc(int _value)
    {
        // There are 52 cases, one for every code registered by the Add methods, so any code that
        // passes ShotPrjc's lookup has a case. Mob projectiles take GUIDs from getMobPrjClone and
        // use GenerationPrjcForMob, and damage objects take them from getMobDmgClone and use
        // GenerationDmgBoxForMob. Boss projectiles take them from getBossPrjClone and use
        // GenerationPrjcForBoss. These pairings must be kept, since each generator looks the GUID
        // up in a different dictionary.
        switch (_value)
        {
            //Мусорщик
            case 1100301:     //Снаряд без разрушения
                // Example: code 1100301 takes the AssetGUID of the dmgObjScrapHeavyTp1 reference,
                // and GenerationDmgBoxForMob looks it up in dmgObjMobDictionary and instantiates
                // the prefab. The new object is then initialised and deactivated before it is
                // returned to ShotPrjc.
                GameObject projectileObjectTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObjScrapHeavyTp1.AssetGUID);
                projectileObjectTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                projectileObjectTp1.SetActive(false);
                return projectileObjectTp1;

            case 1100302:     //Снаряд с разрушением
                GameObject projectileObjectTp2 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObjScrapHeavyTp2.AssetGUID);
                projectileObjectTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                projectileObjectTp2.SetActive(false);
                return projectileObjectTp2;
            //Безбашенный
            case 1100601:     //Снаряд
                GameObject projectileObScrapRkIndTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObScrapRecklsTp1.AssetGUID);
                projectileObScrapRkIndTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                projectileObScrapRkIndTp1.SetActive(false);
                return projectileObScrapRkIndTp1;

            //Пылевик
            case 1101201:     //Cнаряд без разрушения
                // Codes from one enemy can mix kinds: 1101201 uses the projectile generator, while
                // 1101301 below uses the damage-object generator. The kind must therefore be
                // checked per code, not per enemy.
                GameObject prjcDustNormalTp1 = GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcDustNormalTp1.AssetGUID);
                prjcDustNormalTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcDustNormalTp1.SetActive(false);
                return prjcDustNormalTp1;

            case 1101301:     //Cнаряд с разрушением
                GameObject dmgObDustGreatTp2 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObDustGreatTp2.AssetGUID);
                dmgObDustGreatTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObDustGreatTp2.SetActive(false);
                return dmgObDustGreatTp2;


            //Робот
            case 1102101:     //Cнаряд без разрушения
                GameObject prjcRobotGnrlTp1 = GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcRobotGnralTp1.AssetGUID);
                prjcRobotGnrlTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcRobotGnrlTp1.SetActive(false);
                return prjcRobotGnrlTp1;

            //Громила
            case 1102201:     //Снаряд
                GameObject projectileObjectTp1Giant = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotGiantTp1.AssetGUID);
                projectileObjectTp1Giant.GetComponent<IMobExternalPrjc>().InitPrjc();
                projectileObjectTp1Giant.SetActive(false);
                return projectileObjectTp1Giant;

            case 1102202:     //Cнаряд
                GameObject dmgObRobotGiantTp2 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotGiantTp2.AssetGUID);
                dmgObRobotGiantTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObRobotGiantTp2.SetActive(false);
                return dmgObRobotGiantTp2;

            case 1102203:     //Cнаряд
                GameObject dmgObRobotGiantTp3 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotGiantTp3.AssetGUID);
                dmgObRobotGiantTp3.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObRobotGiantTp3.SetActive(false);
                return dmgObRobotGiantTp3;

            //Самоубийца
            case 1102301:       //Снаряд
                GameObject dmgObRobotSuicideTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotSuicideTp1.AssetGUID);
                dmgObRobotSuicideTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObRobotSuicideTp1.SetActive(false);
                return dmgObRobotSuicideTp1;

            //Хранитель
            case 1102501:       //Снаряд
                GameObject dmgObRobotGuardTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotGuardTp1.AssetGUID);
                dmgObRobotGuardTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObRobotGuardTp1.SetActive(false);
                return dmgObRobotGuardTp1;

            //Поджигатель
            case 1102601:       //Снаряд
                GameObject prjctRobotArsonTp1 = GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjctRobotArsonTp1.AssetGUID);
                prjctRobotArsonTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjctRobotArsonTp1.SetActive(false);
                return prjctRobotArsonTp1;

            //Мусорщик
            case 1102701:       //Cнаряд
                GameObject dmgObRobotWasteTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObRobotWasteTp1.AssetGUID);
                dmgObRobotWasteTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObRobotWasteTp1.SetActive(false);
                return dmgObRobotWasteTp1;

            //Дрон
            case 1103101:       //Cнаряд без разрушения
                GameObject prjcDroneGeneralTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcDroneGeneralTp1.AssetGUID));
                prjcDroneGeneralTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcDroneGeneralTp1.SetActive(false);
                return prjcDroneGeneralTp1;

            //Пожарный
            case 1103201:       //Снаряд
                GameObject prjcDroneFireFightTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcDroneFireFightTp1.AssetGUID));
                prjcDroneFireFightTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcDroneFireFightTp1.SetActive(false);
                return prjcDroneFireFightTp1;

            //Ржавый
            case 1103301:       //Снаряд
                GameObject prjcDroneRustTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcDroneRustTp1.AssetGUID));
                prjcDroneRustTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcDroneRustTp1.SetActive(false);
                return prjcDroneRustTp1;

            //Кулак
            case 1103401:     //Cнаряд 1
                GameObject dmgObDronePunchTp1 = (GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObDronePunchTp1.AssetGUID));
                dmgObDronePunchTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObDronePunchTp1.SetActive(false);
                return dmgObDronePunchTp1;

            case 1103402:     //Cнаряд 2
                GameObject dmgObDronePunchTp2 = (GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObDronePunchTp2.AssetGUID));
                dmgObDronePunchTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObDronePunchTp2.SetActive(false);
                return dmgObDronePunchTp2;


            //Турель
            case 1104101:       //Cнаряд без разрушения
                GameObject prjcTurretGeneralTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcTurretGeneralTp1.AssetGUID));
                prjcTurretGeneralTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcTurretGeneralTp1.SetActive(false);
                return prjcTurretGeneralTp1;

            //Крипта
            case 1104201:       //Cнаряд с разрушением
                GameObject prjcTurretEncoachTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcTurretEncoachedTp1.AssetGUID));
                prjcTurretEncoachTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcTurretEncoachTp1.SetActive(false);
                return prjcTurretEncoachTp1;

            //Артиллерия
            case 1105101:       //Cнаряд без разрушения
                GameObject prjcRobotBrnOrdnrTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcRobotBrnOrdnrTp1.AssetGUID));
                prjcRobotBrnOrdnrTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcRobotBrnOrdnrTp1.SetActive(false);
                return prjcRobotBrnOrdnrTp1;

            //Громила
            case 1105201:       //Снаряд
                // 1105201 and 1105202 use damage-object prefabs, while 1105203 from the same
                // family of queues uses a projectile prefab; each case picks its generator
                // independently.
                GameObject projectileObjectBrnTp1Giant = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObBrntRobotGiantTp1.AssetGUID);
                projectileObjectBrnTp1Giant.GetComponent<IMobExternalPrjc>().InitPrjc();
                projectileObjectBrnTp1Giant.SetActive(false);
                return projectileObjectBrnTp1Giant;

            case 1105202:     //Cнаряд
                GameObject dmgObBrntRobotGiantTp2 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObBrntRobotGiantTp2.AssetGUID);
                dmgObBrntRobotGiantTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObBrntRobotGiantTp2.SetActive(false);
                return dmgObBrntRobotGiantTp2;

            case 1105203:       //Снаряд без разрушения
                GameObject prjcRobotBrnGiantTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcRobotBrnGiantTp1.AssetGUID));
                prjcRobotBrnGiantTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcRobotBrnGiantTp1.SetActive(false);
                return prjcRobotBrnGiantTp1;

            //Горшок
            case 1106301:       //Cнаряд без разрушения
                GameObject prjcPotTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcPotTp1.AssetGUID));
                prjcPotTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcPotTp1.SetActive(false);
                return prjcPotTp1;

            //Ember
            case 1107101:     // Снаряд
                GameObject dmgObCinderLightTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObCinderLightTp1.AssetGUID);
                dmgObCinderLightTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObCinderLightTp1.SetActive(false);
                return dmgObCinderLightTp1;

            case 1107201:     // Снаряд
                GameObject dmgObCinderMagmaTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObCinderMagmaTp1.AssetGUID);
                dmgObCinderMagmaTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObCinderMagmaTp1.SetActive(false);
                return dmgObCinderMagmaTp1;

            //Каменная статуя
            case 1108201:       //Снаряд
                GameObject prjcStatueRollorTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueRollorTp1.AssetGUID));
                prjcStatueRollorTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueRollorTp1.SetActive(false);
                return prjcStatueRollorTp1;
  
            case 1108301:       //Снаряд
                GameObject prjcStatueStrgorTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueStrgorTp1.AssetGUID));
                prjcStatueStrgorTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueStrgorTp1.SetActive(false);
                return prjcStatueStrgorTp1;

            //Каменная Личина
            //ID: 1108401            
            case 1108401:       //Снаряд
                GameObject dmgObStatueFaceTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObStatueFaceTp1.AssetGUID);
                dmgObStatueFaceTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObStatueFaceTp1.SetActive(false);
                return dmgObStatueFaceTp1;

            //Каменный Слой
            //ID: 1108601
            case 1108601:       //Снаряд
                GameObject prjcStatueCrackTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueCrackTp1.AssetGUID));
                prjcStatueCrackTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueCrackTp1.SetActive(false);
                return prjcStatueCrackTp1;

            case 1108602:       //Снаряд
                GameObject dmgObStatueCrackTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObStatueCrackTp1.AssetGUID);
                dmgObStatueCrackTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObStatueCrackTp1.SetActive(false);
                return dmgObStatueCrackTp1;

            //Каменное Пространство
            case 1108801:       //Снаряд 1
                GameObject prjcStatueSpaceTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueSpaceTp1.AssetGUID));
                prjcStatueSpaceTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueSpaceTp1.SetActive(false);
                return prjcStatueSpaceTp1;

            case 1108802:       //Снаряд 2
                GameObject prjcStatueSpaceTp2 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueSpaceTp2.AssetGUID));
                prjcStatueSpaceTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueSpaceTp2.SetActive(false);
                return prjcStatueSpaceTp2;

            //Каменное Время
            case 1108901:       //Снаряд
                GameObject prjcStatueTimeTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueTimeTp1.AssetGUID));
                prjcStatueTimeTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueTimeTp1.SetActive(false);
                return prjcStatueTimeTp1;

            //Каменное Крыло
            case 1109001:       //Снаряд
                GameObject prjcStatueWingTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueWingTp1.AssetGUID));
                prjcStatueWingTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueWingTp1.SetActive(false);
                return prjcStatueWingTp1;

            //Каменная Рука
            case 1109201:       //Снаряд
                GameObject prjcStatueArmTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcStatueArmTp1.AssetGUID));
                prjcStatueArmTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcStatueArmTp1.SetActive(false);
                return prjcStatueArmTp1;

            //Жнец
            // ID:  1109401
            case 1109401:       //Снаряд
                GameObject dmgObGhostReaperTp1 = (GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObGhostReaperTp1.AssetGUID));
                dmgObGhostReaperTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObGhostReaperTp1.SetActive(false);
                return dmgObGhostReaperTp1;

            //Страж
            case 16110101:       //Снаряд
                GameObject prjcEliteGuardianTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcEliteGuardianTp1.AssetGUID));
                prjcEliteGuardianTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcEliteGuardianTp1.SetActive(false);
                return prjcEliteGuardianTp1;

            //Страж
            case 16110102:       //Снаряд
                GameObject prjcEliteGuardianTp2 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcEliteGuardianTp2.AssetGUID));
                prjcEliteGuardianTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcEliteGuardianTp2.SetActive(false);
                return prjcEliteGuardianTp2;

            //Страж
            case 16110103:       //Снаряд
                GameObject prjcEliteGuardianTp3 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcEliteGuardianTp3.AssetGUID));
                prjcEliteGuardianTp3.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcEliteGuardianTp3.SetActive(false);
                return prjcEliteGuardianTp3;

            //Страж
            case 16110104:       //Снаряд
                GameObject dmgObEliteGuardianTp1 = GenerationDmgBoxForMob(UnionFactorRead.getMobDmgClone.dmgObEliteGuardianTp1.AssetGUID);
                dmgObEliteGuardianTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                dmgObEliteGuardianTp1.SetActive(false);
                return dmgObEliteGuardianTp1;

            //Взломщик
            case 16110201:       //Снаряд
                GameObject prjcEliteTrfcWrdrTp1 = (GenerationPrjcForMob(UnionFactorRead.getMobPrjClone.prjcEliteTrfcWrdrTp1.AssetGUID));
                prjcEliteTrfcWrdrTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcEliteTrfcWrdrTp1.SetActive(false);
                return prjcEliteTrfcWrdrTp1;

            //БОСС
            #region BOSS

            //Кощунник
            case 16100301:       //Основной снаряд
                // Boss codes take prefab GUIDs from getBossPrjClone, and the generator looks them
                // up in prjsBossDictionary. The objects are still parented to the same
                // AllMobprojectiles object as mob projectiles and pooled in the same map.
                GameObject prjcBlasphTp1 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcBlasphemerTp1.AssetGUID));
                prjcBlasphTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcBlasphTp1.SetActive(false);
                return prjcBlasphTp1;

            case 16100302:       //Снаряджения от Босса
                GameObject prjcBlasphWrckageTp1 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcBlasphemerWrckageTp1.AssetGUID));
                prjcBlasphWrckageTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcBlasphWrckageTp1.SetActive(false);
                return prjcBlasphWrckageTp1;

            case 16100303:       //Снаряджения от VFX
                GameObject prjcBlasphWrckageTp2 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcBlasphemerWrckageTp2.AssetGUID));
                prjcBlasphWrckageTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcBlasphWrckageTp2.SetActive(false);
                return prjcBlasphWrckageTp2;

            case 16100304:       //Снаряд Мины
                GameObject prjcBlasphWrckageTp3 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcBlasphemerWrckageTp3.AssetGUID));
                prjcBlasphWrckageTp3.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcBlasphWrckageTp3.SetActive(false);
                return prjcBlasphWrckageTp3;

            //Исследователь
            case 16100101:       //Снаряд
                GameObject prjcResrcherTp1 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcResrcherTp1.AssetGUID));
                prjcResrcherTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcResrcherTp1.SetActive(false);
                return prjcResrcherTp1;

            //Транспортник
            case 16100501:       //Основной снаряд
                GameObject prjcTransprtTp1 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcTransprtTp1.AssetGUID));
                prjcTransprtTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcTransprtTp1.SetActive(false);
                return prjcTransprtTp1;

            case 16100502:       //Основной снаряд
                GameObject prjcTransprtTp2 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcTransprtTp2.AssetGUID));
                prjcTransprtTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcTransprtTp2.SetActive(false);
                return prjcTransprtTp2;

            //Гниющий Скрап
            case 16100601:       //Основной снаряд
                GameObject prjcScrapTumorTp1 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcScrapTumorTp1.AssetGUID));
                prjcScrapTumorTp1.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcScrapTumorTp1.SetActive(false);
                return prjcScrapTumorTp1;

            //Гниющий Скрап. Второй босс.
            case 16100602:       //Снаряд. Ядовитые жерла
                GameObject prjcScrapTumorTp2 = (GenerationPrjcForBoss(UnionFactorRead.getBossPrjClone.prjcScrapTumorTp2.AssetGUID));
                prjcScrapTumorTp2.GetComponent<IMobExternalPrjc>().InitPrjc();
                prjcScrapTumorTp2.SetActive(false);
                return prjcScrapTumorTp2;

            #endregion

            // Returns null for a code with no case. Every code added in the Add methods needs a
            // case here, otherwise ShotPrjc receives null and fails at its GetComponent call.
            default:
                return null;
        }
    }

    #region privat Методы генерации префабов от Мобов и Боссов

    /// <summary>
    /// Instantiates a mob projectile prefab by its asset GUID. The dictionary indexer throws
    /// KeyNotFoundException if the GUID is not present in prjsMobDictionary.
    /// </summary>
    private static GameObject GenerationPrjcForMob(string _ID)
    {
        GameObject _resource = UnionFactorRead.prjsMobDictionary[_ID];
        // GameObject.Find searches active objects by name on every call. If no active object named
        // AllMobprojectiles exists, it returns null and the .transform access below throws, so the
        // scene needs that object active before the first pool miss.
        GameObject _prjc_mobWrp = GameObject.Find("AllMobprojectiles");

        // Instantiate parents the copy under that object and gives it the prefab's active state;
        // AssignNewPrjc deactivates it afterwards.
        return UnityEngine.Object.Instantiate(_resource, _prjc_mobWrp.transform);
    }
    /// <summary>
    /// Works like GenerationPrjcForMob but reads prjsBossDictionary, so boss GUIDs must be present
    /// there. The parent is the same AllMobprojectiles object.
    /// </summary>
    private static GameObject GenerationPrjcForBoss(string _ID) //Расходники Босса
    {
        GameObject _bossResource = UnionFactorRead.prjsBossDictionary[_ID];
        GameObject _prjc_mobWrp = GameObject.Find("AllMobprojectiles");

        return UnityEngine.Object.Instantiate(_bossResource, _prjc_mobWrp.transform);
    }
    /// <summary>
    /// Same steps for damage objects, reading dmgObjMobDictionary. The Find and parenting rules of
    /// GenerationPrjcForMob apply here too.
    /// </summary>
    private static GameObject GenerationDmgBoxForMob(string _ID)
    {
        GameObject _resource = UnionFactorRead.dmgObjMobDictionary[_ID];
        GameObject _prjc_mobWrp = GameObject.Find("AllMobprojectiles");

        return UnityEngine.Object.Instantiate(_resource, _prjc_mobWrp.transform);
    }
    #endregion
    #endregion

}
