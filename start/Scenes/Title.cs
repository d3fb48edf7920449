using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>"Title": TitleScreen with its loading panel prefab and the start button.</summary>
    public static class Title
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Build.Go("Canvas");
            canvas.AddComponent<UnityEngine.EventSystems.EventSystem>();
            TitleScreen title = Scenes.Build.Add<TitleScreen>(canvas, "_LoadingPanel", Scenes.Build.LoadingPanel());
            Scenes.Build.Button("Start Button", canvas, title, "LoadMainmenuScene");
        }
    }
}
