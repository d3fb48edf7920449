using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>The prefabs that scripts load from Resources: blank models with the game's components.</summary>
    public static class ResourcePrefabs
    {
        public static void Register()
        {
        }
    }
}
