using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>"Title": TitleScreen with its loading panel prefab and the start button.</summary>
    public static class Title
    {
        public static void Build()
        {
            GameObject loadingPanel = Scenes.Build.Prefab(() =>
            {
                GameObject panel = Scenes.Build.Go("Loading Panel");
                panel.AddComponent<Animator>();
                Scenes.Build.Text("Loading Text", panel, "LOADING");
                return panel;
            });
            GameObject canvas = Scenes.Build.Go("Canvas");
            canvas.AddComponent<UnityEngine.EventSystems.EventSystem>();
            TitleScreen title = Scenes.Build.Add<TitleScreen>(canvas, "_LoadingPanel", loadingPanel);
            Scenes.Build.Button("Start Button", canvas, title, "LoadMainmenuScene");
        }
    }
}
