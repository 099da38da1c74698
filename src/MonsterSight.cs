/*
 * Detects colliders inside a sight wedge that starts at an eye point. The eye point and the two
 * boundary vectors at angleA and angleB follow the body's z rotation and are mirrored on x by
 * dirview. MonsterSightRun picks one collider on the layer inside sightRange and, if it lies in
 * the wedge, enables tracking and passes it to refInforms.funcsRunAfterColInSight.
 * MonsterSightOutResourceClear prunes objectsInSight of entries that left the wedge or range.
 * Awake needs a MonsterController on the same object, registers this script through ConnectSight
 * and caches the eye offset in polar form.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterSight : MonoBehaviour
{

    [SerializeField] public float sightRange;
    [Range(0, 360)] public float angleA;
    [Range(0, 360)] public float angleB;
    [SerializeField] Vector2 eyesPosition;
    [SerializeField] int awareErrorTuning;
    [SerializeField] public float awareCycleTime;
    [SerializeField] LayerMask layer;
    [SerializeField] bool reverseSight;

    Vector2 BoundaryApoint = new Vector2(0f, 0f);
    Vector2 BoundaryBpoint = new Vector2(0f, 0f);
    Vector2 eyesPositionDynamic = new Vector2(0f, 0);

    /// <summary>
    /// Always the opposite of reverseSight, so setting reverseSight inverts the result of
    /// checkObInSightRange2.
    /// </summary>
    bool checkDivergence => !reverseSight;

    [SerializeField] Collider2D PlayerCollider;
    [HideInInspector] public List<Collider2D> objectsInSight = new List<Collider2D>();
    [HideInInspector] public List<Collider2D> objectsOutSight = new List<Collider2D>();

    /// <summary>
    /// The unsigned angle between the two boundaries in degrees, from 0 to 180. For example, with
    /// angleA 30 and angleB 90 at rest, it is 60.
    /// </summary>
    public float boundaryRadiun => Vector2.Angle(BoundaryApoint, BoundaryBpoint);
    Vector2 colNormalized;

    MonsterController mobController;
    MobAllRefObjectsCollect refInforms => mobController.refCollector;
    Collider2D[] detectedCol;

    /// <summary>
    /// Used as a multiplier on x and on the rotation angle, so its sign mirrors the sight when the
    /// monster turns.
    /// </summary>
    public float dirview => (refInforms.getSignForRotationY);
    Vector2 sightStartingPoint
    {
        get
        {
            // The eye offset, turned by the body's rotation; dirview mirrors it on x when the monster
            // faces the other way, and y is left unmirrored.
            eyesPositionDynamic.x = this.transform.position.x + (Mathf.Cos((this.transform.rotation.eulerAngles.z
                * dirview + eyesPositionAngle) * Mathf.Deg2Rad) * dirview * eyesPositionDistance);
            eyesPositionDynamic.y = this.transform.position.y + (Mathf.Sin((this.transform.rotation.eulerAngles.z 
                * dirview + eyesPositionAngle) * Mathf.Deg2Rad) * eyesPositionDistance);
            return eyesPositionDynamic;
        }
    }

    float eyesPositionAngle;
    float eyesPositionDistance;

    private void Awake()
    {
        mobController = transform.GetComponent<MonsterController>();
        mobController.refCollector.ConnectSight(this);
        InitialSetSightScript();
    }
    private void OnDestroy()
    {
        objectsInSight.Clear();
        objectsOutSight.Clear();

        objectsInSight = null;
        objectsOutSight = null;
    }

    //시야범위값 Line In Sight A와 B
    void SettingBoundaryALine(float _angle)
    {
        // Example: angleA 30, rotation 0, sightRange 5 and dirview 1 give (4.33, 2.5), while
        // dirview -1 gives (-4.33, 2.5).
        BoundaryApoint.x = Mathf.Cos((_angle + transform.rotation.eulerAngles.z * dirview)
            * Mathf.Deg2Rad) * sightRange * dirview;
        BoundaryApoint.y = Mathf.Sin((_angle + transform.rotation.eulerAngles.z * dirview)
            * Mathf.Deg2Rad) * sightRange;
    }

    void SettingBoundaryBLine(float _angle)
    {
        BoundaryBpoint.x = Mathf.Cos((_angle + transform.rotation.eulerAngles.z * dirview)
            * Mathf.Deg2Rad) * sightRange * dirview;
        BoundaryBpoint.y = Mathf.Sin((_angle + transform.rotation.eulerAngles.z * dirview)
            * Mathf.Deg2Rad) * sightRange;
    }

    /// <summary>
    /// Must run before sightStartingPoint is read. For example, eyesPosition (1,-1) becomes angle
    /// -45 and distance about 1.41, which are re-rotated each time the eye point is computed.
    /// </summary>
    public void InitialSetSightScript()
    {
        // The signed angle keeps an eye offset below the horizontal below it.
        eyesPositionAngle = Vector2.SignedAngle(Vector2.right, eyesPosition);
        eyesPositionDistance = Vector2.Distance(Vector2.zero, eyesPosition);
    }

    public void MonsterSightRun()
    {
        SettingBoundaryALine(angleA);
        SettingBoundaryBLine(angleB);
        Debug.DrawRay(sightStartingPoint, BoundaryApoint, Color.red, 0.5f);
        Debug.DrawRay(sightStartingPoint, BoundaryBpoint, Color.blue, 0.5f);

        // OverlapCircle returns just one collider, so only that one is tested on each call.
        Collider2D temp = Physics2D.OverlapCircle(sightStartingPoint, sightRange, layer);
        if (temp == null) return;
        // The range here is measured from the body's position, while the circle is centred on the
        // eye point.
        float distanceCol = Vector2.Distance(temp.transform.position, this.transform.position);

        if (checkObInSightRange2(temp) 
            && sightRange > distanceCol)
        {
            refInforms. p_enableTrack = true;
            refInforms.funcsRunAfterColInSight(temp);
        }
        temp = null;
    }

    bool checkObInSightRange2(Collider2D _col)
    {
        if (_col != null)
        {
            // A direction lies inside the wedge exactly when its angles to the two boundaries add
            // up to the boundary angle. With a 60 degree wedge, a target 20 from A and 40 from B
            // sums to 60 and is inside. A target 10 beyond B gives 70 plus 10, which is 80, and is
            // outside.
            float angleToA = Vector2.Angle(((Vector2)_col.transform.position - sightStartingPoint).normalized, BoundaryApoint);
            float angleToB = Vector2.Angle(((Vector2)_col.transform.position - sightStartingPoint).normalized, BoundaryBpoint);

            // The cos and sin of the sum are compared as truncated integers, so awareErrorTuning
            // sets how many digits must match.
            float sumCos = RaiseToInt32FromFloat(Mathf.Cos((angleToA + angleToB) * Mathf.Deg2Rad), awareErrorTuning); 
            float sumSin = RaiseToInt32FromFloat(Mathf.Sin((angleToA + angleToB) * Mathf.Deg2Rad), awareErrorTuning);

            float boundaryCos = RaiseToInt32FromFloat(Mathf.Cos(boundaryRadiun * Mathf.Deg2Rad), awareErrorTuning);
            float boundarySin = RaiseToInt32FromFloat(Mathf.Sin(boundaryRadiun * Mathf.Deg2Rad), awareErrorTuning);


            // A match returns true unless reverseSight is set, and a mismatch returns
            // reverseSight.
            if (sumCos == boundaryCos && sumSin == boundarySin)
            {
                return checkDivergence;
            }
            else
                return reverseSight;
        }
        // A null collider is never in sight, whatever reverseSight is.
        return false;
    }

    private bool outOfSightRange(Collider2D _col)
    {
        // Unlike MonsterSightRun, this range is measured from the eye point.
        if(Vector2.Distance(sightStartingPoint, _col.transform.position) > sightRange)
        {
            return true;
        }
        return false;
    }
  
    private static int RaiseToInt32FromFloat(float _value, int _decimalPlace)
    {
        // Truncates toward zero. For example, 0.866 with 2 places gives (int)(8.66 * 100) = 866.
        return (int)((_value * 10) * Mathf.Pow(10, _decimalPlace));
    }

    /// <summary>
    /// Returns the first index in objectsInSight that CheckOverlap finds in objectsOutSight, or -1
    /// when there is none.
    /// </summary>
    private int SearchSightOutObIndex()
    {
        for(int i = 0; i < objectsInSight.Count;i++)
        {
            if(AwareCollider<Collider2D>.CheckOverlap(objectsOutSight, objectsInSight[i]))
            {
                return i;
            }
        }
        return -1;
    }
    public void MonsterSightOutResourceClear()
    {
        int saveOutSightIndex = -1;
        // Colliders in the circle that fail the wedge test and are already in objectsInSight are
        // marked as out of sight.
        detectedCol = Physics2D.OverlapCircleAll(sightStartingPoint, sightRange, layer);
            if (detectedCol != null)
            {
                for (int i = 0; i < detectedCol.Length; i++)
                {
                    if (!checkObInSightRange2(detectedCol[i])
                        && AwareCollider<Collider2D>.CheckOverlap(objectsInSight, detectedCol[i]))
                    {
                        objectsOutSight.Add(detectedCol[i]);
                    }
                }
            }

            // Tracked entries farther than sightRange from the eye point are marked as well.
            for (int i = 0; i < objectsInSight.Count; i++)
            {
                if (outOfSightRange(objectsInSight[i]))
                {
                    objectsOutSight.Add(objectsInSight[i]);
                }
            }

        saveOutSightIndex = SearchSightOutObIndex();

        if(saveOutSightIndex != -1)
        {
            // Only one entry is removed per call, so several departures take several calls to
            // clear.
            objectsInSight.RemoveAt(saveOutSightIndex);
        }

            // objectsOutSight is only scratch space and is emptied at the end of every call.
            objectsOutSight.Clear();
    }
 
    /// <summary>
    /// Only the first entry of objectsInSight is compared with the target.
    /// </summary>
    public bool CheckPlayerColInSinght(GameObject _target)
    {
        if (objectsInSight.Count != 0)
        {
            if (objectsInSight[0].gameObject == _target)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    private float distanceWithOtherCol(Collider2D _col)
    {
        return Vector2.Distance(transform.position, _col.transform.position);
    }
}
