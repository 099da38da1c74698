using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 이 클래스는 몬스터들을 위해 생성된 효과들은 모두 각각이 할당된 큐(Queue)에 넣어 관리하는 곳입니다.
/// 예를 들어 몬스터가 공격 모션을 취해 그 당시에 효과가 인스턴스화돼서 나왔지만, 공격하고 난 다음 사라지는 오브젝트도 당연합니다.
/// 이들에 경우 생성된 효과들을 보관하고 있다가 싱글톤에 내장된 씬로드(SceneLoad)가 실행될 시, 해당 효과들을 Destroy() 시키거나 
/// 큐에 보관하고 있는 객체를 재사용하여 리소스 자원을 아끼는 방식을 선택하게 됩니다.
/// </summary>
public class MonsterEffectManager : MonoBehaviour
{
    /// <summary>
    /// Effect codes used by name; each value is the key that this manager registers for it.
    /// </summary>
    public enum MonsterSpecificEffect
    {
        Spe_DroneRustCleaner_Atck = 1103301
    }

    // 핸들 매니저 신호에 맞춰 초기화 합니다.
    private void Awake()
    {
        // Both handlers are static, so every instance of this component subscribes the same
        // methods; OnDestroy removes one subscription per instance to keep the counts matched.
        GameManager gameManage = SingletonBehaviour<GameManager>.Instance;
        gameManage.SceneLoadAfter += MonsterEffectManager.InitAllExternalEfc;
        gameManage.SceneLoadBefore += MonsterEffectManager.DestroyAllEfc;
    }

    private void OnDestroy()
    {
        // The GameManager singleton may already be gone during application shutdown, and the
        // unsubscribe is skipped in that case.
        if (SingletonBehaviour<GameManager>.Instance == null)
            return;

        GameManager gameManage = SingletonBehaviour<GameManager>.Instance;
        gameManage.SceneLoadAfter -= MonsterEffectManager.InitAllExternalEfc;
        gameManage.SceneLoadBefore -= MonsterEffectManager.DestroyAllEfc;
    }

    // 씬 입장과 동시에 모든 큐들에 재사용을 위한 각각을 항목을 저장합니다.
    private static void InitAllExternalEfc()
    {
        // Clearing first lets AddToAllQueue run again on every scene load; Dictionary.Add throws
        // on a key that is already present, so without this the second scene entry would fail.
        ClearAllQueue();
        AddToAllQueue();
    }

    // 씬 로드 전에, 모든 큐에 객체가 있다면 하나씩 꺼내서 Destroy()시킵니다.
    private static void DestroyAllEfc()
    {
        // Each queue is drained by Dequeue while its objects are destroyed, so the queues are
        // empty before the scene changes and no pooled entry points at a destroyed object
        // afterwards.
        DestroyObjectInQueue(MonsterEffectManager.queueDustNormalTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueRobotGnrlTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueDroneGnrlTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueDroneRustCleanerTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueStatueArmTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueStatueWingTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueStatueStrgorTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueEliteGuardianTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueEliteGuardianTp3);
        DestroyObjectInQueue(MonsterEffectManager.queueBossTrafficWarderTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueSmallTumorTp1);
        DestroyObjectInQueue(MonsterEffectManager.queueBossBlasphWrckageDestroy);
        DestroyObjectInQueue(MonsterEffectManager.queueBossTransportorTp1);
        DestroyObjectInQueue(queueEffectBossDeathTp1);
        DestroyObjectInQueue(queueEffectBossDeathTp2);
        DestroyObjectInQueue(queueEffectBossDeathTp3);
        DestroyObjectInQueue(queueEffectBossDeathTp4);
        DestroyObjectInQueue(queueEffectBossDeathTp5);
        DestroyObjectInQueue(queueEffectBossDeathTp6);
        DestroyObjectInQueue(queueEffectHurtTp1);
        // After this clear, RunExternalEfc throws KeyNotFoundException until InitAllExternalEfc
        // has refilled the map on SceneLoadAfter.
        dicAllExternalEfc.Clear();
    }
    // 할당된 큐에 가용중인 객체가 없으면 새로 만들어 반환하고, 
    // 큐에서 꺼낼 때부터 데미지량, 오브젝트 소유자, 데미지 노드 등, 필요한 값을 모두 꺼낸 큐에 해당한 값을 입력시켜 주어야 합니다.
    // 따라서 큐에 저장될 때, 관련 값들을 모두 초기화시켜 제거할 필요가 있습니다.
    public static GameObject RunExternalEfc(int _value, StrMobExtrnEfc _infs)
    {
        // The indexer throws KeyNotFoundException for a code that AddToAllQueue never registered,
        // and also between DestroyAllEfc and the next InitAllExternalEfc.
        Queue<GameObject> q = dicAllExternalEfc[_value];
        GameObject newExternalEfc;
        if (q.Count > 0)
        {
            newExternalEfc = q.Dequeue();
        }
        else
        {
            // Only an empty queue leads to a new instance, so the pool grows by one object each
            // time every pooled effect is in use. Nothing in this method puts objects back into
            // the queue.
            newExternalEfc = AssignNewEfc(_value);
        }
        // The inform values are written on every use, pooled or new, so a reused effect never
        // keeps the settings of its previous run.
        newExternalEfc.GetComponent<IMobExternalEfc>().inform = _infs;
        // The effect is activated only after inform is set, so any logic that runs on enable
        // already sees the new values.
        newExternalEfc.SetActive(true);
        return newExternalEfc;
    }

