/*
 * Raises amplifyDamage as bullets are spent. Each missing bullet adds a step of ratio divided by
 * (magazine size - 1), up to magazine size - 1 bullets. One coroutine rebuilds the limit and step
 * when the magazine size changes. Another applies the difference whenever the bullet count
 * changes. SetAffect keeps the stack within [0, limit], pushes it into the weapon's non-base
 * amplifyDamage, and widens the line visuals. OnDestroy removes the accumulated bonus.
 */
using System.Collections;
using UnityEngine;

public class Option_DamageByBulletCount : MonoBehaviour
{
    [SerializeField]                            //영향도 비율
    private float ratio;
    [SerializeField]                            //라인
    private LineRenderer[] lineRenderer;
    [SerializeField]
    private Transform[] lineTarget;
    
    private int maxBulletCount;
    private float divide;
    private float lineDivide;

    private int affectCount;                //현재 영향받는중(줄어들고 있는)탄환 개수
    private int limitAffectCount;           //최대 영향 받는 개수(층전 가능 총알 - 1)
    private int currentBulletCount;		//현재 가지고있는 탄 개수
    

    private void Start()
    {
        StartCoroutine(CheckMaxBulletCount());
        StartCoroutine(BulletDamage());
    }

    private void OnDestroy()
    {
        if (SingletonBehaviour<EquipmentManager>.Instance != null && affectCount > 0)
        {
            SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAmplifyDamage(-1 * affectCount * divide, false);
        }
    }
    
    //장전 완료시 상태 리셋
    private IEnumerator CheckMaxBulletCount()
    {
        while (true)
        {
            yield return new WaitUntil(() =>
            {
                // maxBulletCount starts at 0, so the first frame already picks up the real
                // magazine size unless that size is 0.
                return maxBulletCount != SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.MaxBulletCount;
            });
            maxBulletCount = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.MaxBulletCount;
            limitAffectCount = maxBulletCount - 1;
            
            // The current stack is removed with the old step and re-added with the new one, so the
            // weapon's bonus matches the new step. Example: with ratio 1, a stack of 5 gives 0.5
            // at 11 bullets, and 0.25 after the magazine grows to 21.
            int count = affectCount;
            SetAffect(-1 * count);

            // Example: 11 bullets gives limit 10, divide 0.1 times ratio, line step 0.03. A
            // one-bullet magazine makes limit 0, so divide is set to 0.
            divide = limitAffectCount == 0 ? 0f : 1.0f / limitAffectCount;
            lineDivide = divide * 0.3f;
            divide *= ratio;
            
            SetAffect(count);
            yield return null;
        }
    }
    
    //총알에 따른 변화반영
    private IEnumerator BulletDamage()
    {
        // This is the baseline that later bullet-count changes are compared against.
        currentBulletCount = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount;
        while (true)
        {
            yield return new WaitUntil(() =>
            {
                return SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount != currentBulletCount;
            });
            currentBulletCount = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice.bulletCount;
            
            // The target stack is the number of missing bullets, and only the difference is passed
            // on. Example: max 11, 5 bullets left, stack 4 gives +2. With 0 left, the 11 missing
            // bullets are clamped to the limit of 10.
            SetAffect(maxBulletCount - currentBulletCount - affectCount);
            yield return null;
        }
    }
    
    //데미지 및 라인 반영
    private void SetAffect(int value)
    {
        //영향도 예외처리
        if (value > 0)
        {
            // Caps the stack at the limit. Example: stack 9, value +3, limit 10 gives a value of
            // +1.
            value = affectCount + value > limitAffectCount ? limitAffectCount - affectCount : value;
        }
        else if (value < 0)
        {
            // Never lets the stack go below zero.
            value = affectCount + value < 0 ? -1 * affectCount : value;
        }
        // Added as a non-base amount. OnDestroy subtracts affectCount * divide, which undoes this
        // while divide is unchanged.
        SingletonBehaviour<EquipmentManager>.Instance.Ability.Weapon.SetAmplifyDamage(value * divide, false);
        affectCount += value;
        SetLineScale(affectCount);
    }
    
    //라인 비율 반영
    private void SetLineScale(int value)
    {
        // Widths grow linearly with the stack. At the full stack the added amount is limit *
        // lineDivide = 0.3, so the first line goes from 0.3 to 0.6. The arrays need at least four
        // renderers and two targets.
        float lineRatio = value * lineDivide;
        
        lineRenderer[0].startWidth = 0.3f + lineRatio;
        lineRenderer[1].startWidth = 0.15f + lineRatio;
        lineRenderer[2].startWidth = 0.3f + lineRatio;
        lineRenderer[3].startWidth = 0.14f + lineRatio;
        lineTarget[0].localScale = new Vector2(0.6f + lineRatio, 0.6f + lineRatio);
        lineTarget[1].localScale = new Vector2(0.3f + lineRatio, 0.3f + lineRatio);
    }
}
