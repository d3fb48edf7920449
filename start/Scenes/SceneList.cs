/*
 * Registers the prefabs scripts load from Resources, then pairs each scene name with the method
 * that builds that scene.
 */
using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>Registers every scene the game loads and every Resources prefab.</summary>
    public static class SceneList
    {
        public static void Register()
        {
            ResourcePrefabs.Register();
            Engine.RegisterScene("Title", Title.Build);
            // This name must match what callers load, such as the "Mainmenu" that the survival
            // result button passes to ChangeScene.
            Engine.RegisterScene("Mainmenu", Mainmenu.Build);
            Map.Register();
            Engine.RegisterScene("MapTutorial", MapTutorial.Build);
            Engine.RegisterScene("Treasure", Treasure.Build);
        }
    }
}
