/*
 * Gathers a mob's Unity components, its MonsterController and delegate-supplied state, movement,
 * level-stat and track objects behind one reference object, so other mob classes read and write
 * mob data through properties instead of holding those objects themselves.
 * ConnectInspertorComponent and the Connect* methods must run before most properties are read,
 * because those properties forward to the stored controller or invoke the stored delegates on
 * every access. The constructor fills the hook delegates with defaults (no-op, return-true, or the
 * default hurt, knock-back and death handlers), and pattern classes add to them with +=. Clear
 * sets the delegates and hooks to null but keeps the component references.
 */
using System;
using UnityEngine;

/*===========================================
[001].MobReferenceCollect:
몹 내부 인스펙터와 컨포넌트를 연결시켜줍니다.
몹 스텟을 연결시켜줍니다.
============================================*/
public class MobAllRefObjectsCollect
{
    //======= Public ==============
    public SpriteRenderer mobSprite;
    public GraphPathFindObjectController connectedPathFindScript;

    /// <summary>
    /// Forwards straight to the controller, so reading it before ConnectInspertorComponent throws a
    /// NullReferenceException on the null mobMainController.
    /// </summary>
    public int p_dirView {
        get => mobMainController.dirView;
        set => mobMainController.dirView = value;
    }
    /// <summary>
    /// 몹의 메인 루틴 상태를 전환한다.
    /// </summary>
    public int p_mainRoutineCode {
        // The attack patterns in this document write 0 here at the end of each pass of their
        // AttackRun loop.
        get => mobMainController.routineNumber;
        set => mobMainController.routineNumber = value;
    }

    public int v_rayCountStand;
    public bool v_curStand;
    public bool v_tokenTurn;
    public bool v_tokenJump;

    public float v_heightLeg;
    public float v_curViewX;

    public Vector2 v_HittedPoint;
    /// <summary>
    /// Fallback target that getCurTargetPosition returns whenever p_enableTrack is false.
    /// </summary>
    public Vector2 v_locatedPoint;

    public Vector2 v_curDirPunch;

    // 순번
    public int p_breedNumber {
        get => mobMainController.mobIdentity.selectForBreed;
        set => mobMainController.mobIdentity.selectForBreed = value;
    }
    /// <summary>
    /// Snapshot of selectForBreed taken in ConnectInspertorComponent, so it keeps the first value
    /// even after p_breedNumber is written.
    /// </summary>
    private int iniDefalutBreedNumber;
    //레이어
    public int p_defalutLayer { get; private set; }

    /// <summary>
    /// 외곽 매서드에서 호출할 함수.
    /// 몹 피격 상태일 때만 불림.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid funcsRunAfterKnockBack;

    // 위치
    public Vector2 getCurPosition => (Vector2)mobObject.transform.position;
    /// <summary>
    /// Vector2.normalized gives a zero vector when the target and the mob share a position, so
    /// callers get no direction in that case.
    /// </summary>
    public Vector2 getDirTarget => (getCurTargetPosition - getCurPosition).normalized; // 현재 타겟을 바라보는 방향벡터
    public float getMobKnockBackCount => mobLevelStatType().curKnockBackCount; // 현재 추적을 방해하는 값
    /// <summary>
    /// With tracking on, getObjectIFInSight returns the player, the comparison holds and the
    /// player's live position is used; with tracking off it returns null, which differs from an
    /// assigned player, so v_locatedPoint is used.
    /// </summary>
    public Vector2 getCurTargetPosition => (getObjectIFInSight == getPlayerObject) ?
        (Vector2)getPlayerObject.transform.position : v_locatedPoint;
    /// <summary>
    /// Collider extents are half sizes, so this steps down half the collider height from its
    /// centre, e.g. position (2,3), offset (0,0.1), extents.y 0.5 gives (2,2.6).
    /// </summary>
    public Vector2 getPositionCalibrateToLeg => getCurPosition + mobCollider.offset + Vector2.down * getColliderHeight;
    /// <summary>
    /// Exact float comparison: only a y angle of exactly 0 gives -1, and any other angle such as
    /// 180 gives 1.
    /// </summary>
    public float getSignForRotationY => getMobObject.transform.eulerAngles.y == 0 ? -1 : 1; // 현재 몹 몸통이 바라보는 방향 (-1 : 오른쪽, 1 : 왼쪽)
    public float getNormToTaget => Vector2.Distance(getCurTargetPosition, getCurPosition);
    /// <summary>
    /// Horizontal gap only, so a target directly above the mob gives 0 even when it is far away.
    /// </summary>
    public float getNormXToTarget => Mathf.Abs(getCurTargetPosition.x - getCurPosition.x);
    public float getNormToPlayer => Vector2.Distance((Vector2)getPlayerObject.transform.position, getCurPosition);

