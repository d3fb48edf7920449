using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace GameHost.Scenes
{
    /// <summary>
    /// "Mainmenu": the menu's core objects (this file) and the panels of the shipyard, store,
    /// quests, campaign, bounty, survival and data jobs (MainmenuPanels.cs, through BuildPanels).
    /// </summary>
    public static partial class Mainmenu
    {
        /// <summary>
        /// Order matters: index i feeds the MainmenuCamera field in the same position below and
        /// sets the view's place.
        /// </summary>
        private static readonly string[] _CameraViews = { "Mainmenu", "Campaign", "Shipyard", "Treasure", "Blackmarket", "Survival", "Quest" };
        private static readonly string[] _GraphicTiers = { "Performance", "Beautiful", "Fantastic" };
        /// <summary>
        /// Parallel to _GraphicTiers: slot i becomes button i + 1 for both settings.
        /// </summary>
        private static readonly int[] _Framerates = { 30, 45, 60 };

        public static void Build()
        {
            GameObject Go(string name, GameObject parent = null) { return Scenes.Build.Go(name, parent); }
            Text Text(string name, GameObject parent, string text = "") { return Scenes.Build.Text(name, parent, text); }
            Button Button(string name, GameObject parent, Object target, string method, params object[] args)
            {
                return Scenes.Build.Button(name, parent, target, method, args);
            }
            // An alpha-0 group is also neither interactable nor a raycast target, so it starts
            // hidden to taps and to Host.Hidden.
            GameObject FadeGroup(string name, GameObject parent, float alpha)
            {
                GameObject go = Go(name, parent);
                CanvasGroup group = go.AddComponent<CanvasGroup>();
                group.alpha = alpha;
                group.interactable = group.blocksRaycasts = alpha > 0f;
                go.AddComponent<Fade>();
                return go;
            }

            // BuildData finds "Player Data" by name, so it must exist first.
            Scenes.Build.Add<Database>(Go("Database"));
            Scenes.Build.Add<PlayerData>(Go("Player Data"));

            GameObject views = Go("Camera Views");
            Transform[] view = new Transform[_CameraViews.Length];
            for (int i = 0; i < view.Length; i++)
            {
                view[i] = Go(_CameraViews[i] + " View", views).transform;
                // Example: "Shipyard View" (i = 2) sits at (40, 15, -60), turned 30 degrees.
                view[i].position = new Vector3(i * 20f, 15f, -60f);
                view[i].rotation = Quaternion.Euler(10f, i * 15f, 0f);
            }
            GameObject camera = Go("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<Blur>();
            // Its target is set at the end of Build, once "Parent Ship" exists.
            DragMouseOrbit orbit = Scenes.Build.Add<DragMouseOrbit>(camera, "xSpeed", 0.5f, "ySpeed", 2f);
            Scenes.Build.Add<MainmenuCamera>(camera, "_MainmenuTransform", view[0], "_CampaignTransform", view[1], "_ShipyardTransform", view[2],
                "_TreasureTransform", view[3], "_BlackmarketTransform", view[4], "_SurvivalTransform", view[5], "_QuestTransform", view[6]);

            GameObject graphics = Go("Graphic Setting");
            GameObject[] seas = new GameObject[3];
            for (int i = 0; i < 3; i++) seas[i] = Go("Sea " + _GraphicTiers[i], graphics);
            // Compared by reference: Others(1) is Sea Performance and Sea Fantastic.
            GameObject[] Others(int tier) { return System.Array.FindAll(seas, s => s != seas[tier]); }
            Scenes.Build.Add<GraphicSettingObjectController>(graphics,
                "_EnablePerformanceGOJ", new[] { seas[0] }, "_DisablePerformanceGOJ", Others(0),
                "_EnableBeatifulGOJ", new[] { seas[1] }, "_DisableBeatifulGOJ", Others(1),
                "_EnableFantasticGOJ", new[] { seas[2] }, "_DisableFantasticGOJ", Others(2));
            graphics.AddComponent<TargetFrameRate>();

            GameObject canvas3D = Go("3D Canvas");
            GameObject menu3D = Go("3D Menu Button Group", canvas3D);
            menu3D.AddComponent<Animation>();

            GameObject canvas = Go("Canvas");
            canvas.AddComponent<EventSystem>();
            canvas.AddComponent<CanvasGroup>();
            canvas.AddComponent<Fade>();
            UI ui = Scenes.Build.Add<UI>(canvas, "_LoadingPanel", Scenes.Build.LoadingPanel(), "_MainCamera", camera, "_3DMenuButtonGroup", menu3D);
            canvas.AddComponent<QuestEvent>();
            // Show lists a badge only when its Image has this active color.
            NoticeSignManager notices = Scenes.Build.Add<NoticeSignManager>(canvas, "_ActiveColor", Color.red, "_InactiveColor", Color.clear);
            UINavigator navigator = canvas.AddComponent<UINavigator>();

            GameObject topPanel = FadeGroup("Top Panel", canvas, 1f);
            TopPanel top = Scenes.Build.Add<TopPanel>(topPanel, "_PlayerLevelBar", Scenes.Build.Image("Player Level Bar", topPanel),
                "_PlayerName", Text("Player Name Text", topPanel), "_PlayerLevel", Text("Player Level Text", topPanel),
                "_PlayerGold", Text("Player Gold Text", topPanel), "_PlayerDiamond", Text("Player Diamond Text", topPanel));
            foreach (string corner in new[] { "Back", "Setting" })
            {
                // Targets TopPanel's BackButtonOnClick and SettingButtonOnClick.
                GameObject button = Button(corner + " Button", topPanel, top, corner + "ButtonOnClick").gameObject;
                button.AddComponent<CanvasGroup>();
                button.AddComponent<Fade>();
            }

            GameObject exitPanel = FadeGroup("Exit Panel", canvas, 0f);
            Text("Exit Text", exitPanel, "LEAVE THE GAME?");
            Button("Exit Confirm Button", exitPanel, ui, "OnExitConfirm");
            Button("Exit Cancel Button", exitPanel, ui, "OnCancelExit");
            Scenes.Build.Set(ui, "_ExitPanel", exitPanel);

            GameObject alertPanel = FadeGroup("Alert Panel", canvas, 0f);
            Text("Alert Head Text", alertPanel);
            Text("Alert Description Text", alertPanel);

            GameObject focusPanel = FadeGroup("Focus Panel", canvas, 0f);
            focusPanel.AddComponent<Animator>();
            Text("Focus Text", focusPanel, "TAP HERE");

            GameObject dailyPanel = FadeGroup("Daily Login Panel", canvas, 0f);
            Sprite[] itemSprites = new Sprite[13];
            for (int i = 0; i < itemSprites.Length; i++) itemSprites[i] = new Sprite("item " + i);
            DailyLogin daily = Scenes.Build.Add<DailyLogin>(dailyPanel, "_ItemSprite", itemSprites,
                "_ReceivedSignActiveColor", Color.green, "_ReceivedSignInactiveColor", Color.clear);
            // Each day button passes its day, 1 to 30. Children share names across days, so Show
            // prints them by path.
            for (int day = 1; day <= 30; day++)
            {
                GameObject button = Button("Daily Login Reward Button (" + day + ")", dailyPanel, daily, "OnRecieveReward", day).gameObject;
                Text("Daily Day Text", button);
                Scenes.Build.Image("Daily Received Sign", button);
                Scenes.Build.Image("Daily Reward Image", button);
                Text("Daily Reward Quantity Text", button);
            }
            Button("Daily Login Close Button", dailyPanel, dailyPanel.GetComponent<Fade>(), "FadeMeDown");

            GameObject mainPanel = FadeGroup("Main Panel", canvas, 1f);
            GameObject menuPanel = Go("Mainmenu Panel", mainPanel);
            menuPanel.AddComponent<Animation>();
            // The " Notice Sign" suffix is what Show looks for when listing a badge.
            Image Badge(Button button, string name) { return Scenes.Build.Image(name + " Notice Sign", button.gameObject); }
            // ShowNextFocus is added after the button's own action and is passed the button
            // itself.
            Button MenuButton(string name, Object target, string method, params object[] args)
            {
                Button button = Button(name, menuPanel, target, method, args);
                button.onClick.AddPersistentListener(navigator, "ShowNextFocus", button.gameObject);
                return button;
            }
            Scenes.Build.Set(notices, "_NoticeSignCampaign", Badge(MenuButton("Campaign Button", ui, "ChangePanel", "Campaign Panel"), "Campaign"));
            MenuButton("Shipyard Button", ui, "ChangePanel", "Shipyard Panel");
            // Besides opening the store, this selects the Treasure tab and marks its button. That
            // tab is the one store panel left on at start.
            Button store = MenuButton("Black Market Button", ui, "ChangePanel", "Store Panel");
            store.onClick.AddPersistentListener(ui, "ChangeStorePanel", "Treasure market Panel");
            store.onClick.AddPersistentListener(ui, "ChangeCurrentActiveButton", "Treasure market Button");
            Scenes.Build.Set(notices, "_NoticeSignBlackmarket", Badge(store, "Black Market"));
            Scenes.Build.Set(notices, "_NoticeSignMission", Badge(MenuButton("Mission Button", ui, "ChangePanel", "Quest Panel"), "Mission"));
            Scenes.Build.Set(notices, "_NoticeSignTreasure", Badge(MenuButton("Screen Treasure Button", ui, "ChangeScene", "Treasure"), "Treasure"));
            Scenes.Build.Set(notices, "_NoticeSignDailyLogin", Badge(MenuButton("Daily Login Button", dailyPanel.GetComponent<Fade>(), "FadeMeUp"), "Daily Login"));

            GameObject settingPanel = Go("Setting Panel", canvas);
            settingPanel.AddComponent<Animation>();
            GraphicSettingController graphic = settingPanel.AddComponent<GraphicSettingController>();
            // Tier i + 1 fills _GraphicButton(i + 1) and passes i + 1. The framerate buttons pass
            // 30, 45 or 60.
            for (int i = 0; i < 3; i++)
            {
                Scenes.Build.Set(graphic, "_GraphicButton" + (i + 1), Button(_GraphicTiers[i] + " Button", settingPanel, graphic, "ChangeGraphicSetting", i + 1));
                Scenes.Build.Set(graphic, "_FramerateButton" + (i + 1), Button(_Framerates[i] + " FPS Button", settingPanel, graphic, "ChangeTargetFramerate", _Framerates[i]));
            }
            AudioController audio = Scenes.Build.Add<AudioController>(settingPanel, "_MuteSign", new Sprite("mute"), "_UnmuteSign", new Sprite("unmute"));
            Scenes.Build.Set(audio, "_SoundSwitchButton", Button("Sound Switch Button", settingPanel, audio, "OnClickMuteSwitch").gameObject);
            Scenes.Build.Set(audio, "_SoundStatusText", Text("Sound Status Text", settingPanel));
            Scenes.Build.Set(audio, "_BGMSwitchButton", Button("BGM Switch Button", settingPanel, audio, "OnClickMuteBGMSwitch").gameObject);
            Scenes.Build.Set(audio, "_BGMStatusText", Text("BGM Status Text", settingPanel));
            GameObject bgm = Go("BGM Source");
            bgm.AddComponent<AudioSource>().loop = true;
            Scenes.Build.Set(audio, "_BGMSourceScipt", Scenes.Build.Add<BGMSource>(bgm, "_BGMList", new[] { new AudioClip("menu theme") }));

            GameObject namePanel = FadeGroup("Name Panel", canvas, 0f);
            Text("Name Head Text", namePanel, "CAPTAIN NAME");
            NamePanel naming = Scenes.Build.Add<NamePanel>(namePanel, "_CaptainNameInputText", Text("CaptainNameInput", namePanel),
                "_GuideText", Text("Name Guide Text", namePanel, "Enter your captain name"));
            Scenes.Build.Set(naming, "_ConfirmButton", Button("Name Confirm Button", namePanel, naming, "OnConfirm"));

            // Built at the root and before BuildPanels, since BuildStore looks it up by name.
            GameObject rewards = FadeGroup("Reward Manager", null, 1f);
            Scenes.Build.Add<RewardManager>(rewards, "_RewardPanel", Scenes.Build.RewardPanel(false), "_ShipUnlockPanel", Scenes.Build.RewardPanel(true), "_TopPanelScript", top);

            // Must follow everything above. The panels look up "Reward Manager", "Top Panel",
            // "Alert Panel", "Player Gold Text", "Player Diamond Text", "Main Camera", "Mainmenu
            // Panel" and "Player Data" by name.
            BuildPanels(canvas);

            Scenes.Build.Set(navigator, "_DailyLoginScript", daily);
            // "Quest Panel", "Survival Button" and "Parent Ship" only exist after BuildPanels.
            Scenes.Build.Set(navigator, "_QuestControllerScript", GameObject.Find("Quest Panel").GetComponent<QuestGroup.QuestController>());
            Scenes.Build.Set(navigator, "_FocusPanel", focusPanel);
            GameObject survival = GameObject.Find("Survival Button");
            // Added after the survival loaders, so the focus moves last.
            survival.GetComponent<Button>().onClick.AddPersistentListener(navigator, "ShowNextFocus", survival);
            orbit.target = GameObject.Find("Parent Ship").transform;
            // Every panel but the menu itself and the first store tab starts off, as its first clip leaves it.
            foreach (Animation panel in canvas.GetComponentsInChildren<Animation>(true))
                if (panel.name.EndsWith("Panel") && panel.name != "Mainmenu Panel" && panel.name != "Treasure market Panel")
                    panel.Play(panel.name == "Gold market Panel" || panel.name == "Diamond market Panel" ? "PanelOff(Exchange)" : "PanelOff");
            // Kept last, so UI and the navigator go to WakeLast with every field set and the
            // panels already played off.
            Engine.WakeLast(ui);
            Engine.WakeLast(navigator);
        }

        /// <summary>The panels of jobs J9-J16, made in MainmenuPanels.cs.</summary>
        static partial void BuildPanels(GameObject canvas);
    }
}
