/// <summary>
/// Slots of a monster's two-slot current state (MobAllRefObjectsCollect.getStateCodeArray). Slot 0
/// is set in the monster's normal state and cleared while a state slows it; slot 1 allows attack
/// selection (MonsterController's main routine).
/// </summary>
public enum MonsterStateGather
{
    SpecialState = 0
}
