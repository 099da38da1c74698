/// <summary>
/// Three scene kinds, with Main as the default value 0.
/// </summary>
public enum SceneMode { Main, Stage, Boss }
