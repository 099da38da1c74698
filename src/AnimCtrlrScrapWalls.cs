/*
 * Builds a wall boss whose HP is the total of the HP of the named stand object's children. On the
 * first update call it sums their current HP into this monster's curHp and hooks each child's
 * death start to subtract that child's share. Later update calls do nothing.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class AnimCtrlrScrapWalls : MonoBehaviour
{
    public MonsterController mobController;
    public string   nameStandObject;

    private GameObject motherObj;
    private Animator mobAnimator;

    private UnionFactorRead.UnionDelegateVoid[] funcsTransferToCtrlr = new UnionFactorRead.UnionDelegateVoid[2];

    private int curIndex = 0;

    private void Awake()
    {
        funcsTransferToCtrlr[0] = TransferFuncsForInitialzation;
        funcsTransferToCtrlr[1] = TransferFuncsForUpdate;

        mobController.refCollector.funcsRunUpdate += TransferFuncsCombined;
    }

    private void TransferFuncsForInitialzation()
    {
        mobAnimator  = transform.GetComponent<Animator>();
        // GameObject.Find returns only active objects, so nameStandObject must name an active
        // scene object.
        motherObj    = GameObject.Find(nameStandObject);

        // HP is reset before summing. For example, children at 100 and 150 give a total of 250.
        mobController.refCollector.getMobStat.curHp = 0;

        for(int i = 0; i < motherObj.transform.childCount; ++i)
        {
            GameObject childObj = motherObj.transform.GetChild(i).gameObject;

            // Read once here and captured per loop iteration. A child that starts at 100 always
            // subtracts 100 on death, even if its HP changed first.
            float childHP = childObj.transform.GetComponent<MonsterController>().refCollector.getMobStat.curHp;

            childObj.transform.GetComponent<MonsterController>().refCollector.funcsRunWhenDeathStart 
                += () => HurtWallBoss(childHP);

            mobController.refCollector.getMobStat.curHp += childHP;
        }

        
        curIndex++;
    }

    private void TransferFuncsCombined() { funcsTransferToCtrlr[curIndex](); }

    private void TransferFuncsForUpdate()
    {

    }

    private void HurtWallBoss(float _childHP)
    {
        // Subtracts the dead child's starting HP, so the total reaches zero with the last child.
        mobController.refCollector.getMobStat.curHp -= _childHP;
    }
}
