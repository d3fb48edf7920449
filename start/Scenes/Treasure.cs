using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost.Scenes
{
    /// <summary>
    /// "Treasure": the chest screen. TreasureScene, UI and QuestEvent on "Canvas" with the top panel,
    /// the chest buttons and the alert panels; the five chest models; RewardManager with its reward
    /// and ship unlock panel prefabs, shown on "3D Canvas".
    /// </summary>
    public static class Treasure
    {
        /// <summary>
        /// This order fixes both the chest models built in Build and the field names set on
        /// TreasureScene, "_WoodenChest" through "_BlackChest". Each name must match a field there.
        /// </summary>
        private static readonly string[] _Chests = { "Wooden", "Bronze", "Silver", "Golden", "Black" };

        public static void Build()
        {
            // The Database instance is kept and assigned to TreasureScene below; PlayerData is
            // only created.
            Database database = Scenes.Build.Add<Database>(Scenes.Build.Go("Database"));
            Scenes.Build.Add<PlayerData>(Scenes.Build.Go("PlayerData"));

            GameObject camera = Scenes.Build.Go("Main Camera");
            // The tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Animator cameraAnimator = camera.AddComponent<Animator>();
            GameObject chestParent = Scenes.Build.Go("Chest Parent");
            GameObject shadow = Scenes.Build.Go("Shadow Projector");
            Scenes.Build.Go("3D Canvas");

            // TreasureScene, UI, Fade, AudioSource and QuestEvent share this one object. Its
            // CanvasGroup is also handed to TreasureScene as _CanvasGroup.
            GameObject canvas = Scenes.Build.Go("Canvas");
            CanvasGroup canvasGroup = canvas.AddComponent<CanvasGroup>();
            canvas.AddComponent<Fade>();
            canvas.AddComponent<AudioSource>();
            UI ui = Scenes.Build.Add<UI>(canvas, "_LoadingPanel", Scenes.Build.LoadingPanel(), "_MainCamera", camera);
            TreasureScene treasure = canvas.AddComponent<TreasureScene>();
            canvas.AddComponent<QuestEvent>();

            GameObject top = Scenes.Build.Go("Top Panel", canvas);
            top.AddComponent<CanvasGroup>();
            TopPanel topPanel = Scenes.Build.Add<TopPanel>(top, "_PlayerLevelBar", Scenes.Build.Image("Player Level Bar", top),
                "_PlayerName", Scenes.Build.Text("Player Name Text", top), "_PlayerLevel", Scenes.Build.Text("Player Level Text", top),
                "_PlayerGold", Scenes.Build.Text("Player Gold Text", top), "_PlayerDiamond", Scenes.Build.Text("Player Diamond Text", top));
            Scenes.Build.Faded(Scenes.Build.Button("Back Button", top, topPanel, "BackButtonOnClick").gameObject, 0f);
            Scenes.Build.Faded(Scenes.Build.Button("Setting Button", top, topPanel, "SettingButtonOnClick").gameObject, 0f);

            Text chestName = Scenes.Build.Text("Chest Name Text", canvas);
            Text chestOwned = Scenes.Build.Text("Chest Owned Text", canvas);
            Button back = Scenes.Build.Button("Back Treasure Button", canvas, treasure, "BackTreasureButtonOnClick");
            Button next = Scenes.Build.Button("Next Treasure Button", canvas, treasure, "NextTreasureButtonOnClick");
            Scenes.Build.Button("Open Chest Button", canvas, treasure, "OpenChestButtonOnClick");
            GameObject guide = Scenes.Build.Go("Guide Panel", canvas);
            guide.AddComponent<CanvasGroup>();
            Scenes.Build.Text("Guide Text", guide, "TAP TO OPEN");
            Scenes.Build.Button("Find More Chest Button", canvas, treasure, "FindMoreChestButtonOnClick");
            GameObject findMore = Scenes.Build.Faded(Scenes.Build.Go("Find More Chest Panel", canvas), 0f);
            Scenes.Build.Text("Find More Chest Text", findMore, "Win chests in CAMPAIGN and WANTED.");
            GameObject alert = Scenes.Build.Faded(Scenes.Build.Go("Alert Panel", canvas), 0f);
            Scenes.Build.Text("Alert Head Text", alert);
            Scenes.Build.Text("Alert Description Text", alert);
            Scenes.Build.QuestAlertPanel(Scenes.Build.Go("Alert Canvas"));

            // The same RewardPanel builder gives two prefabs: false for rewards, true for ship
            // unlocks.
            RewardManager reward = Scenes.Build.Add<RewardManager>(Scenes.Build.Go("Reward Manager"),
                "_RewardPanel", Scenes.Build.RewardPanel(false), "_ShipUnlockPanel", Scenes.Build.RewardPanel(true), "_TopPanelScript", topPanel);

            // Select keeps the order, so chests[i] is the model of _Chests[i], which the loop
            // below relies on.
            GameObject[] chests = _Chests.Select(ChestModel).ToArray();
            Scenes.Build.Set(treasure, "_UIScript", ui);
            Scenes.Build.Set(treasure, "_RewardManagerScript", reward);
            // This field name has no leading underscore, unlike the others. The string must match
            // the member exactly as TreasureScene spells it.
            Scenes.Build.Set(treasure, "Database", database);
            Scenes.Build.Set(treasure, "_CameraAnimator", cameraAnimator);
            Scenes.Build.Set(treasure, "_ChestParent", chestParent);
            for (int i = 0; i < _Chests.Length; i++) Scenes.Build.Set(treasure, "_" + _Chests[i] + "Chest", chests[i]);
            Scenes.Build.Set(treasure, "_ShadowProjector", shadow);
            Scenes.Build.Set(treasure, "_CanvasGroup", canvasGroup);
            Scenes.Build.Set(treasure, "_ChestNameText", chestName);
            Scenes.Build.Set(treasure, "_ChestOwnedText", chestOwned);
            Scenes.Build.Set(treasure, "_ChangeTreasureBackButton", back);
            Scenes.Build.Set(treasure, "_ChangeTreasureNextButton", next);
            Scenes.Build.Set(treasure, "_FindMoreChestPanel", findMore);
            Scenes.Build.Set(treasure, "_AlertPanel", alert);
            Scenes.Build.Set(treasure, "_GuidePanel", guide);
            // Each clip is named after the field it fills.
            foreach (string clip in new[] { "_ChestOpening", "_ChestUnlocking", "_ChestChanging" })
                Scenes.Build.Set(treasure, clip, new AudioClip(clip));
        }

        private static GameObject ChestModel(string type)
        {
            return Scenes.Build.Prefab(() =>
            {
                GameObject chest = Scenes.Build.Go(type + " Chest");
                chest.AddComponent<MeshRenderer>();
                chest.AddComponent<Animator>();
                return chest;
            });
        }
    }
}