    //스피드
    public float p_speedFigures {
        get => mobMoveType().speedMultiple;
        set => mobMoveType().speedMultiple = value;
    }
    public float getSpeed => mobMainController.speed;

    //피격
    public bool p_enablePunch {
        get => mobStateType().permitKnockBack;
        set => mobStateType().permitKnockBack = value;
    }

    /// <summary>
    /// bounds.extents is half the box, so this is the half-width and getColliderHeight is the
    /// half-height.
    /// </summary>
    public float getColliderWirth => mobCollider.bounds.extents.x;
    public float getColliderHeight => mobCollider.bounds.extents.y;
    public float getRsstncForPunch => mobLevelStatType().curKnockBackResistance;

    //화살표 방향
    public float getCurRotationY => getMobObject.transform.eulerAngles.y;

    //행동 방향
    public float getVelocityX => getMobRigid.velocity.x;
    public float getVelocityY => getMobRigid.velocity.y;

    //추적
    GameObject getObjectIFInSight => (p_enableTrack) ? getPlayerObject : null;
    /// <summary>
    /// Also switches getCurTargetPosition between the player and v_locatedPoint.
    /// </summary>
    public bool p_enableTrack {
        get => mobMainController.isPlayerInSight;
        set => mobMainController.isPlayerInSight = value;
    }
    public Vector2 p_dirTrack {
        get => mobMoveType().curMobDirVec;
        set => mobMoveType().curMobDirVec = value;
    }

    //상태 
    public float getCurHP => mobLevelStatType().curHp;
    public int getDefalutBreedNumber => iniDefalutBreedNumber;

    public bool isInfluencedByKnockBack => mobLevelStatType().isInfluencedByKnockBack;
    /// <summary>
    /// True for any HP at or below zero, e.g. -3 gives true and 0.01 gives false.
    /// </summary>
    public bool isMobHpZero => (getCurHP == 0 || getCurHP < 0.0f) ? true : false;

    // 몹의 롱지창, 숏지창, 층지창 상태를 가져옵니다
    public MobFootGroup getFootEnum => mobLevelStatType().footType;
    public MonsterTrackGroup getTrackEnum => mobMainController.mobIdentity.selectForTrackAbility;
    public bool[] getStateCodeArray => mobMainController.readRefCurState;

    // 몹의 피격, 이동, 조준 상태를 델리게이트 방식으로 연결시킵니다 //
    public MobFootGroup setMobDefalutLayer {
        // Write-only; it chooses the layer number stored in p_defalutLayer and does not touch the
        // GameObject, so setMobLayer must be used to apply it. The value whose integer is 0 gets
        // landable, and any foot type not listed gets nonColAllForGrnd.
        set {
            if ((int)value == 0) {
                p_defalutLayer = UnionFactorRead.getLayerNumberInforms.landable;
            }
            else if (value == MobFootGroup.onWing) {
                p_defalutLayer = UnionFactorRead.getLayerNumberInforms.landDisable;
            }
            else if (value == MobFootGroup.Stuck) {
                p_defalutLayer = UnionFactorRead.getLayerNumberInforms.forGround;
            }
            else if (value == MobFootGroup.Stiff) {
                p_defalutLayer = UnionFactorRead.getLayerNumberInforms.stiff;
            }
            else p_defalutLayer = UnionFactorRead.getLayerNumberInforms.nonColAllForGrnd;
        }
    }
    public int setMobLayer {
        set {
            // Write-only; while isMobHpZero is true the requested layer is ignored and
            // onlyColAllForGrnd is applied instead.
            if (isMobHpZero == true) mobObject.layer = UnionFactorRead.getLayerNumberInforms.onlyColAllForGrnd;
            else mobObject.layer = value;
        }
    }
    /// <summary>
    /// 레벨 스텟에 접근합니다 
    /// </summary>
    public MobLevelStatCollect getMobStat => mobMainController.mobLevelStat;
    /// <summary>
    /// 루트 오브젝트 컴포넌트에 접근합니다 
    /// </summary>
    public Rigidbody2D getMobRigid { get => mobRigid; }
    /// <summary>
    /// col 컴포넌트에 접근합니다 
    /// </summary>
    public Collider2D getMonsterCollider => mobCollider;
    /// <summary>
    /// 컨트롤러가 적용된 몹의 루트 오브젝트에 접근합니다 
    /// </summary>
    public GameObject getMobObject { get => mobObject; }
    /// <summary>
    /// 플레이어 오브젝트에 접근합니다 
    /// </summary>
    public GameObject getPlayerObject => mobMainController.player;
    /// <summary>
    /// 몹 이동에 접근합니다 
    /// </summary>
    public MobMoveCollect getMobMove => mobMoveType();
    /// <summary>
    /// 몹 시야에 접근합니다 
    /// </summary>
    public MonsterSight getMobSight => mobSight;
    #region ++------ Colliders ----------++
    private Collider2D mobCollider;
    private MonsterController mobMainController;
    private Rigidbody2D mobRigid;
    private GameObject mobObject;
    /// <summary>
    /// These four delegates are invoked on every property read, so each read sees whatever object
    /// the delegate returns at that moment.
    /// </summary>
    private UnionFactorRead.MobStateDelegate mobStateType;
    private UnionFactorRead.MobMoveDelegate mobMoveType;
    private UnionFactorRead.MobLevelStatDelegate mobLevelStatType;
    private UnionFactorRead.MobTrackDelegate mobTrackType;
    private MonsterSight mobSight;
    #endregion

