/*
 * Builds the tutorial map: Map.Build lays out the scene and calls PlaceRoute to put the route
 * objects on it, then the spawn points are moved, and the focus prompt prefab is made and given to
 * both WorldObjectDetector and the tutorial panel. The GameObject.Find lookups that follow depend
 * on "UI", the "Generate Point" objects and the "Controls Selection Panel" existing once Map.Build
 * returns, so that call must stay first.
 */
using UnityEngine;
using UnityEngine.UI;
using B = GameHost.Scenes.Build;

namespace GameHost.Scenes
{
    /// <summary>
    /// "MapTutorial": the campaign map with the tutorial route (the enemies, barrels, crates and
    /// chest that WorldObjectDetector finds by name, each with a model to be seen, and the boss
    /// coming in ahead of the ship, in sight), the focus image prefab, the "Tutorial Panel" and the
    /// confirm button of the controls choice, which resumes the game.
    /// </summary>
    public static class MapTutorial
    {
        /// <summary>
        /// Route layout along z: the two enemies stand at 190 and 220, the six pickups at 250 up to
        /// 400 in steps of 30, then the boss line at 430 and the finish line at 560.
        /// </summary>
        public const float FirstPromptZ = 190f, PromptSpacing = 30f, BossLineZ = 430f, FinishLineZ = 560f;

        public static void Build()
        {
            Map.Build(0, PlaceRoute);
            // Spreads the nine points evenly across x while edging them forward: point 1 goes to
            // (-60, 0, 185), point 5 to (0, 0, 205) and point 9 to (60, 0, 225).
            for (int i = 1; i <= 9; i++) GameObject.Find("Generate Point " + i).transform.localPosition = new Vector3(15 * i - 75, 0, 180 + 5 * i);
            GameObject ui = GameObject.Find("UI");
            GameController game = ui.GetComponent<GameController>();
            GameObject focus = FocusImage();
            B.Set(ui.GetComponent<WorldObjectDetector>(), "_FocusImage", focus);
            B.Button("Controls Selection Confirm Button", GameObject.Find("Controls Selection Panel"), game, "HideControlsSelectionPanel");
            BuildTutorialPanel(focus);
        }

        private static void PlaceRoute()
        {
            // Adds a "Model" child with a MeshRenderer to the given object.
            void Seen(GameObject go) { Map.Go("Model", go).AddComponent<MeshRenderer>(); }
            for (int i = 0; i < 2; i++)
            {
                GameObject enemy = Map.EnemyShip("Enemy Wave Type (Nav)", 1, 1);
                enemy.transform.position = new Vector3(45, 0, FirstPromptZ + PromptSpacing * i);
                // The same field is set on both tutorial enemies.
                enemy.GetComponent<EnemyMoving>()._IdleType = true;
            }
            string[] pickups = { "Health Barrel Size S", "Cannon Powerup Crate", "Bomb Crate", "Chest Size S", "Health Barrel Size M", "Health Barrel Size L" };
            for (int i = 0; i < pickups.Length; i++)
            {
                GameObject pickup = Map.Go(pickups[i]);
                // Pickup slots start at i + 2 because the two enemies take the first two slots;
                // pickups sit at x = -20 and the enemies at x = 45.
                Map.Pickup(pickup, -20, FirstPromptZ + PromptSpacing * (i + 2));
                Seen(pickup);
            }
            Map.Line("Boss Line", BossLineZ, true);
            Map.Line("Finish Line", FinishLineZ, false);
        }

        /// <summary>The prompt over a tutorial object: tapping it resumes the game, plays its lines and removes it.</summary>
        private static GameObject FocusImage()
        {
            return B.Prefab(() =>
            {
                GameObject focus = Map.Go("Focus Image");
                focus.AddComponent<Animator>();
                WorldObjectFollower follower = focus.AddComponent<WorldObjectFollower>();
                focus.AddComponent<Image>();
                Button button = focus.AddComponent<Button>();
                // Both handlers run on every tap, in the order they are added.
                button.onClick.AddPersistentListener(follower, "UnPauseAndDestroy");
                button.onClick.AddPersistentListener(follower, "DestroyGameObject");
                Map.Text("Focus Guide Text", focus);
                return focus;
            });
        }

        private static void BuildTutorialPanel(GameObject focus)
        {
            GameObject panel = Map.Go("Tutorial Panel");
            CanvasGroup group = panel.AddComponent<CanvasGroup>();
            // The panel starts fully transparent and lets clicks pass through to what lies behind
            // it.
            group.alpha = 0;
            group.interactable = false;
            group.blocksRaycasts = false;
            panel.AddComponent<Image>();
            DialogueManager dialogue = B.Add<DialogueManager>(panel, "_CharacterNameText", Map.Text("Tutorial Character Name Text", panel),
                "_SentenceText", Map.Text("Tutorial Sentence Text", panel));
            // Each tap on the panel moves the dialogue on to its next sentence.
            panel.AddComponent<Button>().onClick.AddPersistentListener(dialogue, "DisplayNextSentence");
            GameObject guide = B.Prefab(() =>
            {
                GameObject go = Map.Go("Tutorial Guide Panel");
                Map.Text("Tutorial Guide Description Text", go);
                return go;
            });
            // The main dialogue has 21 entries and the alert dialogue has 10.
            B.Add<Tutorial>(panel, "_MainDialogue", Lines("Tutorial", 21), "_AlertDialogue", Lines("Alert", 10), "_GuidePanel", guide, "_FocusImage", focus);
        }

        private static Dialogue Lines(string what, int count)
        {
            // Entry 0 is never filled by the loop, so its sentence stays null and its speaker
            // index stays 0.
            Dialogue d = new Dialogue { _CharacterName = new[] { "", "CAPTAIN", "SAILOR", "PIRATE" }, _Sentences = new string[count], _ChracterLine = new int[count] };
            for (int i = 1; i < count; i++)
            {
                d._Sentences[i] = what + " line " + i + ".";
                // The speaker index cycles through 2, 3, 1 for i = 1, 2, 3, which picks SAILOR,
                // PIRATE and CAPTAIN.
                d._ChracterLine[i] = i % 3 + 1;
            }
            return d;
        }
    }
}
