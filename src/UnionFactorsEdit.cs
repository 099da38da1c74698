/*
 * Holds player references, layer data and monster prefab groups assigned on this component, and
 * offers static helpers used elsewhere. The helpers turn an object left or right, probe for ground
 * under a collider's edges, read the player's grounded flag and convert a digit string to an int
 * array. SetDirView and the ground probe agree on facing: a Y rotation of 0 is one side and
 * anything else is the other. UnionFactorRead is initialised when this component awakes, and its
 * mob dictionaries are cleared when the component is disabled.
 */
using UnityEngine;
public class UnionFactorsEdit : MonoBehaviour
{
    public GameObject Setplayer;
    public Collider2D playerCol;
    public Rigidbody2D playerRigid;
    [SerializeField]
    public LayerNumberInforms layerNumberInforms;
    [SerializeField]
    public LayerMaskInforms layerMaskInforms;
    public MonsterPrefabs SettingMobs;
    public MobCreationUnitPrefabs SettingMobCreationUnits;
    public MonsterEffectPrefabs SettingMobEffects;
    public MobProjectileUnitPrefabs SettingMobProjectiles;
    public MobDamageUnitPrefabs SettingMobDamageUnits;
    public ColonyPrefabs SettingForMobColony;
    public BossProjectileUnitPrefab SettingBossProjectiles;
    public EffectBossDeath SettingEffectBossDeath;
    /// <summary>
    /// 몬스터 몸체 정면이 1일 때
    /// </summary>
    /// <param name="_value">1 혹은 -1만 작성</param>
    public static void SetDirView(int _value, GameObject _object)
    {
        // A Y rotation of 180 mirrors the object, and any value other than 1 or -1 leaves the
        // rotation unchanged.
        if (_value == 1)
        {
            _object.transform.rotation = (Quaternion.Euler(0, 0, 0));
        }
        else if (_value == -1)
        {
            _object.transform.rotation = (Quaternion.Euler(0, 180, 0));
        }
        else
            return;
    }

    public static bool IsSideOfObjectOnTheGround(GameObject _obj, Collider2D _col, LayerMask _layerMask, out int _legCountDetected)
    {
        Vector2 vec = _obj.transform.position;
        // The facing sign is +1 for a Y rotation of 0 and -1 otherwise, so the collider's X offset
        // is mirrored along with the sprite.
        float figureOfDirection = _obj.transform.eulerAngles.y == 0 ? 1 : -1;

        // The rays start at the left and right edges of the bounds at the collider's centre
        // height. For example, x=5, extents.x=0.5 and offset.x=0.2 facing -1 give 4.3 and 5.3.
        Vector2 startPos_Front = new Vector2(vec.x - _col.bounds.extents.x + _col.offset.x * figureOfDirection, vec.y + _col.offset.y);
        Vector2 startPos_Rear = new Vector2(vec.x + _col.bounds.extents.x + _col.offset.x * figureOfDirection, vec.y + _col.offset.y);

        // Each ray reaches 0.1 below the collider's bottom, and a hit on the first ray returns at
        // once with a count of 1.
        bool isLeftDetected = Physics2D.Raycast(startPos_Front, Vector2.down, _col.bounds.extents.y + (0.1f), _layerMask);
        if(isLeftDetected)
        {
            Debug.DrawRay(startPos_Front, Vector2.down * (_col.bounds.extents.y + 0.1f), Color.yellow, 1f);
            _legCountDetected = 1;
            return true;
        }

        bool isRightDetected = Physics2D.Raycast(startPos_Rear, Vector2.down, _col.bounds.extents.y + (0.1f), _layerMask);
        Debug.DrawRay(startPos_Rear, Vector2.down * (_col.bounds.extents.y + 0.1f), Color.red, 1f);

        bool isGrounded = isLeftDetected | isRightDetected;
        _legCountDetected = isLeftDetected & isRightDetected == true ? 2 : 1;
        // When neither ray hits, the count is set to 0.
        if (isGrounded == false)
            _legCountDetected = 0;

        return isGrounded;
    }

    public static bool IsPlayerStandOnGround()
    {
        if (UnionFactorRead.player.GetComponent<CheckLayer>().isDown == true)
            return true;
        else
            return false;
    }

    public static void convertStringToInt32Array(ref string _code, ref int[] _array)
    {
        char buf = '0';
        _array = new int[_code.Length];
        for (int i = 0; i < _code.Length; i++)
        {
            buf = _code[i];
            // Subtracting 48, the code of '0', turns each digit character into its value, so "307"
            // becomes {3,0,7}.
            _array[i] = buf - 48;
        }
    }

    private void Awake()
    {
        UnionFactorRead.Init();
    }

    private void OnDisable()
    {
        UnionFactorRead.ClearAllDictnrsForMob();
    }
}
