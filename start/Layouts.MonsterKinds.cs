using StandIn;
using UnityEngine;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The monster kinds beyond the stage's (start/Layouts.Monsters.cs: scrap light, security drone, dust cell, great dust): each kind's prefab
/// under its MonsterPrefabs key, with its MonsterIdentity (breed, stat, motion, attacks) that
/// EnumToDictionary turns into its classes, its animation script and the clips that script waits on.
/// </summary>
public static partial class Layouts
{
    /// <summary>The kinds built here: their MonsterPrefabs field and their breed (UnionFactorRead's table key).</summary>
    public static readonly (string field, int breed)[] MoreKinds =
    {
        ("scrapPlainClone", 2),
        ("dustNormalClone", 5),
        ("turretEncroachedClone", 14),
    };

    /// <summary>Registers the kinds' prefabs (called with the other monster registrations).</summary>
    private static void MoreMonsterKinds()
    {
        HostScene previous = Host.ActiveScene;
        Host.ActiveScene = Host.PrefabScene;
        try
        {
            Prefab(TableKey<MonsterPrefabs>("scrapPlainClone"), ScrapPlain());
            Prefab(TableKey<MonsterPrefabs>("dustNormalClone"), DustNormal());
            Prefab(TableKey<MonsterPrefabs>("turretEncroachedClone"), TurretEncroached());
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcTurretEncoachedTp1"),
                Projectile<ProjectileHandlerEncroachedTurret>("EncroachedTurretShot", 0.15f, (_handler, _body) => { }));
            Prefab(TableKey<MobProjectileUnitPrefabs>("prjcDustNormalTp1"),
                Projectile<BulletBoxHandlerNomalDust>("DustNormalShot", 0.2f, (_handler, _body) => _handler.Set("rigid", _body)));
        }
        finally
        {
            Host.ActiveScene = previous;
        }
    }

    /// <summary>
    /// A walking kind whose animation script sits on its child "Body" (with the body's animator): the
    /// script finds the MonsterController on its parent and turns the parent.
    /// </summary>
    private static GameObject BodyKind(string _name, MonsterIdentity _identity, float _speed, Vector2 _size, RuntimeAnimatorController _clips, out GameObject _body)
    {
        GameObject mob = Monster(_name, _identity, GroundCode, GroundStates, _speed, _size, Blank());
        _body = Object("Body", mob.transform);
        _body.AddComponent<SpriteRenderer>();
        _body.AddComponent<Animator>().runtimeAnimatorController = _clips;
        _body.SetActive(true);
        return mob;
    }

    /// <summary>Scrap Plain (breed 2): walks at the player, turns, and strikes when close.</summary>
    private static GameObject ScrapPlain()
    {
        var clips = new RuntimeAnimatorController()
            .AddState("PlainScrapsIdleClip", 1f)
            .AddState("PlainScrapsWalkClip", 1f)
            .AddState("PlainScrapsAirClip", 1f)
            .AddState("PlainScrapsAttackClip", 0.8f)
            .AddEvent("PlainScrapsAttackClip", 0.5f, "FuncEventPlaceDamageBox")
            .AddState("PlainScrapsTurnClip", 0.4f)
            .AddEvent("PlainScrapsTurnClip", 0.9f, "FuncEventTurnAnimOver")
            .AddState("PlainScrapsDeathClip", 0.6f)
            .AddTransition(null, "PlainScrapsDeathClip", -1f, When.When("readyForDeath", Mode.If))
            .AddTransition(null, "PlainScrapsAttackClip", -1f, When.When("curAttackable", Mode.If), When.When("readyForDeath", Mode.IfNot))
            .AddTransition(null, "PlainScrapsTurnClip", -1f, When.When("readyForTurn", Mode.If), When.When("curAttackable", Mode.IfNot), When.When("readyForDeath", Mode.IfNot))
            .AddTransition("PlainScrapsAttackClip", "PlainScrapsIdleClip", -1f, When.When("curAttackable", Mode.IfNot))
            .AddTransition("PlainScrapsTurnClip", "PlainScrapsIdleClip", -1f, When.When("readyForTurn", Mode.IfNot))
            .AddTransition("PlainScrapsIdleClip", "PlainScrapsWalkClip", -1f, When.When("AnimNumber", Mode.Equals, 1))
            .AddTransition("PlainScrapsIdleClip", "PlainScrapsAirClip", -1f, When.When("AnimNumber", Mode.Equals, 2))
            .AddTransition("PlainScrapsWalkClip", "PlainScrapsIdleClip", -1f, When.When("AnimNumber", Mode.NotEqual, 1))
            .AddTransition("PlainScrapsAirClip", "PlainScrapsIdleClip", -1f, When.When("AnimNumber", Mode.NotEqual, 2));
        GameObject mob = BodyKind("ScrapPlain", Identity(2, (int)MonsterStatBaseType.SCRAP_PLAIN, (int)MonsterMovementType.scrapPlainMove,
            MonsterTrackGroup.nullAdd, 1100201), 2f, new Vector2(0.9f, 1f), clips, out GameObject body);
        body.AddComponent<mAnimScriptScrapPlain>().Set("mobController", mob.GetComponent<MonsterController>());
        return mob;
    }

    /// <summary>Dust Normal (breed 5): floats near the player and spits dust from its muzzle.</summary>
    private static GameObject DustNormal()
    {
        var clips = new RuntimeAnimatorController()
            .AddState(mAnimScriptDustNomal.Clip_Idle, 1f)
            .AddState("NomalDustAttackAnim", 0.8f)
            .AddState("NomalDustDeathAnim", 0.6f)
            .AddTransition(null, "NomalDustDeathAnim", -1f, When.When("IsDie", Mode.If))
            .AddTransition(mAnimScriptDustNomal.Clip_Idle, "NomalDustAttackAnim", -1f, When.When("IsAttackable", Mode.If))
            .AddTransition("NomalDustAttackAnim", mAnimScriptDustNomal.Clip_Idle, -1f, When.When("IsAttackable", Mode.IfNot));
        GameObject mob = Monster("DustNormal", Identity(5, (int)MonsterStatBaseType.DUST_NORMAL, (int)MonsterMovementType.dustNormalMove,
            MonsterTrackGroup.nullAdd, 1101201), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            2f, new Vector2(0.7f, 0.7f), clips, 0f);
        mob.AddComponent<mAnimScriptDustNomal>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("muzzleObj", Point("Muzzle", mob.transform, new Vector2(0.4f, 0f)))
            .Set("scriptAudioForAtck", PunchSound(mob.transform));
        return mob;
    }

    /// <summary>Encroached Turret (breed 14): stands fixed and fires at the player within 15 units.</summary>
    private static GameObject TurretEncroached()
    {
        var clips = new RuntimeAnimatorController()
            .AddState("EncroachedTurretIdleClip", 1f)
            .AddState("EncroachedTurretAttackClip", 0.5f)
            .AddState("EncroachedTurretDeathClip", 0.6f)
            .AddTransition(null, "EncroachedTurretDeathClip", -1f, When.When("IsDeath", Mode.If))
            .AddTransition("EncroachedTurretIdleClip", "EncroachedTurretAttackClip", -1f, When.When("readyForAttack", Mode.If))
            .AddTransition("EncroachedTurretAttackClip", "EncroachedTurretIdleClip", -1f, When.When("readyForAttack", Mode.IfNot));
        GameObject mob = Monster("TurretEncroached", Identity(14, (int)MonsterStatBaseType.TURRET_ENCROACHED, (int)MonsterMovementType.noneMove,
            MonsterTrackGroup.nullAdd, 1104201), "1111", new[] { SituationStateSelected.DistanceDetect, SituationStateSelected.General },
            0f, new Vector2(1f, 1f), clips);
        mob.AddComponent<mAnimScriptTurretEncroached>()
            .Set("mobController", mob.GetComponent<MonsterController>())
            .Set("objectForMuzzle", Point("Muzzle", mob.transform, new Vector2(0.5f, 0.3f)));
        return mob;
    }
}
