/*
 * Draws a weapon's range as two mirrored sets of three line segments and eases them toward the
 * current weapon every frame. Awake caches the LineRenderer children of both groups by index and
 * colors them. Start takes the weapon from EquipmentManager. Update then moves segment endpoints
 * along local x toward the range split points and turns the two groups toward plus and minus the
 * weapon's accuracy angle. Both groups always receive the same segment lengths.
 */
using UnityEngine;

public class RangeGUIShutgun : MonoBehaviour
{
    private Weapon weapon;
    /// <summary>
    /// Three slots, one per range segment; index i in both arrays is the i-th child of its group.
    /// </summary>
    private LineRenderer[] lineRenderersOfGroup1 = new LineRenderer[3];
    private LineRenderer[] lineRenderersOfGroup2 = new LineRenderer[3];

    [Header("LineGroup")]
    [SerializeField]
    private GameObject lineGroup1, lineGroup2;
    
    [Header("LineColor")]
    [SerializeField]
    private Color[] startOfLine;
    [SerializeField]
    private Color[] endOfLine;

    [Header("Speed")]
    [SerializeField]
    private float angleSpeed = 1f;
    [SerializeField]
    private float distanceSpeed = 1f;

    private float accuracy;

    private void Awake()
    {
        // The loop counts group 1's children but also reads group 2's child at the same index, so
        // both groups need matching children, and at most three fit the arrays.
        for (int i = 0; i < lineGroup1.transform.childCount; ++i)
        {
            lineRenderersOfGroup1[i] = lineGroup1.transform.GetChild(i).GetComponent<LineRenderer>();
            lineRenderersOfGroup2[i] = lineGroup2.transform.GetChild(i).GetComponent<LineRenderer>();
        }

        // Each segment index gets the same start and end colors in both groups, so startOfLine and
        // endOfLine need at least three entries.
        SetLineColor(0);
        SetLineColor(1);
        SetLineColor(2);
    }

    private void Start()
    {
        weapon = SingletonBehaviour<EquipmentManager>.Instance.WeaponDevice;

        // weapon is first assigned in Start, so this first SetDistance call has to come after it;
        // Update then repeats the call every frame.
        SetDistance();
    }

    private void Update()
    {
        SetDistance();
        SetAngle();
    }
    
    /// <summary>
    /// 무기 각도 조정
    /// </summary>
    private void SetAngle()
    {
        // The rotation only runs when the weapon has at least one bullet group.
        if (weapon.bulletGroup.Length != 0)
        {
            // LerpAngle takes the shorter way around 360 degrees, so z eases toward accuracy
            // without spinning the long way; group 2 eases toward the negated angle to mirror
            // group 1.
            lineGroup1.transform.localEulerAngles = new Vector3(
               lineGroup1.transform.localEulerAngles.x,
               lineGroup1.transform.localEulerAngles.y,
               Mathf.LerpAngle(lineGroup1.transform.localEulerAngles.z, weapon.accuracy, Time.deltaTime * angleSpeed));

            lineGroup2.transform.localEulerAngles = new Vector3(
                lineGroup1.transform.localEulerAngles.x,
                lineGroup1.transform.localEulerAngles.y,
                Mathf.LerpAngle(lineGroup2.transform.localEulerAngles.z, weapon.accuracy * -1f, Time.deltaTime * angleSpeed));
        }
    }

    /// <summary>
    /// 총기 길이 조정
    /// </summary>
    private void SetDistance()
    {
        // Segments come from the first bullet group only. When the reduction window is narrower
        // than 0.1, one segment covers the whole range and the other two are hidden.
        if (weapon.bulletGroup[0].endPointReduction - weapon.bulletGroup[0].startPointReduction < 0.1f)
        {
            SetLinePostion(0, 0, weapon.bulletGroup[0].BulletRange);
            SetLineActiveFalse(1);
            SetLineActiveFalse(2);
            return;
        }

        // When the window starts near zero or ends at full range, two segments split at
        // BulletRange * startPointReduction and the third is hidden.
        if ((weapon.bulletGroup[0].startPointReduction < 0.1f) 
            || (weapon.bulletGroup[0].endPointReduction >= 1f))
        {
            float temp = weapon.bulletGroup[0].BulletRange * weapon.bulletGroup[0].startPointReduction;

            SetLinePostion(0, 0, temp);
            SetLinePostion(1, temp, weapon.bulletGroup[0].BulletRange);
            SetLineActiveFalse(2);

            return;
        }
        else
        {
            // Otherwise there are three segments: BulletRange 10, start 0.3 and end 0.7 give 0→3,
            // 3→7 and 7→10.
            float temp = weapon.bulletGroup[0].BulletRange * weapon.bulletGroup[0].startPointReduction;
            float temp1 = weapon.bulletGroup[0].BulletRange * weapon.bulletGroup[0].endPointReduction;

            SetLinePostion(0, 0, temp);
            SetLinePostion(1, temp, temp1);
            SetLinePostion(2, temp1, weapon.bulletGroup[0].BulletRange);

            return;
        }
    }

    private void SetLineColor(int index)
    {
        lineRenderersOfGroup1[index].startColor = startOfLine[index];
        lineRenderersOfGroup1[index].endColor = endOfLine[index];

        lineRenderersOfGroup2[index].startColor = startOfLine[index];
        lineRenderersOfGroup2[index].endColor = endOfLine[index];
    }
    private void SetLinePostion(int index, float start, float end)
    {
        // Each endpoint moves only part of the way per frame. With distanceSpeed 1 at 60 fps, t ≈
        // 0.017, so it covers about 1.7% of the remaining gap. Mathf.Lerp clamps t at 1, so a
        // larger t snaps the point. y and z are reset to 0 to keep segments on local x.
        lineRenderersOfGroup1[index].SetPosition(0, new Vector3(
            Mathf.Lerp(lineRenderersOfGroup1[index].GetPosition(0).x, start, Time.deltaTime * distanceSpeed), 
            0, 0));

        lineRenderersOfGroup1[index].SetPosition(1, new Vector3(
            Mathf.Lerp(lineRenderersOfGroup1[index].GetPosition(1).x, end, Time.deltaTime * distanceSpeed),
            0, 0));
        
        lineRenderersOfGroup2[index].SetPosition(0, new Vector3(
            Mathf.Lerp(lineRenderersOfGroup2[index].GetPosition(0).x, start, Time.deltaTime * distanceSpeed), 
            0, 0));

        lineRenderersOfGroup2[index].SetPosition(1, new Vector3(
            Mathf.Lerp(lineRenderersOfGroup2[index].GetPosition(1).x, end, Time.deltaTime * distanceSpeed),
            0, 0));
    }

    /// <summary>
    /// Hides a segment in both groups by deactivating its GameObject.
    /// </summary>
    private void SetLineActiveFalse(int index)
    {
        lineRenderersOfGroup1[index].gameObject.SetActive(false);
        lineRenderersOfGroup2[index].gameObject.SetActive(false);
    }
}
