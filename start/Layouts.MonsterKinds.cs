using StandIn;
using UnityEngine;
using When = UnityEngine.RuntimeAnimatorController;
using Mode = UnityEngine.RuntimeAnimatorController.ConditionMode;

/// <summary>
/// The monster kinds beyond the stage's first two (start/Layouts.Monsters.cs): each kind's prefab
/// under its MonsterPrefabs key, with its MonsterIdentity (breed, stat, motion, attacks) that
/// EnumToDictionary turns into its classes, its animation script and the clips that script waits on.
/// </summary>
public static partial class Layouts
{
    /// <summary>The kinds built here, by their MonsterPrefabs field (their stat code is their breed).</summary>
    public static readonly (string field, int statCode)[] MoreKinds =
    {
        ("scrapPlainClone", (int)MonsterStatBaseType.SCRAP_PLAIN),
    };

    /// <summary>Registers the kinds' prefabs (called with the other monster registrations).</summary>
    private static void MoreMonsterKinds()
    {
        HostScene previous = Host.ActiveScene;
        Host.ActiveScene = Host.PrefabScene;
        try
        {
            Prefab(TableKey<MonsterPrefabs>("scrapPlainClone"), ScrapPlain());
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
}
