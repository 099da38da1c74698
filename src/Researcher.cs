/// <summary>
/// Saved as the index, so reordering swaps existing selections. Lobby and Store are not
/// researchers: they are the indexes of the collection's two NPC entries (NPCIndex_0, the lobby's
/// facility AI; NPCIndex_1, the merchant AI), so they share the numbers 0 and 1.
/// </summary>
public enum Researcher { Stage, Boss, Lobby = 0, Store = 1 }
