using UnityEngine;

public static partial class Layouts
{
    /// <summary>Registers the stage scenes ("Stage0".."Stage5") with the catalog.</summary>
    private static void RegisterStageScenes()
    {
    }

    /// <summary>The gameplay scene's monster managers (MonsterManager, its effect, projectile, stiff
    /// and creature managers) with their prefab tables.</summary>
    public static void MonsterManagers()
    {
    }
}