    /// <summary>
    /// Must run before any property that forwards to the controller; it reads
    /// mobIdentity.selectForBreed at once, so _execute.mobIdentity has to be ready by then.
    /// </summary>
    public void ConnectInspertorComponent(Rigidbody2D _rigid, Collider2D _col, MonsterController _execute, GameObject _mobObject)
    {
        mobRigid = _rigid;
        mobCollider = _col;
        mobMainController = _execute;
        mobObject = _mobObject;
        // 초기 숫자 의무 전달 <<< 중요
        iniDefalutBreedNumber = mobMainController.mobIdentity.selectForBreed;
    }
    /// <summary>
    /// Each Connect method replaces the stored reference rather than adding to it.
    /// </summary>
    public void ConnectState(UnionFactorRead.MobStateDelegate _deligState) { mobStateType = _deligState; }
    public void ConnectMovement(UnionFactorRead.MobMoveDelegate _deligMobMove) { mobMoveType = _deligMobMove; }
    public void ConnectStat(UnionFactorRead.MobLevelStatDelegate _deligMoblevel) { mobLevelStatType = _deligMoblevel; }
    public void ConnectTrack(UnionFactorRead.MobTrackDelegate _deligMobTrack) { mobTrackType = _deligMobTrack; }
    public void ConnectSight(MonsterSight _sight) { mobSight = _sight; }

    #region ---- etc ------++

    /// <summary>
    /// Attack patterns store the offset to the player or the player's position here before a move
    /// or jump.
    /// </summary>
    public Vector2 p_vecTub {
        get => mobMoveType().landpoint;
        set => mobMoveType().landpoint = value;
    }
    /// <summary>
    ///       이동 상태 코드입니다
    ///       0	정지
    ///       1	일반 이동
    ///       2	점프 이동
    ///       3	중단 린(늘어진 구간을 넘어감)
    ///       4	강제 린(늘리기)
    /// </summary>
    public MobMoveStateGroup p_moveState { get; set; }
    #endregion

    //==============UnionDeleGate==============
    //==============UnionDeleGate==============
    // More Use.
    public UnionFactorRead.UnionDelegateVoid funcsRunWhenHurtStart;

    // U : Mob Need And Other Need 
    public UnionFactorRead.UnionDelegateVoid<bool> funcPlayHurtAnim = (bool _bool) => { };

    // U : Mob Need Only
    public UnionFactorRead.UnionDelegateVoid funcsRunWhenDeathStart;
    /// <summary>
    /// Defaults to FuncTrue, so death-clip waits finish at once until an animation check replaces
    /// it.
    /// </summary>
    public UnionFactorRead.UnionDelegateBool funcsIsLoopOverDeathClip;
    public UnionFactorRead.UnionDelegateBool funcRunAfterKnockBack;
    public UnionFactorRead.UnionDelegateVoid funcsRunBeforeKnockBack;
    public UnionFactorRead.UnionDelegateVoid funcsRunInitialz;
    public UnionFactorRead.UnionDelegateVoid funcsRunEnable;
    public UnionFactorRead.UnionDelegateVoid funcsRunUpdate;

    // U : Mob Options
    public UnionFactorRead.UnionDelegateVoid funcPlayTurnAnim;
    /// <summary>
    /// HitPatternScrapHeavyTp3 adds its reset handler here with +=, so the default FuncNull stays
    /// in the invocation list.
    /// </summary>
    public UnionFactorRead.UnionDelegateVoid funcsRunAfterDeath;
    // U : Setting Closely
    public UnionFactorRead.UnionDelegateVoid funcsRunOnDestroy;

    // U : add on 2024.028.
    public UnionFactorRead.UnionDelegateVoid<Collider2D> funcsRunAfterColInSight = (Collider2D col) => { };

