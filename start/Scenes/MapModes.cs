using UnityEngine;
using B = GameHost.Scenes.Build;

namespace GameHost.Scenes
{
    /// <summary>
    /// What survival and wanted play need on every map: the sun that LightController sets by the
    /// hour, the wanted result panel and the way back to the menu from the survival result.
    /// </summary>
    public static class MapModes
    {
        public static void Build(GameController game, PausePanel pause)
        {
            GameObject sun = Map.Go("Sun");
            sun.AddComponent<Light>();
            Gradient colors = new Gradient();
            colors.SetKeys(new[] { new GradientColorKey(new Color(0.2f, 0.2f, 0.5f), 0f), new GradientColorKey(Color.white, 0.5f), new GradientColorKey(new Color(1f, 0.5f, 0.3f), 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            B.Add<LightController>(sun, "_SunGradientColor", colors);

            GameObject survival = B.Get<GameObject>(game, "_SurvivalResultPanel");
            B.Button("Survival Menu Button", survival, pause, "ChangeScene", "Mainmenu");

            GameObject wanted = B.Get<GameObject>(game, "_WantedResultPanel");
            WantedResultPanel result = B.Add<WantedResultPanel>(wanted, "_GameControllerScript", game, "_PausePanelScript", pause,
                "_WantedGoldBG", B.Image("Wanted Result Progress Bar", wanted), "_WantedProgressText", Map.Text("Wanted Result Progress Text", wanted),
                "_TimeLeftText", Map.Text("Time Left Text", wanted), "_TimeLeftBonusRewardQuantity", Map.Text("Time Left Bonus Text", wanted));
            B.Button("Wanted Continue Button", wanted, result, "ContinueButtonOnClick");
        }
    }
}
