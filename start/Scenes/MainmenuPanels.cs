using System.Linq;
using QuestGroup;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost.Scenes
{
    /// <summary>
    /// The panels of jobs J9-J16 in "Mainmenu": shipyard with its ship positions and level-up
    /// panel, store, daily quests, campaign map with the stage and bounty cards, survival menu,
    /// progress as JSON and the maintenance buttons. Tables and prices are placeholders chosen so
    /// that every rule and refusal can be reached in play.
    /// </summary>
    public static partial class Mainmenu
    {
        /// <summary>
        /// Indexed by reward type: a mission with reward type 0 pays 2000, and type 1 pays 20.
        /// Every type in QuestRewards must be from 0 to 9, or building throws.
        /// </summary>
        private static readonly int[] _MissionRewardAmounts = { 2000, 20, 100, 100, 100, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Quest slots are indexed 0 to 3. Mission slots are indexed 1 to 3, with 0 left empty.
        /// </summary>
        private const int _QuestSlots = 4;
        private const int _MissionSlots = 3;
        /// <summary>
        /// Index 0 is an empty powerup at price 0 with no button. The two arrays must stay the same
        /// length.
        /// </summary>
        private static readonly string[] _Powerups = { "", "DOUBLE CANNON", "IRON HULL", "FAST SAIL" };
        private static readonly int[] _PowerupPrices = { 0, 500, 800, 1200 };

        static partial void BuildPanels(GameObject canvas)
        {
            UI ui = canvas.GetComponent<UI>();
            UINavigator navigator = canvas.GetComponent<UINavigator>();
            AudioSource audio = Scenes.Build.Add<AudioSource>(Scenes.Build.Go("Audio Source"));
            BuildShipyard(canvas);
            BuildStore(canvas, ui);
            BuildQuests(canvas);
            BuildCampaign(canvas, ui, navigator);
            BuildSurvival(canvas, ui, audio);
            BuildData(canvas);
        }

        /// <summary>
        /// A missing name throws here while building, rather than leaving a null field to fail
        /// later.
        /// </summary>
        private static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>
        /// Every Animation panel whose name ends in "Panel" is played off at the end of
        /// Mainmenu.Build, except "Mainmenu Panel" and "Treasure market Panel".
        /// </summary>
        private static GameObject Panel(string name, GameObject parent)
        {
            GameObject panel = Scenes.Build.Go(name, parent);
            panel.AddComponent<Animation>();
            return panel;
        }

        /// <summary>A panel shown and hidden by Fade: alpha 0 and not interactable until faded up.</summary>
        private static GameObject FadePanel(string name, GameObject parent)
        {
            GameObject panel = Scenes.Build.Go(name, parent);
            Scenes.Build.Add<CanvasGroup>(panel, "interactable", false, "blocksRaycasts", false).alpha = 0f;
            panel.AddComponent<Fade>();
            return panel;
        }

        private static Image[] Images(string name, GameObject parent, int count, int from = 0)
        {
            // Slots below from stay null, so indexes match the numbers in the names. Images("Star
            // Sign", card, 4, 1) gives null, then Star Sign (1) to (3).
            return Enumerable.Range(0, count).Select(i => i < from ? null : Scenes.Build.Image(name + " (" + i + ")", parent)).ToArray();
        }

        private static void BuildShipyard(GameObject canvas)
        {
            GameObject parentShip = Scenes.Build.Go("Parent Ship");
            // 29 positions, one per ship, matching 9 + 12 + 8 in the tier amounts given to
            // Shipyard. Position 5 sits at x = 150.
            for (int i = 1; i <= 29; i++)
            {
                GameObject position = Scenes.Build.Go("Ship Position (" + i + ")", parentShip);
                position.transform.localPosition = new Vector3(i * 30f, 0f, 0f);
                Scenes.Build.Go("Ship Model", position);
            }
            // The level-up panel is made through Prefab rather than placed in the scene. Its close
            // button fades it down and destroys it.
            GameObject levelUpPanel = Scenes.Build.Prefab(() =>
            {
                GameObject panel = Scenes.Build.Go("Ship Level Up Panel");
                panel.AddComponent<CanvasGroup>();
                Fade fade = panel.AddComponent<Fade>();
                GameObject ability = Scenes.Build.Go("Ability Unlock Panel", panel);
                // Starts at alpha 0 inside the level-up panel.
                ability.AddComponent<CanvasGroup>().alpha = 0f;
                Scenes.Build.Add<ShipLevelUpPanel>(panel, "_ShipName", Scenes.Build.Text("Level Up Ship Name Text", panel),
                    "_NewLevelText", Scenes.Build.Text("Level Up Level Text", panel), "_PartsText", Scenes.Build.Text("Level Up Parts Text", panel),
                    "_AttackPoint", Scenes.Build.Text("Level Up Attack Text", panel), "_DefensePoint", Scenes.Build.Text("Level Up Speed Text", panel),
                    "_HealthPoint", Scenes.Build.Text("Level Up Health Text", panel), "_AbilityUnlockPanel", ability,
                    "_AbilityUnlockText", Scenes.Build.Text("Ability Unlock Text", ability), "_AbilityUnlockLight", Scenes.Build.Image("Ability Unlock Light", ability),
                    "_AbilityNormalTypeColor", Color.white, "_AbilityMysteryTypeColor", Color.blue, "_AbilityLegendaryTypeColor", Color.yellow);
                Scenes.Build.Button("Level Up Close Button", panel, fade, "FadeMeDownThenDestroy");
                return panel;
            });

            GameObject panel = Panel("Shipyard Panel", canvas);
            // Eleven slots, so ability n sits at index n; index 0 stays null.
            GameObject[] abilities = new GameObject[11];
            for (int i = 1; i <= 10; i++)
            {
                abilities[i] = Scenes.Build.Text("Ability Text (" + i + ")", panel).gameObject;
                Scenes.Build.Image("Special Ability Sign", abilities[i]);
                Scenes.Build.Text("Special Ability Status Text", abilities[i]);
            }
            GameObject lockSign = FadePanel("Lock Sign Panel", panel);
            GameObject notEnough = FadePanel("Not Enough Panel", panel);
            GameObject sunSharp = Scenes.Build.Go("Level Up Effect", panel);
            // The three tier amounts must add up to the 29 ship positions above.
            Shipyard shipyard = Scenes.Build.Add<Shipyard>(parentShip, "_Maincamera", GameObject.Find("Main Camera"),
                "_ShipAmountTier1", 9, "_ShipAmountTier2", 12, "_ShipAmountTier3", 8,
                "_PlayerGold", Find<Text>("Player Gold Text"), "_PlayerDiamond", Find<Text>("Player Diamond Text"),
                "_CurrentShipNameText", Scenes.Build.Text("Ship Name Text", panel), "_CurrentShipLevelText", Scenes.Build.Text("Ship Level Text", panel),
                "_CurrentShipAttackText", Scenes.Build.Text("Ship Attack Text", panel), "_CurrentShipDefenseText", Scenes.Build.Text("Ship Speed Text", panel),
                "_CurrentShipHealthPointText", Scenes.Build.Text("Ship Health Text", panel), "_CurrentShipPartText", Scenes.Build.Text("Ship Part Text", panel),
                "_CurrentShipPartProgressBar", Scenes.Build.Image("Ship Part Bar", panel), "_LockSignPanel", lockSign,
                "_ShipLevelUpPriceText", Scenes.Build.Text("Level Up Price Text", panel), "_LevelUpEffectSunSharp", sunSharp,
                "_LevelUpEffectParticle", Scenes.Build.Go("Level Up Particle", sunSharp), "_SpecialAbilityPanel", abilities,
                "_PriceGoldText", Scenes.Build.Text("Price Gold Text", panel), "_PriceDiamondText", Scenes.Build.Text("Price Diamond Text", panel),
                "_NotEnoughPanel", notEnough, "_NotEnoughText", Scenes.Build.Text("Not Enough Text", notEnough),
                "_ShipLevelUpPanel", levelUpPanel, "_ShipConditionToUnlock", Scenes.Build.Text("Unlock Condition Text", panel));
            Scenes.Build.Set(shipyard, "_SelectText", Scenes.Build.Text("Select Text", panel));
            Scenes.Build.Set(shipyard, "_ShipLevelUpButton", Scenes.Build.Button("Level Up Button", panel, shipyard, "ShipLevelUp").gameObject);
            Scenes.Build.Set(shipyard, "_BuyShipButtonByGold", Scenes.Build.Button("Buy Gold Button", panel, shipyard, "UnlockCurrentShip", 2).gameObject);
            Scenes.Build.Set(shipyard, "_BuyShipButtonByDiamond", Scenes.Build.Button("Buy Diamond Button", panel, shipyard, "UnlockCurrentShip", 3).gameObject);
            Scenes.Build.Set(shipyard, "_SelectButton", Scenes.Build.Button("Select Ship Button", panel, shipyard, "SelectCurrentShip").gameObject);
            Scenes.Build.Set(shipyard, "_PreviousButton", Scenes.Build.Button("Previous Ship Button", panel, shipyard, "ChangeToPreviousShip").gameObject);
            Scenes.Build.Set(shipyard, "_NextButton", Scenes.Build.Button("Next Ship Button", panel, shipyard, "ChangeToNextShip").gameObject);
        }

        private static void BuildStore(GameObject canvas, UI ui)
        {
            // All three were made in Mainmenu.Build before BuildPanels.
            RewardManager rewards = Find<RewardManager>("Reward Manager");
            TopPanel top = Find<TopPanel>("Top Panel");
            GameObject alert = GameObject.Find("Alert Panel");
            GameObject store = Panel("Store Panel", canvas);
            GameObject category = Scenes.Build.Go("Category market Panel", store);

            // itemType picks the prefs key from the table below, 0 to 9. The price text shows gold
            // when gold is above 0, else diamonds: "Silver Chest Button" gets "Silver Chest Price
            // Text" reading "50 DIAMOND".
            void Item(string name, GameObject market, int itemType, int gold, int diamond, int quantity)
            {
                GameObject button = Scenes.Build.Go(name, market);
                button.AddComponent<Image>();
                StoreButton buy = Scenes.Build.Add<StoreButton>(button, "_RewardManagerScript", rewards, "_UISscript", ui, "_TopPanelScript", top,
                    "_ItemType", itemType, "_GoldPrice", gold, "_DiamondPrice", diamond, "_Quantity", quantity,
                    "_PlayerPrefsName", new[] { "PlayerGold", "PlayerDiamond", "ShipParttier1", "ShipParttier2", "ShipParttier3",
                        "WoodenChestOwned", "BronzeChestOwned", "SilverChestOwned", "GoldenChestOwned", "BlackChestOwned" }[itemType],
                    "_AlertPanel", alert);
                button.AddComponent<Button>().onClick.AddPersistentListener(buy, "OnPurchase");
                Scenes.Build.Text(name.Replace("Button", "Price Text"), button, gold > 0 ? gold + " GOLD" : diamond + " DIAMOND");
            }

            // Each tab opens its own panel and marks itself. It uses the same names the Black
            // Market button uses for the Treasure tab.
            foreach (string market in new[] { "Treasure", "Gold", "Diamond" })
            {
                Button tab = Scenes.Build.Button(market + " market Button", category, ui, "ChangeStorePanel", market + " market Panel");
                tab.onClick.AddPersistentListener(ui, "ChangeCurrentActiveButton", market + " market Button");
            }
            GameObject treasure = Panel("Treasure market Panel", store);
            Item("Wooden Chest Button", treasure, 5, 500, 0, 1);
            Item("Bronze Chest Button", treasure, 6, 1500, 0, 1);
            Item("Silver Chest Button", treasure, 7, 0, 50, 1);
            Item("Golden Chest Button", treasure, 8, 0, 120, 1);
            Item("Black Chest Button", treasure, 9, 0, 300, 1);
            // Type 2 is "ShipParttier1": 50 parts for 800 gold.
            Item("Ship Parts Button", treasure, 2, 800, 0, 50);
            // Both pack panels are played off with "PanelOff(Exchange)" at start. The gold pack
            // gives 1000 gold for 10 diamonds, and the diamond pack 10 diamonds for 5000 gold.
            Item("Gold Pack Button", Panel("Gold market Panel", store), 0, 0, 10, 1000);
            Item("Diamond Pack Button", Panel("Diamond market Panel", store), 1, 5000, 0, 10);
        }

        private static void BuildQuests(GameObject canvas)
        {
            // The quest database lives on the object QuestAlertPanel returns.
            QuestDatabase database = Scenes.Build.QuestAlertPanel(canvas).GetComponent<QuestDatabase>();

            GameObject panel = Panel("Quest Panel", canvas);
            // Every slot array below is built from these slots, so index i means the same quest
            // across them. Receive button i passes i.
            GameObject[] slots = Enumerable.Range(0, _QuestSlots).Select(i => Scenes.Build.Go("Quest Slot (" + i + ")", panel)).ToArray();
            QuestController quests = Scenes.Build.Add<QuestController>(panel, "_QuestDatabaseScript", database, "_QuestPanel", slots,
                "_QuestSuccessAudio", new AudioClip("quest success"), "_NewQuestAudio", new AudioClip("new quest"));
            Scenes.Build.Set(quests, "_QuestNameText", slots.Select((s, i) => Scenes.Build.Text("Quest Name Text (" + i + ")", s)).ToArray());
            Scenes.Build.Set(quests, "_QuestDescriptionText", slots.Select((s, i) => Scenes.Build.Text("Quest Description Text (" + i + ")", s)).ToArray());
            Scenes.Build.Set(quests, "_QuestRewardText", slots.Select((s, i) => Scenes.Build.Text("Quest Reward Text (" + i + ")", s)).ToArray());
            Scenes.Build.Set(quests, "_QuestSign", slots.Select((s, i) => Scenes.Build.Image("Quest Sign (" + i + ")", s)).ToArray());
            Scenes.Build.Set(quests, "_QuestProgressBar", slots.Select((s, i) => Scenes.Build.Image("Quest Progress Bar (" + i + ")", s)).ToArray());
            Scenes.Build.Set(quests, "_QuestCompletedText", slots.Select((s, i) =>
            {
                Text done = Scenes.Build.Text("Quest Completed Text (" + i + ")", s);
                done.gameObject.AddComponent<CanvasGroup>();
                return done.gameObject;
            }).ToArray());
            Scenes.Build.Set(quests, "_QuestRewardButton", slots.Select((s, i) =>
            {
                Button receive = Scenes.Build.Button("Quest Receive Button (" + i + ")", s, quests, "ReceiveReward", i);
                Scenes.Build.Text("Quest Receive Text", receive.gameObject);
                return receive;
            }).ToArray());
        }

        private static void BuildCampaign(GameObject canvas, UI ui, UINavigator navigator)
        {
            GameObject panel = Panel("Campaign Panel", canvas);
            GameObject map = Scenes.Build.Go("Map Content", panel);
            // The cast throws if the map's transform is not a RectTransform.
            Campaign campaign = Scenes.Build.Add<Campaign>(panel, "_MapContent", (RectTransform)map.transform);

            // The stage and wanted cards hang from the canvas, not from Campaign Panel. That
            // panel's Off clip therefore does not hide them; their own alpha does.
            GameObject stageCard = FadePanel("Stage Info Panel", canvas);
            GameObject danger = Scenes.Build.Go("Danger Stage Panel", stageCard);
            Scenes.Build.Text("Danger Stage Text", danger, "DANGER");
            StageInfoPanel stageInfo = Scenes.Build.Add<StageInfoPanel>(stageCard, "_UIScript", ui, "_CampaignScript", campaign,
                "_StageName", Scenes.Build.Text("Stage Name Text", stageCard), "_HighscoreText", Scenes.Build.Text("Stage Highscore Text", stageCard),
                "_StarSign", Images("Star Sign", stageCard, 4, 1), "_RelicSign", Images("Relic Sign", stageCard, 4, 1),
                "_DangerStagePanel", danger, "_StarActiveColor", Color.yellow, "_StarInactiveColor", Color.gray,
                "_RelicActiveColor", Color.white, "_RelicInactiveColor", Color.black,
                "_PanelOnSFX", new AudioClip("panel on"), "_PanelOffSFX", new AudioClip("panel off"), "_StartSFX", new AudioClip("start"));
            Button start = Scenes.Build.Button("Campaign Start Button", stageCard, stageInfo, "StartButtonOnClick");
            Scenes.Build.Button("Stage Close Button", stageCard, stageInfo, "CloseButtonOnClick");

            GameObject wantedCard = FadePanel("Wanted Info Panel", canvas);
            GameObject rewards = Scenes.Build.Go("Wanted Rewards", wantedCard);
            Text[] quantities = { Scenes.Build.Text("Wanted Diamond Text", rewards, "x50"), Scenes.Build.Text("Wanted Gold Text", rewards), Scenes.Build.Text("Wanted Token Text", rewards) };
            WantedInfoPanel wanted = Scenes.Build.Add<WantedInfoPanel>(wantedCard, "_UIScript", ui, "_CampaignScript", campaign,
                "_WantedHeadText", Scenes.Build.Text("Wanted Head Text", wantedCard), "_WantedSign", Scenes.Build.Image("Wanted Sign", wantedCard),
                "_WantedGoldBG", Scenes.Build.Image("Wanted Progress Bar", wantedCard), "_WantedProgressText", Scenes.Build.Text("Wanted Progress Text", wantedCard),
                "_RewardImage", Images("Wanted Reward Sign", rewards, 3), "_WantedRewardQuantity", quantities);
            Scenes.Build.Set(wanted, "_WantedStartButton", Scenes.Build.Button("Wanted Start Button", wantedCard, wanted, "StartButtonOnClick"));
            Scenes.Build.Button("Wanted Close Button", wantedCard, wanted, "CloseButtonOnClick");

            // Stage i and wanted i pass i, from 1 to 16. Example: stage 3 sits at (900, 200),
            // stage 4 at (1200, 0), and every wanted button at y = -300.
            for (int i = 1; i <= 16; i++)
            {
                Button stage = Scenes.Build.Button("Stage Button " + i, map, stageInfo, "CallStageInfoPanel", i);
                stage.transform.localPosition = new Vector3(i * 300f, (i % 2) * 200f, 0f);
                Scenes.Build.Button("Wanted Button " + i, map, wanted, "CallWantedInfoPanel", i).transform.localPosition = new Vector3(i * 300f, -300f, 0f);
                stage.onClick.AddPersistentListener(navigator, "ShowNextFocus", stage.gameObject);
            }
            // Start also moves the focus, after its own action.
            start.onClick.AddPersistentListener(navigator, "ShowNextFocus", start.gameObject);
        }

        private static void BuildSurvival(GameObject canvas, UI ui, AudioSource audio)
        {
            // Made in Mainmenu.Build. The lock label and the Survival button go there, so they
            // show on the menu and not in Survival Panel.
            GameObject menu = GameObject.Find("Mainmenu Panel");
            GameObject panel = Panel("Survival Panel", canvas);
            panel.AddComponent<CanvasGroup>();

            // Targets are twice the quest targets. The amount comes from the reward type through
            // _MissionRewardAmounts.
            MissionData[] missions = Enumerable.Range(0, Scenes.Build.QuestNames.Length).Select(i => new MissionData
            {
                _MissionSign = new Sprite(Scenes.Build.QuestNames[i]), _MissionSignColor = Color.white, _MissionName = Scenes.Build.QuestNames[i],
                _MissionDescription = Scenes.Build.QuestDescriptions[i], _MissionTarget = Scenes.Build.QuestTargets[i] * 2, _RewardSprite = new Sprite("reward"),
                _RewardDatabaseType = Scenes.Build.QuestRewards[i], _RewardAmount = _MissionRewardAmounts[Scenes.Build.QuestRewards[i]]
            }).ToArray();
            GameObject board = Scenes.Build.Go("Mission Board", panel);
            MissionSystem missionSystem = Scenes.Build.Add<MissionSystem>(board, "_MissionData", missions,
                "_MissionTypeExcluded", new[] { 0, 5, 9, 13, 14, 15, 17 },
                "_MissionProgressKeyName", "SurvivalMissionProgress", "_MissionReceivedKeyName", "SurvivalMissionReceived",
                "_MissionTypeKeyName", "SurvivalMissionType", "_LastActiveDateTimeKeyName", "SurvivalMissionLastActiveDate", "_DayToReset", 1,
                "_AudioSource", audio, "_ReceiveRewardSFX", new AudioClip("receive"));
            // MissionSlot reads missionSystem, so it is called only once the system exists. Slot 0
            // stays null, so slot n sits at index n.
            Scenes.Build.Set(missionSystem, "_MissionPanel", Enumerable.Range(0, _MissionSlots + 1).Select(i => i == 0 ? null : MissionSlot(i)).ToArray());
            MissionPanel MissionSlot(int i)
            {
                GameObject slot = Scenes.Build.Go("Mission Slot (" + i + ")", board);
                Button receive = Scenes.Build.Button("Mission Receive Button (" + i + ")", slot, missionSystem, "ReceiveReward", i);
                return new MissionPanel
                {
                    _MissionPanel = slot, _MissionSign = Scenes.Build.Image("Mission Sign (" + i + ")", slot),
                    _MissionBackgroundSign = Scenes.Build.Image("Mission Background (" + i + ")", slot),
                    _MissionNameText = Scenes.Build.Text("Mission Name Text (" + i + ")", slot),
                    _MissionDescriptionText = Scenes.Build.Text("Mission Description Text (" + i + ")", slot),
                    _MissionProgressBar = Scenes.Build.Image("Mission Progress Bar (" + i + ")", slot),
                    _MissionProgressText = Scenes.Build.Text("Mission Progress Text (" + i + ")", slot),
                    _RewardSign = Scenes.Build.Image("Mission Reward Sign (" + i + ")", slot),
                    _RewardAmountText = Scenes.Build.Text("Mission Reward Text (" + i + ")", slot),
                    _ReceiveButton = receive, _ReceiveText = Scenes.Build.Text("Mission Receive Text (" + i + ")", receive.gameObject)
                };
            }

            GameObject shop = Scenes.Build.Go("Powerup Board", panel);
            // Data covers index 0 too, the empty powerup.
            PowerupSystem powerups = Scenes.Build.Add<PowerupSystem>(shop, "_PowerupData", Enumerable.Range(0, _Powerups.Length).Select(i => new PowerupData
            {
                _PowerupSign = new Sprite(_Powerups[i]), _PowerupName = _Powerups[i], _PowerupDescription = _Powerups[i],
                _PowerupDuration = 30, _PowerupCooldown = 60, _PowerupDurability = 1, _PowerupPrice = _PowerupPrices[i], _LevelToUnlock = 1
            }).ToArray(), "_AudioSource", audio, "_SelectedColor", Color.yellow, "_NonSelectedColor", Color.white,
                "_PurchaseSFX", new AudioClip("purchase"), "_RefundSFX", new AudioClip("refund"));
            // There is no button for index 0, so Slot(0) falls back to the board and its sign and
            // texts still get a parent.
            Button[] powerupButtons = Enumerable.Range(0, _Powerups.Length)
                .Select(i => i == 0 ? null : Scenes.Build.Button("Powerup Button (" + i + ")", shop, powerups, "OnClickPowerup", i)).ToArray();
            Scenes.Build.Set(powerups, "_PowerupButton", powerupButtons);
            GameObject Slot(int i) { return powerupButtons[i] == null ? shop : powerupButtons[i].gameObject; }
            Scenes.Build.Set(powerups, "_PowerupSignImage", Enumerable.Range(0, _Powerups.Length).Select(i => Scenes.Build.Image("Powerup Sign (" + i + ")", Slot(i))).ToArray());
            Scenes.Build.Set(powerups, "_PowerupNameText", Enumerable.Range(0, _Powerups.Length).Select(i => Scenes.Build.Text("Powerup Name Text (" + i + ")", Slot(i))).ToArray());
            Scenes.Build.Set(powerups, "_PowerupPriceText", Enumerable.Range(0, _Powerups.Length).Select(i => Scenes.Build.Text("Powerup Price Text (" + i + ")", Slot(i))).ToArray());
            Scenes.Build.Set(powerups, "_PowerupPriceSign", Enumerable.Range(0, _Powerups.Length).Select(i => Scenes.Build.Image("Powerup Price Sign (" + i + ")", Slot(i))).ToArray());

            GameObject entryBoard = Scenes.Build.Go("Entry Board", panel);
            GameObject refill = Panel("Refill Entry Panel", entryBoard);
            Text entryText = Scenes.Build.Text("Entry Text", entryBoard);
            EntrySystem entries = Scenes.Build.Add<EntrySystem>(entryBoard, "_CurrentEntryKeyName", "SurvivalEntry", "_MaxEntryKeyName", "SurvivalMaxEntry",
                "_LastActiveDateTimeKeyName", "SurvivalEntryLastActiveDate", "_DayToReset", 1, "_EntryText", entryText,
                "_RefillEntryPanel", refill, "_EntryProgressBar", Scenes.Build.Image("Entry Progress Bar", entryBoard));
            Scenes.Build.Button("Refill Entry Button", refill, entries, "RefillEntry");
            Scenes.Build.Button("Refill Close Button", refill, entries, "CloseRefillEntryPanel");
            Scenes.Build.Button("Add Entry Button", entryBoard, entries, "ShowRefillEntryPanel");

            // The lock label sits on the menu panel, so it can be seen while Survival Panel is
            // off.
            SurvivalManager survival = Scenes.Build.Add<SurvivalManager>(panel, "_UI", ui, "_PowerUpSystem", powerups, "_MissionSystem", missionSystem,
                "_EntrySystem", entries, "_SurvivalLockLabel", Scenes.Build.Text("Survival Lock Label", menu, "UNLOCK AT STAGE 7").gameObject,
                "_SurvivalHighScoreText", Scenes.Build.Text("Survival Highscore Text", panel), "_EntryOwnedText", entryText,
                "_LastSaveText", Scenes.Build.Text("Last Save Text", panel), "_StartText", Scenes.Build.Text("Survival Start Text", panel));
            // One start button, shared by the survival manager and the entry system.
            Button start = Scenes.Build.Button("Survival Start Button", panel, survival, "OnStartSurvival");
            Scenes.Build.Set(survival, "_StartButton", start);
            Scenes.Build.Set(entries, "_StartButton", start);

            // On click: change panel, then the three loaders in this order. Mainmenu.Build adds
            // ShowNextFocus after them.
            Button open = Scenes.Build.Button("Survival Button", menu, ui, "ChangePanel", "Survival Panel");
            open.onClick.AddPersistentListener(survival, "LoadSurvivalSystem");
            open.onClick.AddPersistentListener(powerups, "LoadPowerupSystem");
            open.onClick.AddPersistentListener(entries, "StartEntrySystem");
            Scenes.Build.Set(survival, "_SurvivalModeButton", open);
        }

        private static void BuildData(GameObject canvas)
        {
            // FadePanel starts it at alpha 0.
            GameObject server = FadePanel("Server Connection Panel", canvas);
            Scenes.Build.Text("Server Connection Text", server);
            Scenes.Build.Go("Player Data Encoding").AddComponent<PlayerDataEncoding>();
            PlayerData data = Find<PlayerData>("Player Data");
            GameObject maintenance = Scenes.Build.Go("Maintenance Panel", canvas);
            // Maintenance Panel has no Animation, so the start-up loop never plays it off.
            Scenes.Build.Button("Leaderboard Button", maintenance, data, "PostTotalScoreToLeaderboard");
            Scenes.Build.Button("Reset Data Button", maintenance, data, "ResetAllData");
            Scenes.Build.Button("Cheat Button", maintenance, data, "Cheat");
        }
    }
}