    //==============Loop Array Funcs==============
    //==============Loop Array Funcs==============
    public UnionFactorRead.UnionDelegateBool[] CombineStateCheckFuncs;
    public UnionFactorRead.UnionDelegateVoid[] CombineStateExecuteFuncs;
    /// <summary>
    /// Every void and bool hook gets a callable default here, so invoking one before a pattern or
    /// animator sets it does not throw; funcsRunAfterKnockBack is a no-op while
    /// funcRunAfterKnockBack returns true. CombineStateCheckFuncs and CombineStateExecuteFuncs stay
    /// null.
    /// </summary>
    public MobAllRefObjectsCollect()
    {
        funcsRunAfterKnockBack = FuncNull;
        funcsRunWhenDeathStart = FuncDefaultDeathStart;
        funcsRunInitialz = FuncNull;
        funcsRunUpdate = FuncNull;
        funcPlayTurnAnim = FuncNull;
        funcsRunAfterDeath = FuncNull;
        funcsRunOnDestroy = FuncNull;
        funcsRunEnable = FuncNull;
        funcsIsLoopOverDeathClip = FuncTrue;
        funcRunAfterKnockBack = FuncTrue;
        // The default knock-back start turns knock-back permission on and calls funcPlayHurtAnim
        // with true, whose default is an empty lambda.
        funcsRunBeforeKnockBack = FuncDefaultKnckBckStart;
        funcsRunWhenHurtStart = FuncDefaultHurtStart;
    }

    // Clear 파라미터입니다
    public void Clear()
    {
        // After this, invoking any of these hooks, or reading a property backed by a state, move,
        // stat or track delegate, throws a NullReferenceException. The rigidbody, collider,
        // controller, object and sight references, and the v_ fields, are kept.
        mobStateType = null;
        mobMoveType = null;
        mobLevelStatType = null;
        mobTrackType = null;
        mobSprite = null;

        funcsRunAfterDeath = null;
        funcsIsLoopOverDeathClip = null;
        funcRunAfterKnockBack = null;

        funcPlayTurnAnim = null;
        funcPlayHurtAnim = null;

        funcsRunAfterColInSight = null;

        funcsRunBeforeKnockBack = null;
        funcsRunAfterKnockBack = null;

        funcsRunWhenHurtStart = null;
        funcsRunWhenDeathStart = null;

        CombineStateCheckFuncs = null;
        CombineStateExecuteFuncs = null;


        funcsRunEnable = null;
        funcsRunInitialz = null;
        funcsRunUpdate = null;
        funcsRunOnDestroy = null;
    }

    #region ----_---
    private void FuncDefaultHurtStart()
    {
        // Turning tracking on makes getCurTargetPosition switch to the player when a hurt starts.
        p_enableTrack = true;
    }
    private void FuncDefaultKnckBckStart()
    {
        p_enablePunch = true;
        funcPlayHurtAnim(true);
    }
    /// <summary>
    /// Ordinary mobs use selectForBreed minus one as the collection index (breed 5 gives index 4),
    /// and bosses use CheckBossBreed. If the entry is already unlocked, the handler removes itself
    /// from funcsRunWhenDeathStart; the call in progress still finishes and only later invocations
    /// skip it. Otherwise it sets the unlock and confirm flags and stays attached. Other species do
    /// nothing.
    /// </summary>
    private void FuncDefaultDeathStart()
    {
        switch (getMobStat.species)
        {
            case MobSpecies.Ordinary:
                if (SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Monster, (mobMainController.mobIdentity.selectForBreed - 1)))
                {
                    funcsRunWhenDeathStart -= FuncDefaultDeathStart;
                }
                else
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Monster, (mobMainController.mobIdentity.selectForBreed - 1), true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Monster, (mobMainController.mobIdentity.selectForBreed - 1), true);
                }
                break;
            case MobSpecies.Boss:
                if (SingletonBehaviour<GameManager>.Instance.GetUnlockCollectionXML(Collection.Boss, CheckBossBreed(mobMainController.mobIdentity.selectForBreed)))
                {
                    funcsRunWhenDeathStart -= FuncDefaultDeathStart;
                }
                else
                {
                    SingletonBehaviour<GameManager>.Instance.SetUnlockCollectionXML(Collection.Boss, CheckBossBreed(mobMainController.mobIdentity.selectForBreed), true);
                    SingletonBehaviour<GameManager>.Instance.SetConfirmCollectionXML(Collection.Boss, CheckBossBreed(mobMainController.mobIdentity.selectForBreed), true);
                }
                break;
        }
    }
    private void FuncNull() { }
    #endregion

    #region ----_---
    /// <summary>
    /// Maps each of the seven listed breed codes to an index from 0 to 6, e.g. 1102 gives 2; any
    /// other value also returns 0, the same as 1006.
    /// </summary>
    private int CheckBossBreed(int _bossBreed)
    {
        switch (_bossBreed)
        {
            case 1006: return 0;
            case 1002: return 1;
            case 1102: return 2;
            case 1005: return 3;
            case 1101: return 4;
            case 1004: return 5;
            case 1009: return 6;
        }
        return 0;
    }
    private bool FuncTrue() { return true; }
    #endregion

}
