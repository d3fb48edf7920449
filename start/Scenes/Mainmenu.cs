using UnityEngine;

namespace GameHost.Scenes
{
    /// <summary>
    /// "Mainmenu": the menu's core objects (this file) and the panels of the shipyard, store,
    /// quests, campaign, bounty, survival and data jobs (MainmenuPanels.cs, through BuildPanels).
    /// </summary>
    public static partial class Mainmenu
    {
        public static void Build()
        {
            GameObject canvas = Scenes.Build.Go("Canvas");
            BuildPanels(canvas);
        }

        /// <summary>The panels of jobs J9-J16, made in MainmenuPanels.cs.</summary>
        static partial void BuildPanels(GameObject canvas);
    }
}
