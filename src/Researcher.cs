/// <summary>
/// Saved as the index, so reordering swaps existing selections.
/// </summary>
public enum Researcher { Stage, Boss }