    private static GameObject AssignNewEfc(int _value)
    {
        // These case codes must match the keys in AddToAllQueue. A code that appears only here
        // still falls through to null, and a code that appears only there makes RunExternalEfc
        // dereference null.
        switch(_value)
        {
            // 몬스터(일반) - 타격 시 튀는 효과
            case 10100101:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.HurtEffectTp1.AssetGUID);
                    // Each new instance is initialised and then deactivated here, so it leaves
                    // this method in the same idle state as a pooled object and RunExternalEfc can
                    // treat both the same way.
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):몬스터 발생 먼지 효과.
            case 1101201:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.DustNormalTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):로봇 타입(일반) 전용 타격 시 튀는 효과.
            case 1102101:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.RobotGeneralTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):드론 타입(일반) 전용 타격 시 튀는 효과.
            case 1103101:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.DroneGeneralTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                     return efc;
                }
            // 몬스터(일반):클리너 드론(일반) 전용 타격 시 튀는 효과.
            case 1103301:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.DroneRustCleanerTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):몬스터 발생 전용 스테츄 스트레고 효과.
            case 1108301:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.StatueStrgorTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):몬스터 발생 전용 스테츄 윙 효과.
            case 1109001:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.StatueWingTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(일반):몬스터 발생 전용 스테츄 암 효과.
            case 1109201:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.StatueArmTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(엘리트):타격 시 튀는 효과.
            case 16110101:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.EliteGuardianTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(엘리트):실드 브레이크 신스킬 타격 시 튀는 효과.
            case 16110103:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.EliteGuardianTp3.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(보스):교통 통제자(ttcg)의 타격 시 튀는 효과.
            case 16110201:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.EliteTrafficWarderTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(보스):잔인한 파괴자의 부서진 잔해the ruthless destroyer's wreckage(brsds)의 타격 시 튀는 효과.
            case 16100301:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.BossBlasphDestroyWrckage.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(보스):수송관(trsp)의 타격 시 튀는 효과.
            case 16100501:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.BossTransprtTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(엘리트):돌연변이 종양(mumr)의 타격 시 튀는 효과.
            case 16100601:
                {
                    GameObject efc = GenerateExternalEfc(UnionFactorRead.getMobEfcClone.EliteSmallTumorTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                        return efc;
                }
            // 몬스터(보스 죽음):교통 통제자(ttcg)의 죽음 시 출력되는 효과.
            case 20100101:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp1.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
                // 몬스터(보스 죽음):기오르드(blsp)의 죽음 시 출력되는 효과.
            case 20100102:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp2.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
                // 몬스터(보스 죽음):잔인한 파괴자의 부서진 잔재(brsds)의 죽음 시 출력되는 효과.
            case 20100103:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp3.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
                // 몬스터(보스 죽음):수송관(trsp)의 죽음 시 출력되는 효과.
            case 20100104:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp4.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
                // 몬스터(보스 죽음):거대 그리퍼(lgrp)의 죽음 시 출력되는 효과.
            case 20100105:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp5.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
                // 몬스터(보스 죽음):돌연변이 종양(mumr)의 죽음 시 출력되는 효과.
            case 20100106:
                {
                    GameObject efc = GenerateEfcBossDeath(UnionFactorRead.getEffectBossDeathClone.effectBossDeathTp6.AssetGUID);
                    efc.GetComponent<IMobExternalEfc>().InitEfc();
                    efc.SetActive(false);
                    return efc;
                }
        }
        // An unknown code returns null, and the GetComponent call in RunExternalEfc then throws
        // NullReferenceException.
        return null;
    }


    // 프리팹화된 몬스터 계열 객체를 인스턴스화시킵니다.
    private static GameObject GenerateExternalEfc(string _ID) 
    {
        // The parent is found by name on every call. That name is created by
        // MonsterManager.CreateObjsForMob on SceneLoadAfter, and GameObject.Find returns null if
        // it does not exist yet, in which case .transform throws.
        return MonoBehaviour.Instantiate(UnionFactorRead.efcObjMobDictionary[_ID], GameObject.Find("AllMobExternalEffects").transform);
    }
    // 프리팹화된 몬스터 계열 객체를 인스턴스화시킵니다.
    private static GameObject GenerateEfcBossDeath(string _ID)
    {
        // Boss-death prefabs are looked up in a separate dictionary, but the instances go under
        // the same "AllMobExternalEffects" parent as the other effects.
        return MonoBehaviour.Instantiate(UnionFactorRead.efcBossDeathDictionary[_ID], GameObject.Find("AllMobExternalEffects").transform);
    }


    // 관리 효과 모든 것들과 거기서 정의되는 큐에 저장된 정보를 모두 씬 입장 시점에서 지워줍니다.
    private static void ClearAllQueue()
    {
        // Only the queue references are cleared here; the objects are not destroyed. DestroyAllEfc
        // on SceneLoadBefore is the step that removes the instances.
        queueDroneRustCleanerTp1.Clear();
        queueDustNormalTp1.Clear();
        queueRobotGnrlTp1.Clear();
        queueDroneGnrlTp1.Clear();
        queueStatueArmTp1.Clear();
        queueStatueWingTp1.Clear();
        queueStatueStrgorTp1.Clear();
        queueEliteGuardianTp1.Clear();
        queueEliteGuardianTp3.Clear();
        queueBossBlasphWrckageDestroy.Clear();
        queueBossTransportorTp1.Clear();
        queueBossTrafficWarderTp1.Clear();
        queueSmallTumorTp1.Clear();
        // The map is emptied here so that AddToAllQueue can call Add again without throwing on
        // duplicate keys.
        dicAllExternalEfc.Clear();

        queueEffectBossDeathTp1.Clear();
        queueEffectBossDeathTp2.Clear();
        queueEffectBossDeathTp3.Clear();
        queueEffectBossDeathTp4.Clear();
        queueEffectBossDeathTp5.Clear();
        queueEffectBossDeathTp6.Clear();

        queueEffectHurtTp1.Clear();
    }
    // 새로운 큐 추가, 각 큐를 비교하고 추가하기 때문에 꼭 확인해 줄 필요가 있습니다.
    private static void AddToAllQueue()
    {
        // Every key added here needs a matching case in AssignNewEfc. A key missing from this map
        // makes RunExternalEfc throw; a key missing from the switch makes it return null.
        dicAllExternalEfc.Add(1101201, queueDustNormalTp1);
        dicAllExternalEfc.Add(1102101, queueRobotGnrlTp1);
        dicAllExternalEfc.Add(1103301, queueDroneRustCleanerTp1);
        dicAllExternalEfc.Add(1103101, queueDroneGnrlTp1);
        dicAllExternalEfc.Add(1108301, queueStatueStrgorTp1);
        dicAllExternalEfc.Add(1109001, queueStatueWingTp1);
        dicAllExternalEfc.Add(1109201, queueStatueArmTp1);
        dicAllExternalEfc.Add(16110101, queueEliteGuardianTp1);
        dicAllExternalEfc.Add(16110103, queueEliteGuardianTp3);
        dicAllExternalEfc.Add(16110201, queueBossTrafficWarderTp1);
        dicAllExternalEfc.Add(16100301, queueBossBlasphWrckageDestroy);
        dicAllExternalEfc.Add(16100601, queueSmallTumorTp1);
        dicAllExternalEfc.Add(16100501, queueBossTransportorTp1);
        dicAllExternalEfc.Add(20100101, queueEffectBossDeathTp1);    // 이펙트(보스 사망): 방대한생명체(abeg)
        dicAllExternalEfc.Add(20100102, queueEffectBossDeathTp2);    // 이펙트(보스 사망): 기오르드(gleo)
        dicAllExternalEfc.Add(20100103, queueEffectBossDeathTp3);    // 이펙트(보스 사망): 잔인한 파괴자의 부서진 잔재(brsds)
        dicAllExternalEfc.Add(20100104, queueEffectBossDeathTp4);    // 이펙트(보스 사망): 수송관(trsp)
        dicAllExternalEfc.Add(20100105, queueEffectBossDeathTp5);    // 이펙트(보스 사망): 거대 그리퍼(lgrp)
        dicAllExternalEfc.Add(20100106, queueEffectBossDeathTp6);    // 이펙트(보스 사망): 돌연변이 종양(mumr)

        dicAllExternalEfc.Add(10100101, queueEffectHurtTp1);
    }
    // 큐에 저장한 객체를 Destroy()시킨다.
    private static void DestroyObjectInQueue(Queue<GameObject> _thing)
    {
        // The count is read once, before the loop, because Dequeue shrinks _thing.Count and a
        // condition that reread it would stop after half the items.
        for(int i = _thing.Count, j = 0; j < i; j++) 
        {
            MonoBehaviour.Destroy(_thing.Dequeue());
        }
    }



    // 다음부터 프리팹 형태로 만들어진 몬스터들이 추가되는 객체를 정의하는 변수들입니다.
    public static Dictionary<int, Queue<GameObject>> dicAllExternalEfc = new Dictionary<int, Queue<GameObject>>();    // 모든 저장 외부 객체들의 구조입니다.
    /// <summary>
    /// Each queue is a static field, so a pool survives scene loads as an object and only its
    /// contents are cleared and refilled.
    /// </summary>
    public static Queue<GameObject> queueDustNormalTp1 = new();                 // 몬스터(일반):몬스터 발생 먼지 효과.
    public static Queue<GameObject> queueRobotGnrlTp1 = new();                  // 몬스터(일반):로봇 타입(일반) 전용 타격 시 튀는 효과.
    public static Queue<GameObject> queueDroneGnrlTp1 = new();                  // 몬스터(일반):드론 타입(일반) 전용 타격 시 튀는 효과.
    public static Queue<GameObject> queueDroneRustCleanerTp1 = new();           // 몬스터(일반):클리너 드론(일반) 전용 타격 시 튀는 효과.
    public static Queue<GameObject> queueStatueArmTp1 = new();                  // 몬스터(일반):몬스터 발생 전용 스테츄 암 효과.
    public static Queue<GameObject> queueStatueWingTp1 = new();                 // 몬스터(일반):몬스터 발생 전용 스테츄 윙 효과.
    public static Queue<GameObject> queueStatueStrgorTp1 = new();               // 몬스터(일반):몬스터 발생 전용 스테츄 스트레고 효과.
    public static Queue<GameObject> queueEliteGuardianTp1 = new();              // 몬스터(엘리트):타격 시 튀는 효과.
    public static Queue<GameObject> queueEliteGuardianTp3 = new();              // 몬스터(엘리트):실드 브레이크 신스킬 타격 시 튀는 효과.
    public static Queue<GameObject> queueBossTrafficWarderTp1 = new();          // 몬스터(보스):교통 통제자(ttcg)의 타격 시 튀는 효과.
    public static Queue<GameObject> queueSmallTumorTp1 = new();                 // 몬스터(엘리트):돌연변이 종양(mumr)의 타격 시 튀는 효과.
    public static Queue<GameObject> queueBossTransportorTp1 = new();            // 몬스터(보스):수송관(trsp)의 타격 시 튀는 효과.
    public static Queue<GameObject> queueBossBlasphWrckageDestroy = new();      // 몬스터(보스):잔인한 파괴자의 부서진 잔해the ruthless destroyer's wreckage(brsds)의 타격 시 튀는 효과.

    public static Queue<GameObject> queueEffectBossDeathTp1 = new();            // 이펙트(보스 사망):방대한생명체(abeg).
    public static Queue<GameObject> queueEffectBossDeathTp2 = new();            // 이펙트(보스 사망):기오르드(gleo).
    public static Queue<GameObject> queueEffectBossDeathTp3 = new();            // 이펙트(보스 사망):잔인한 파괴자의 부서진 잔재(brsds).
    public static Queue<GameObject> queueEffectBossDeathTp4 = new();            // 이펙트(보스 사망):수송관(trsp).
    public static Queue<GameObject> queueEffectBossDeathTp5 = new();            // 이펙트(보스 사망):거대 그리퍼(lgrp).
    public static Queue<GameObject> queueEffectBossDeathTp6 = new();            // 이펙트(보스 사망):돌연변이 종양(mumr).

    public static Queue<GameObject> queueEffectHurtTp1 = new();                 // 게임 내부에서 작용하는 효과들입니다. 짧은 리소스 + 활발한 활용이 가능하며, 이들을 위해 모든 타격 객체가 할당 됩니다. - 타격 이펙트

}
