/*
 * Builds each battle map scene entirely in code, from an empty scene up to a wired, playable
 * level. Register hands Engine.RegisterScene one closure per stage, and each closure calls Build
 * with that stage. Build then runs the section builders in a fixed order: services, player,
 * camera, pause panel, controls, lines, sea, land, route, enemy manager, game controller,
 * obstacles and story. Later steps take objects from earlier ones, either as returned values or by
 * name through GameObject.Find, so that order is part of the contract. Components get their fields
 * as alternating name and value arguments handed to B; SetAll walks such a list itself.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using B = GameHost.Scenes.Build;

namespace GameHost.Scenes
{
    /// <summary>
    /// The battle maps "Map001".."Map016": one builder for a stage number. The ship sails north (+z)
    /// behind its target at SailSpeed; the boss line lies at BossLineZ, the finish and destination
    /// lines at FinishLineZ. Pickups, relics and a few idle enemies are placed along the route.
    /// PlayerMoving keeps up with its target at about ship speed / 2 (70% of that with no crew), so
    /// SailSpeed stays below it, or the ship falls ever further behind the target and "Game Area",
    /// where enemies and the boss spawn. EnemySpeed is the agents' own speed, which EnemyMoving
    /// uses while an enemy is ahead of the player. The sensor triggers (cannon sights, enemy target
    /// slots, ground checkers) lie on SensorLayer, which no cannonball and no other sensor touches:
    /// a ship's child triggers pass their messages to its Player or Enemy, so a ball crossing a sight
    /// would hurt the ship twice, and a sight or ball crossing a slot would mark it taken. The
    /// slots also sit above the sea, whose collider would mark them all taken.
    /// </summary>
    public static class Map
    {
        /// <summary>
        /// At SailSpeed, a body covers the 150 units to BossLineZ in about 19 s and the 600 units
        /// to FinishLineZ in 75 s. WallX puts the side walls at x = -150 and x = +150.
        /// </summary>
        public const float SailSpeed = 8f, BossLineZ = 150f, FinishLineZ = 600f, EnemySpeed = 30f, WallX = 150f;
        /// <summary>
        /// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts with the default mask also
        /// skip every sensor trigger placed on SensorLayer.
        /// </summary>
        public const int EnemyLayer = 19, EnemyBulletLayer = 17, PlayerBulletLayer = 16, SensorLayer = 2;

        public static void Register()
        {
            // Stages run from 1 to 16 inclusive, which gives exactly the scene names Map001 to
            // Map016.
            for (int stage = 1; stage <= 16; stage++)
            {
                // The for variable is a single variable shared by all iterations. Without this
                // copy, every closure would read its final value, 17, when it finally runs.
                int n = stage;
                Engine.RegisterScene(SceneName(n), () => Build(n));
            }
        }

        /// <summary>
        /// The "000" format pads the stage to three digits: 7 gives "Map007" and 16 gives "Map016".
        /// The Next Button's scene name is built the same way.
        /// </summary>
        public static string SceneName(int stage) { return "Map" + stage.ToString("000"); }

        /// <summary>Builds the map of that stage; the mode comes from the saved "PlayingMode". A route replaces the stage's own (the tutorial).</summary>
        public static void Build(int stage, System.Action route = null)
        {
            // The stage number goes on its own "Stage Data" object before anything else is
            // created.
            B.Add<StageData>(Go("Stage Data"), "_StageNumber", stage);
            // IgnoreLayerCollision changes Unity's global collision matrix, not just this scene.
            // Rebuilding a map sets the same pairs again. Enemy balls pass through enemy ships and
            // through player balls.
            Physics.IgnoreLayerCollision(EnemyBulletLayer, EnemyLayer);
            Physics.IgnoreLayerCollision(EnemyBulletLayer, PlayerBulletLayer);
            // The sensor layer is cut off from both ball layers and from itself (2 with 2). Sights
            // and slots of different ships therefore never trigger one another either.
            foreach (int layer in new[] { EnemyBulletLayer, PlayerBulletLayer, SensorLayer }) Physics.IgnoreLayerCollision(SensorLayer, layer);
            GameObject ui = Panel("UI", null, 1f);
            // The GameController is created on "UI" ahead of every other object. Its fields are
            // filled only later, by BuildGameController, once the objects they point to exist.
            GameController game = ui.AddComponent<GameController>();
            Go("EventSystem").AddComponent<EventSystem>();
            BuildServices();
            // Game Area moves toward +z at SailSpeed. Everything parented to it moves along with
            // it: the target position markers, the generate points and the boss camera position.
            GameObject gameArea = Go("Game Area");
            B.Add<AutoMoveAndRotate>(gameArea, "moveUnitsPerSecond", new Vector3(0, 0, SailSpeed));
            gameArea.AddComponent<GameArea>();
            // The Player and PlayerMoving come back through out parameters because the pause panel
            // and the on-screen controls wire their buttons to them.
            GameObject player = BuildPlayer(stage, gameArea, out Player playerScript, out PlayerMoving moving);
            GameObject cameraParent = BuildCamera(player, out GameObject mainCamera);
            PausePanel pause = BuildPausePanel(moving);
            // BuildController must run before BuildGameController. The latter looks up "Controls
            // Selection Panel" by name, and this call is what creates it.
            GameObject controller = BuildController(ui, playerScript, moving, pause, cameraParent);
            BuildLines(gameArea);
            BuildSea();
            BuildLand();
            // A supplied route replaces PlaceRoute entirely, including the Boss Line and Finish
            // Line that PlaceRoute makes through Line. A replacement route has to call Line itself
            // if it wants those triggers.
            if (route != null) route(); else PlaceRoute(stage);
            EnemyManager enemyManager = BuildEnemyManager(stage, gameArea, pause);
            BuildGameController(game, stage, ui, player, mainCamera, enemyManager, pause);
            // The manager is linked back to the game only here, after both have been created and
            // the game's own fields have been filled.
            B.Set(enemyManager, "_GameControllerScript", game);
            BuildObstacleGenerator();
            BuildStoryPanel();
            // The hide controller receives both the whole UI and the Controller object. The button
            // that switches it is created with no parent.
            HideCanvasController hide = B.Add<HideCanvasController>(Go("Hide Canvas Controller"), "_CanvasToHide", new[] { ui, controller });
            B.Button("Hide Canvas Button", null, hide, "SwitchCanvasAlpha");
            // The mode-specific setup runs last, when every object the game and pause panel refer
            // to already exists.
            MapModes.Build(game, pause);
        }

        // ---- small helpers ----

        public static GameObject Go(string name, GameObject parent = null, bool active = true) { return B.Go(name, parent, active); }

        /// <summary>
        /// The position is set as a local position. With a null parent, that is the same as the
        /// world position.
        /// </summary>
        public static GameObject At(string name, GameObject parent, float x, float y, float z)
        {
            GameObject go = Go(name, parent);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>A panel shown through its CanvasGroup alpha and faded by Fade.</summary>
        public static GameObject Panel(string name, GameObject parent, float alpha, bool active = true)
        {
            return B.Faded(Go(name, parent, active), alpha);
        }

        /// <summary>
        /// Entries are read in pairs: the field name, then its value. With 4 entries, i takes the
        /// values 0 and 2. With 5 entries, the trailing odd entry is skipped. An even-index entry
        /// that is not a string throws InvalidCastException.
        /// </summary>
        public static void SetAll(object target, params object[] fields)
        {
            for (int i = 0; i + 1 < fields.Length; i += 2) B.Set(target, (string)fields[i], fields[i + 1]);
        }

        public static Text Text(string name, GameObject parent, string text = "") { return B.Text(name, parent, text); }

        /// <summary>
        /// The center defaults to the zero vector, so the box sits on the object's origin unless an
        /// offset is given.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = center;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Gravity is tied to the opposite of kinematic. Kinematic bodies never fall, and dynamic
        /// ones do. Callers that need a dynamic body without gravity, such as the player and
        /// dropped items, switch gravity off after this call.
        /// </summary>
        public static Rigidbody Body(GameObject go, bool kinematic, float mass = 1f)
        {
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = kinematic;
            body.useGravity = !kinematic;
            body.mass = mass;
            return body;
        }

        /// <summary>A blank effect prefab that removes itself after a while.</summary>
        public static GameObject Fx(string name, float life = 2f)
        {
            // The life value goes into _TimeToDestroy. Most effects keep the 2 s default;
            // FX_Immortal passes 5.
            return B.Prefab(() =>
            {
                GameObject fx = Go(name);
                B.Add<AutoDestory>(fx, "_TimeToDestroy", life);
                return fx;
            });
        }

        /// <summary>A prefab showing a text; life 0 keeps it, otherwise it removes itself after that time.</summary>
        public static GameObject TextPrefab(string name, string text, float life = 2f)
        {
            // A life of zero or less adds no AutoDestory, so the object stays. The result labels
            // and the Level Up panel pass 0.
            return B.Prefab(() =>
            {
                GameObject go = Go(name);
                go.AddComponent<Text>().text = text;
                if (life > 0) B.Add<AutoDestory>(go, "_TimeToDestroy", life);
                return go;
            });
        }

        /// <summary>A hold button whose pointer down and up call target.method(true) and (false).</summary>
        public static void HoldButton(string name, GameObject parent, Object target, string method)
        {
            // The Button gives the usual pressed look, but its onClick gets no listener. The hold
            // behaviour comes entirely from the EventTrigger's pointer down and pointer up
            // entries.
            GameObject go = Go(name, parent);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            // Each pair is an event type and the bool argument sent to the method for that event:
            // true while pressed, false on release.
            foreach (var (id, down) in new[] { (EventTriggerType.PointerDown, true), (EventTriggerType.PointerUp, false) })
            {
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
                entry.callback.AddPersistentListener(target, method, down);
                trigger.triggers.Add(entry);
            }
        }

        // ---- services the scripts reach through Instance or by name ----

        private static void BuildServices()
        {
            // These are the scene-wide services, created without a parent. Scripts reach them
            // through Instance or by object name, so the names must stay as they are.
            Go("Player Data").AddComponent<PlayerData>();
            Go("Database").AddComponent<Database>();
            Go("Campaign").AddComponent<QuestEvent>();
            B.QuestAlertPanel(null);
            Panel("Canvas", null, 1f);
            Go("3D Canvas");
            GameObject rewards = Panel("Reward Manager", null, 1f);
            B.Add<RewardManager>(rewards, "_RewardPanel", B.RewardPanel(false), "_ShipUnlockPanel", B.RewardPanel(true));
            // The Ship Receive Panel starts at alpha 0, so it is invisible until something raises
            // its alpha.
            GameObject receive = Panel("Ship Receive Panel", null, 0f);
            Text("Ship Name Text", receive);
            Text("Ship Description Text", receive);
        }

        // ---- the player's ship ----

        private static GameObject BuildPlayer(int stage, GameObject gameArea, out Player playerScript, out PlayerMoving moving)
        {
            GameObject player = Go("Player");
            player.tag = "Player";
            // Body turns gravity on for a non-kinematic body, and this line turns it off again.
            // The ship still reacts to collisions but does not fall.
            Body(player, false).useGravity = false;
            // The hull box spans y from -3 to 27, z from -8.5 to 8.5 and x from -3 to 3 around the
            // player's origin.
            Box(player, new Vector3(6, 30, 17), false, new Vector3(0, 12, 0));
            GameObject hud = Panel("Player HUD", null, 1f);
            GameObject shipCanvas = Go("Player Ship Canvas", player);
            GameObject restore = Panel("Restore Panel", hud, 0f);
            GameObject[] checkers = new GameObject[3];
            string[] checkerNames = { "Front", "Middle", "Back" };
            for (int i = 0; i < 3; i++)
            {
                // The z position is 5 - 6i, which gives 5, -1 and -7 for Front, Middle and Back.
                // All three lie inside the hull's z range of -8.5 to 8.5.
                checkers[i] = At("Ground Checker " + checkerNames[i], player, 0, 0, 5 - 6 * i);
                checkers[i].layer = SensorLayer;
                // PositionNumber is 1, 2 or 3, matching Front, Middle and Back.
                B.Add<GroundChecker>(checkers[i], "PositionNumber", i + 1);
                Box(checkers[i], new Vector3(2, 2, 2), true);
            }
            foreach (string side in new[] { "Right", "Left" })
            {
                // Each sight sits 30 to the side with a box 50 wide. The right sight covers x from
                // 5 to 55 and the left from -55 to -5. The hull's own x range of -3 to 3 therefore
                // falls outside both.
                GameObject sight = At("Cannon Sight " + side, player, side == "Right" ? 30 : -30, 10, 0);
                sight.layer = SensorLayer;
                // "Enemy" is the same tag that EnemyShip gives every enemy root.
                B.Add<CannonSight>(sight, "_TargetTag", "Enemy");
                Box(sight, new Vector3(50, 30, 40), true);
            }
            string[] slots = { "Left", "Right", "Front", "Back" };
            // Row i puts the side slots at z = 30 - 15i, which gives 15, 0 and -15. The front and
            // back rows use x = 15i - 30, which gives -15, 0 and 15, at z 55 and z -50. That makes
            // 12 slots in all.
            for (int i = 1; i <= 3; i++)
            {
                Vector3[] at = { new Vector3(-35, 10, 30 - 15 * i), new Vector3(35, 10, 30 - 15 * i), new Vector3(15 * i - 30, 10, 55), new Vector3(15 * i - 30, 10, -50) };
                for (int s = 0; s < 4; s++)
                {
                    GameObject slot = At("Enemy Target Position " + slots[s] + " " + i, player, at[s].x, at[s].y, at[s].z);
                    slot.layer = SensorLayer;
                    slot.AddComponent<EnemyTargetPoint>();
                    // A slot's box at y 10, 10 units tall, spans y from 5 to 15. That is well
                    // clear of the sea collider's top at y -4.
                    Box(slot, new Vector3(12, 10, 12), true);
                }
            }
            // Both auras are built inactive. The freeze aura is a trigger sphere of radius 60, and
            // the fire aura below is one of radius 40.
            GameObject freeze = At("FX_Freeze Aura", player, 0, 0, 0);
            freeze.SetActive(false);
            B.Add<FreezeAura>(freeze, "_SnowFlakeFX", Fx("FX_Snow Flake"));
            freeze.AddComponent<SphereCollider>().isTrigger = true;
            freeze.GetComponent<SphereCollider>().radius = 60f;
            GameObject fire = At("FX_Fire Aura", player, 0, 0, 0);
            fire.SetActive(false);
            fire.AddComponent<FireAura>();
            fire.AddComponent<SphereCollider>().isTrigger = true;
            fire.GetComponent<SphereCollider>().radius = 40f;
            // The mega bomb is a trigger sphere that removes itself 3 s after it is spawned.
            GameObject megaBomb = B.Prefab(() =>
            {
                GameObject bomb = Go("FX_Mega Bomb");
                bomb.AddComponent<SphereCollider>().isTrigger = true;
                bomb.AddComponent<MegaBomb>();
                B.Add<AutoDestory>(bomb, "_TimeToDestroy", 3f);
                return bomb;
            });
            GameObject[] cannonballs = new GameObject[4], fireCannonballs = new GameObject[4];
            // Slot i holds a normal ball of type i + 1 (1 to 4) and a fire ball of type i + 2 (2
            // to 5). For example, slot 0 holds types 1 and 2, and slot 3 holds types 4 and 5.
            for (int i = 0; i < 4; i++)
            {
                cannonballs[i] = Cannonball("Player Cannonball " + (i + 1), i + 1, false);
                fireCannonballs[i] = Cannonball("Player Fire Cannonball " + (i + 1), i + 2, false);
            }
            GameObject radialBomb = B.Prefab(() =>
            {
                GameObject bomb = Go("Radial Bomb");
                bomb.AddComponent<SphereCollider>().isTrigger = true;
                bomb.AddComponent<RadialBomb>();
                return bomb;
            });
            // The bars are images on the Player HUD panel, not on the ship canvas, so they stay on
            // screen rather than moving with the ship.
            Image Bar(string name) { return B.Image(name, hud); }
            // The three cannon power signs are passed as GameObjects rather than Images. The
            // restore texts live on the Restore Panel, which starts at alpha 0.
            playerScript = B.Add<Player>(player,
                "_HealthPointBar", Bar("Health Point Bar"), "_HealthPointDamagedBar", Bar("Health Point Damaged Bar"),
                "_HealthPointText", Text("Health Point Text", hud), "_SailorBar", Bar("Sailor Bar"),
                "_ExplosionFX", Fx("FX_Explosion"), "_CrashFX", Fx("FX_Crash"), "_RestorePanel", restore,
                "_RestorePointText", Text("Restore Point Text", restore),
                "_SailorIncreaseAlertPanel", TextPrefab("Sailor Increase Alert", ""), "_SailorDecreaseAlertPanel", TextPrefab("Sailor Decrease Alert", ""),
                "_CannonBuff", Fx("FX_Cannon Buff"),
                "_CannonPowerSign1", Bar("Cannon Power Sign 1").gameObject, "_CannonPowerSign2", Bar("Cannon Power Sign 2").gameObject,
                "_CannonPowerSign3", Bar("Cannon Power Sign 3").gameObject,
                "_GroundCheckerFront", checkers[0], "_GroundCheckerMiddle", checkers[1], "_GroundCheckerBack", checkers[2],
                "_FreezeAura", freeze, "_FireAura", fire, "_MegaBomb", megaBomb, "_Barrier", Fx("FX_Barrier"), "_SharkBlock", Fx("FX_Shark Block"),
                "_ImmortalMaterial", new Material("Immortal"), "_GhostMaterial", new Material("Ghost"),
                "_ImmortalFX", Fx("FX_Immortal", 5f), "_GhostFX", Fx("FX_Ghost"),
                "_PlayerShipCanvas", shipCanvas, "_DamageText", TextPrefab("Damage Text", ""));
            // PlayerMoving is added here, but its fields are filled only at the end of this
            // method, after the target, the markers and the raycast controller exist.
            moving = player.AddComponent<PlayerMoving>();
            B.Add<PlayerCannonController>(player, "_Cannonball", cannonballs, "_FireCannonball", fireCannonballs,
                "_RadialBomb", radialBomb, "_CannonSmoke", Fx("FX_Cannon Smoke"));
            GameObject ship = Go("Player Ship", player);
            Animator shipAnimator = ship.AddComponent<Animator>();
            B.Add<PlayerShipManager>(ship, "_ShipShadow", Go("Ship Shadow", ship));

            // Player Target is a root object moving at SailSpeed, the same pace as Game Area. Both
            // therefore keep whatever z gap they start with.
            GameObject target = Go("Player Target");
            B.Add<AutoMoveAndRotate>(target, "moveUnitsPerSecond", new Vector3(0, 0, SailSpeed));
            GameObject marker = Go("Player Target Marker", target);
            Animator markerAnimator = marker.AddComponent<Animator>();
            B.Add<PlayerTarget>(target, "_PlayerTarget", marker);
            // The RaycastController sits on its own object and only gets the marker's Animator.
            RaycastController raycast = B.Add<RaycastController>(Go("Raycast Controller"), "_PlayerTargetAnimator", markerAnimator);

            GameObject[] markers = new GameObject[4];
            // The markers are children of Game Area, placed relative to its moving origin. Left
            // and Right are 60 to each side and 30 ahead, Forward is 60 ahead, and Backward is 30
            // behind.
            Vector3[] markerAt = { new Vector3(-60, 0, 30), new Vector3(60, 0, 30), new Vector3(0, 0, 60), new Vector3(0, 0, -30) };
            string[] markerNames = { "Left", "Right", "Forward", "Backward" };
            for (int i = 0; i < 4; i++) markers[i] = At("Target Position " + markerNames[i], gameArea, markerAt[i].x, markerAt[i].y, markerAt[i].z);
            B.Set(moving, "_RaycastController", raycast);
            B.Set(moving, "_TargetPositionLeft", markers[0]);
            B.Set(moving, "_TargetPositionRight", markers[1]);
            B.Set(moving, "_TargetPositionForward", markers[2]);
            B.Set(moving, "_TargetPositionBackward", markers[3]);
            moving._PlayerTarget = target;
            moving._PlayerShipAnimator = shipAnimator;
            return player;
        }

        /// <summary>
        /// The enemy flag chooses the tag, the layer and the script together. The layer decides
        /// which IgnoreLayerCollision pairs from Build apply to the ball.
        /// </summary>
        private static GameObject Cannonball(string name, int type, bool enemy, int specialType = 0)
        {
            return B.Prefab(() =>
            {
                GameObject ball = Go(name);
                ball.tag = enemy ? "EnemyCannonball" : "PlayerCannonball";
                ball.layer = enemy ? EnemyBulletLayer : PlayerBulletLayer;
                // Each ball is a dynamic body of mass 3 with gravity on, and it removes itself
                // after 5 s.
                Body(ball, false, 3f);
                ball.AddComponent<SphereCollider>();
                // Only enemy balls carry a special type. Each call makes its own explosion and
                // splash prefabs for that ball.
                if (enemy) B.Add<EnemyCannonball>(ball, "_Type", type, "_SpecialType", specialType, "_ExplosionFX", Fx("FX_Explosion"), "_WaterSplashFX", Splash());
                else B.Add<PlayerCannonball>(ball, "_Type", type, "_ExplosionFX", Fx("FX_Explosion"), "_WaterSplashFX", Splash());
                B.Add<AutoDestory>(ball, "_TimeToDestroy", 5f);
                return ball;
            });
        }

        private static GameObject Splash()
        {
            return B.Prefab(() => { GameObject go = Go("FX_Water Splash"); go.AddComponent<WaterSplashFX>(); return go; });
        }

        // ---- camera ----

        private static GameObject BuildCamera(GameObject player, out GameObject mainCamera)
        {
            // The parent starts at (0, 40, -50) with a 35° pitch. That is the same offset and
            // pitch as the Middle view. The parent itself is a root object, not a child of the
            // player.
            GameObject parent = At("Main Camera Parent", null, 0, 40, -50);
            mainCamera = Go("Main Camera", parent);
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<Animator>();
            mainCamera.AddComponent<Blur>();
            // The views are children of the player, so they move with the ship. Each one is
            // pitched around x only, with no yaw.
            Transform View(string name, float x, float y, float z, float pitch)
            {
                GameObject view = At(name, player, x, y, z);
                view.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
                return view.transform;
            }
            parent.transform.rotation = Quaternion.Euler(35, 0, 0);
            // Near is identical to Middle, and Left and Right shift it 20 units sideways. Far is
            // 50 higher and 50 further back with a 40° pitch. Victory sits 40 in front of the
            // ship, 20 up, with a 10° pitch.
            B.Add<CameraPositionControl>(parent,
                "_MiddlePosition", View("Camera Middle Position", 0, 40, -50, 35), "_LeftPosition", View("Camera Left Position", -20, 40, -50, 35),
                "_RightPosition", View("Camera Right Position", 20, 40, -50, 35), "_NearViewPosition", View("Camera Near Position", 0, 40, -50, 35),
                "_FarViewPosition", View("Camera Far Position", 0, 90, -100, 40), "_VictoryPosition", View("Camera Victory Position", 0, 20, 40, 10));
            return parent;
        }

        // ---- pause, controls and HUD ----

        private static PausePanel BuildPausePanel(PlayerMoving moving)
        {
            // The Pause Panel is a root object with its own Animator. Its loading panel is
            // assigned directly as a field.
            GameObject panel = Go("Pause Panel");
            panel.AddComponent<Animator>();
            PausePanel pause = panel.AddComponent<PausePanel>();
            pause._LoadingPanel = B.LoadingPanel();
            B.Button("Resume Button", panel, pause, "ResumeButtonOnClick");
            B.Set(pause, "_RestartButton", B.Button("Restart Button", panel, pause, "RestartScene"));
            // The Leave button sends the scene name "Mainmenu" as its argument.
            B.Set(pause, "_LeaveButton", B.Button("Leave Button", panel, pause, "ChangeScene", "Mainmenu"));
            // These two buttons call SetControlType with 1 and 2. The Controls Selection Panel
            // gets a second pair making the same calls, and each of the four buttons is kept in
            // its own field on PlayerMoving.
            B.Set(moving, "_ControlsOptionButton1", B.Button("Controls Option Button 1", panel, moving, "SetControlType", 1));
            B.Set(moving, "_ControlsOptionButton2", B.Button("Controls Option Button 2", panel, moving, "SetControlType", 2));
            return pause;
        }

        private static GameObject BuildController(GameObject ui, Player player, PlayerMoving moving, PausePanel pause, GameObject cameraParent)
        {
            // The Controller is a child of UI with its own CanvasGroup, and the Hide Canvas
            // Controller is also given it.
            GameObject controller = Go("Controller", ui);
            controller.AddComponent<CanvasGroup>();
            controller.AddComponent<Controller>();
            B.Button("Pause Button", controller, pause, "PauseButtonOnClick");
            B.Button("Camera Button", controller, cameraParent.GetComponent<CameraPositionControl>(), "OnCameraButtonClick");
            HoldButton("Moving Button Left", controller, moving, "OnButtonLeftClick");
            HoldButton("Moving Button Right", controller, moving, "OnButtonRightClick");
            // GameObject.Find searches active objects by name. It returns the buttons HoldButton
            // has just created, which are active.
            B.Set(moving, "_MovingButtonLeft", GameObject.Find("Moving Button Left").GetComponent<Button>());
            B.Set(moving, "_MovingButtonRight", GameObject.Find("Moving Button Right").GetComponent<Button>());
            // The skill buttons use slots 1, 2 and 3. Each button's click calls OnClickPowerup on
            // the PowerupButton added to that same button.
            for (int i = 1; i <= 3; i++)
            {
                GameObject skill = Go("Skill Button " + i, controller);
                skill.AddComponent<Image>();
                PowerupButton powerup = B.Add<PowerupButton>(skill, "_Player", player, "_AbilitySlot", i);
                skill.AddComponent<Button>().onClick.AddPersistentListener(powerup, "OnClickPowerup");
            }
            GameObject selection = Go("Controls Selection Panel", ui);
            // The selection panel is a child of UI, and its Animator gets PanelOn set to false at
            // build time.
            selection.AddComponent<Animator>().SetBool("PanelOn", false);
            B.Set(moving, "_ControlsSelectionOptionButton1", B.Button("Controls Selection Option Button 1", selection, moving, "SetControlType", 1));
            B.Set(moving, "_ControlsSelectionOptionButton2", B.Button("Controls Selection Option Button 2", selection, moving, "SetControlType", 2));
            return controller;
        }

        // ---- route ----

        public static GameObject Line(string name, float z, bool bossLine)
        {
            // The trigger box is 3000 wide, covering x from -1500 to 1500, far past the walls at
            // ±150. It is only 4 deep, so a ship crossing the line's z is caught wherever it is
            // across the route.
            GameObject line = At(name, null, 0, 0, z);
            line.AddComponent<AudioSource>();
            // A boss line and a finish line differ only in the _IsBossLine flag. Both get the
            // "Boss Coming" clip and an AudioSource.
            B.Add<FinishLine>(line, "_BossComing", new AudioClip("Boss Coming"), "_IsBossLine", bossLine);
            Box(line, new Vector3(3000, 60, 4), true);
            return line;
        }

        private static void BuildLines(GameObject gameArea)
        {
            // The Destination Line has no collider and no script. It is only a position at
            // FinishLineZ.
            At("Destination Line", null, 0, 0, FinishLineZ);
            // The boss camera position is a child of Game Area, 60 up and 80 ahead of its origin.
            // A yaw of 180° turns it to look back toward -z, pitched 30° down.
            At("Boss Camera Position", gameArea, 0, 60, 80).transform.rotation = Quaternion.Euler(30, 180, 0);
        }

        private static void BuildSea()
        {
            // The sea is centred at z 300 with a length of 2400, so it spans z from -900 to 1500.
            // Its 2-unit thickness at y -5 puts its top at y -4.
            GameObject sea = At("Sea", null, 0, -5, FinishLineZ / 2);
            // The project must define layers named "Plane" and "Land". NameToLayer returns -1 for
            // a name that does not exist.
            sea.layer = LayerMask.NameToLayer("Plane");
            sea.tag = "Plane";
            Box(sea, new Vector3(4000, 2, FinishLineZ * 4));
        }

        /// <summary>
        /// The level's ground: a wall along each side of the mission area, and a shore (land layer,
        /// tagged "MainEnvironment") right of the route before the boss line, with a rickety dock reaching out toward it.
        /// </summary>
        private static void BuildLand()
        {
            foreach (int side in new[] { -1, 1 })
            {
                // Each wall is 4 thick, so the inner faces are at x -148 and 148. Walls and sea
                // share the same 2400-unit length.
                GameObject wall = At(side < 0 ? "Wall Left" : "Wall Right", null, side * WallX, 0, FinishLineZ / 2);
                wall.tag = "Wall";
                Box(wall, new Vector3(4, 60, FinishLineZ * 4));
            }
            // The shore box spans x from 70 to 150 and z from 40 to 150, so it ends at BossLineZ.
            // The dock spans x from 62 to 70, meeting the shore's inner edge.
            GameObject shore = At("Shore", null, 110, 0, 95);
            Box(shore, new Vector3(80, 10, 110));
            GameObject dock = At("Rickety Dock", null, 66, 0, 100);
            Box(dock, new Vector3(8, 6, 8));
            foreach (GameObject land in new[] { shore, dock })
            {
                land.tag = "MainEnvironment";
                land.layer = LayerMask.NameToLayer("Land");
            }
        }

        /// <summary>Pickups, relics and the idle enemies placed along the route of the stage.</summary>
        private static void PlaceRoute(int stage)
        {
            // The four pickups sit on the route's centre line at z 50, 80, 100 and 130. Pickup
            // chooses each one's script from its name.
            Pickup(Go("Cannon Powerup Crate"), 0, 50);
            Pickup(Go("Bomb Crate"), 0, 80);
            Pickup(Go("Health Barrel Size S"), 0, 100);
            Pickup(Go("Chest Size S"), 0, 130);
            for (int k = 0; k < 3; k++)
            {
                // Relics alternate sides with x -80, 80, -80 and sit at z 150, 300 and 450.
                GameObject relic = At("Relic " + (k + 1), null, k == 1 ? 80 : -80, 0, 150 + 150 * k);
                Box(relic, new Vector3(6, 6, 6));
                // RelicNo is stage*3 - 2 + k, giving each stage three numbers of its own: stage 1
                // gets 1 to 3, and stage 16 gets 46 to 48.
                B.Add<Relic>(relic, "RelicNo", stage * 3 - 2 + k, "_CollectEffect", Fx("FX_Relic Collect"));
            }
            // Integer division sets the pirate count: 2 for stages 1 to 3, 3 for stages 4 to 7,
            // and 6 for stage 16.
            for (int i = 1; i <= 2 + stage / 4; i++)
            {
                GameObject pirate = EnemyShip("Enemy Pirate " + i, 1, 1);
                // Odd-numbered pirates go to x -60 and even-numbered ones to x 60. Their z is 120
                // + 150(i - 1), so the first three sit at 120, 270 and 420.
                pirate.transform.position = new Vector3(i % 2 == 0 ? 60 : -60, 0, 120 + 150 * (i - 1));
                pirate.GetComponent<EnemyMoving>()._IdleType = true;
            }
            // The lone civilian (type 0, ship type 0) waits at x 70, z 170, and is idle like the
            // pirates.
            GameObject civilian = EnemyShip("Enemy Civilian 1", 0, 0);
            civilian.transform.position = new Vector3(70, 0, 170);
            civilian.GetComponent<EnemyMoving>()._IdleType = true;
            // Only this path creates the two trigger lines, at BossLineZ 150 and FinishLineZ 600.
            Line("Boss Line", BossLineZ, true);
            Line("Finish Line", FinishLineZ, false);
        }

        public static void Pickup(GameObject go, float x, float z)
        {
            go.transform.position = new Vector3(x, 0, z);
            Box(go, new Vector3(8, 8, 8));
            // The object's name alone chooses the script, so callers must use one of these exact
            // names. Any other name falls through to a health barrel.
            switch (go.name)
            {
                case "Cannon Powerup Crate": B.Add<PowerUpCrate>(go, "_CollectFX", Fx("FX_Powerup Collect")); break;
                case "Bomb Crate": B.Add<BombCrate>(go, "_ExplosionFX", Fx("FX_Explosion"), "_GoldDrop", GoldDrop()); break;
                case "Chest Size S": go.tag = "EnemyChest"; B.Add<Chest>(go, "_ExplosionFX", Fx("FX_Explosion"), "_GoldDrop", GoldDrop()); break;
                // The pack type comes from the last letter of the name: S gives 1, M gives 2, and
                // anything else gives 3. For example, "Health Barrel Size L" gets 3.
                default: B.Add<HealthBarrel>(go, "_HPRestoreFX", Fx("FX_HP Restore"), "_PackType", go.name.EndsWith("S") ? 1 : go.name.EndsWith("M") ? 2 : 3); break;
            }
        }

        public static GameObject GoldDrop()
        {
            // Every call builds a separate gold drop prefab with its own collect effect and sound.
            return B.Prefab(() =>
            {
                GameObject gold = Go("Gold Drop");
                gold.AddComponent<AudioSource>();
                B.Add<GoldDrop>(gold, "_CollectFX", Fx("FX_Gold Collect"), "_CollectSFX", new AudioClip("Gold"));
                return gold;
            });
        }

        private static GameObject ItemDrop()
        {
            return B.Prefab(() =>
            {
                GameObject item = Go("Item");
                item.AddComponent<AudioSource>();
                // The dropped item is a dynamic body with gravity switched off, and it has a
                // 4-unit box collider.
                Body(item, false).useGravity = false;
                Box(item, new Vector3(4, 4, 4));
                Go("Item Model", item);
                // Only the five chest models get an Animator. Gold and Diamond are plain
                // MeshRenderer objects.
                GameObject Model(string name, bool chest)
                {
                    GameObject model = Go(name);
                    model.AddComponent<MeshRenderer>();
                    if (chest) model.AddComponent<Animator>();
                    return model;
                }
                B.Add<Item>(item, "_Gold", Model("Gold", false), "_Diamond", Model("Diamond", false),
                    "_WoodenChest", Model("Wooden Chest", true), "_BronzeChest", Model("Bronze Chest", true), "_SilverChest", Model("Silver Chest", true),
                    "_GoldenChest", Model("Golden Chest", true), "_BlackChest", Model("Black Chest", true), "_CollectEffect", Fx("FX_Item Collect"),
                    "_GoldCollectSFX", new AudioClip("Gold"), "_DiamondCollectSFX", new AudioClip("Diamond"),
                    "_ChestDropSFX", new AudioClip("Chest Drop"), "_ChestCollectSFX", new AudioClip("Chest Collect"));
                return item;
            });
        }

        // ---- enemies ----

        /// <summary>
        /// An enemy ship (tag "Enemy"): type 0 civilian, 1 pirate, 2 mutineer, 3 boss, with its hull
        /// holder "Enemy Ship", cannon sights, health and capture canvas.
        /// </summary>
        public static GameObject EnemyShip(string name, int type, int shipType)
        {
            // The enemy's tag "Enemy" matches the player sights' _TargetTag. Its layer is the one
            // that enemy balls ignore.
            GameObject enemy = Go(name);
            enemy.tag = "Enemy";
            enemy.layer = EnemyLayer;
            // The body is kinematic, so it has no gravity. Movement comes from the NavMeshAgent
            // added below at EnemySpeed.
            Body(enemy, true);
            Box(enemy, new Vector3(15, 25, 35), false, new Vector3(0, 12, 0));
            enemy.AddComponent<NavMeshAgent>().speed = EnemySpeed;
            GameObject ship = Go("Enemy Ship", enemy);
            ship.AddComponent<Animator>();
            B.Add<EnemyShipManager>(ship, "_Enemy", enemy, "_ShipType", shipType);
            // The enemy's sights use the same offsets and sizes as the player's, and they sit on
            // SensorLayer for the same reason.
            foreach (string side in new[] { "Right", "Left" })
            {
                GameObject sight = At("Cannon Sight " + side, enemy, side == "Right" ? 30 : -30, 10, 0);
                sight.layer = SensorLayer;
                sight.AddComponent<CannonSight>();
                Box(sight, new Vector3(50, 30, 40), true);
            }
            GameObject canvas = Go("Enemy Canvas", enemy);
            // The enemy canvas and the capture panel start at alpha 0. The capture radius object
            // starts inactive.
            canvas.AddComponent<CanvasGroup>().alpha = 0;
            GameObject hp = Go("Health Point Panel", canvas);
            hp.AddComponent<CanvasGroup>();
            GameObject capture = Go("Capture Panel", canvas);
            capture.AddComponent<CanvasGroup>().alpha = 0;
            capture.AddComponent<Animator>();
            capture.AddComponent<AudioSource>();
            Go("Minimap Sign Canvas", enemy);
            B.Add<Enemy>(enemy, "_Type", type, "_ExplosionFX", Fx("FX_Explosion"), "_Item", ItemDrop(), "_GoldDrop", GoldDrop(),
                "_EnemyCanvas", canvas, "_DamageText", TextPrefab("Enemy Damage Text", ""), "_HealthPointPanel", hp,
                "_HealthPointBar", B.Image("Enemy Health Point Bar", hp), "_HealthPointFollowBar", B.Image("Enemy Health Point Follow Bar", hp),
                "_HealthPointText", Text("Enemy Health Point Text", hp), "_CapturePanel", capture,
                "_CaptureBar", B.Image("Capture Bar", capture), "_CaptureStatusText", Text("Capture Status Text", capture, "CAPTURE"),
                "_CaptureRadius", Go("Capture Radius", enemy, false), "_CaptureSuccessSFX", new AudioClip("Capture"));
            enemy.AddComponent<EnemyMoving>();
            // The array is indexed from 1: slot i holds a special ball with special type i, and
            // slot 0 stays null.
            GameObject[] special = new GameObject[6];
            for (int i = 1; i <= 5; i++) special[i] = Cannonball("Enemy Special Cannonball " + i, 1, true, i);
            B.Add<EnemyCannonController>(enemy, "_EnemyCannonball", Cannonball("Enemy Cannonball", 1, true),
                "_EnemyCannonball2", Cannonball("Enemy Cannonball 2", 2, true), "_EnemyCannonBomb", Cannonball("Enemy Cannon Bomb", 2, true, 2),
                "_EnemyCannonShark", Cannonball("Enemy Cannon Shark", 1, true), "_SpecialCannonball", special, "_CannonSmoke", Fx("FX_Cannon Smoke"));
            // There are 17 sail materials, named "Sail 0" through "Sail 16".
            Material[] sails = new Material[17];
            for (int i = 0; i < sails.Length; i++) sails[i] = new Material("Sail " + i);
            B.Add<SailManager>(enemy, "_SailColor", sails);
            return enemy;
        }

        private static EnemyManager BuildEnemyManager(int stage, GameObject gameArea, PausePanel pause)
        {
            // The points are indexed from 1: at[0] is only a placeholder, and points[0] stays
            // null. The nine points are children of Game Area, so they advance with it.
            GameObject[] points = new GameObject[10];
            Vector3[] at = { default, new Vector3(-120, 0, 150), new Vector3(120, 0, 150), new Vector3(-150, 0, 60), new Vector3(150, 0, 60),
                new Vector3(-100, 0, 250), new Vector3(100, 0, 250), new Vector3(0, 0, 300), new Vector3(-200, 0, -50), new Vector3(200, 0, -50) };
            for (int i = 1; i <= 9; i++)
            {
                points[i] = At("Generate Point " + i, gameArea, at[i].x, at[i].y, at[i].z);
                points[i].AddComponent<GeneratePoint>();
                Box(points[i], new Vector3(20, 20, 20), true);
            }
            int[] amounts = new int[17];
            // Amounts are indexed by stage as 10 + stage, giving 11 for stage 1 and 26 for stage
            // 16. Index 0 stays 0.
            for (int i = 1; i <= 16; i++) amounts[i] = 10 + i;
            // Each enemy kind is a prefab wrapping EnemyShip with a type and ship type: wave (1,
            // 1), wild (2, 2), boss (3, 3) and outsource (0, 0).
            GameObject Prefab(string name, int type, int shipType) { return B.Prefab(() => EnemyShip(name, type, shipType)); }
            return B.Add<EnemyManager>(Go("Enemy Manager"), "_PausePanelScript", pause,
                "_EnemyWaveType", Prefab("Enemy Wave Type (Nav)", 1, 1), "_EnemyWildType", Prefab("Enemy Wild Type (Nav)", 2, 2),
                "_EnemyBossType", Prefab("Enemy Boss Type (Nav)", 3, 3), "_EnemyOutSource", Prefab("Enemy Outsource Type (Nav)", 0, 0),
                "_GeneratePoint", points, "_EnemyAmountInStage", amounts);
        }

        // ---- game controller, HUD and result screens ----

        /// <summary>Wires the GameController made first on "UI" (its Awake sets the mode flags the others read).</summary>
        private static void BuildGameController(GameController game, int stage, GameObject ui, GameObject player, GameObject mainCamera,
            EnemyManager enemyManager, PausePanel pause)
        {
            // The HUD and Start Panel are children of UI, so hiding the UI hides them too.
            GameObject hud = Go("HUD", ui);
            GameObject start = Go("Start Panel", ui);
            Text("Start Mode Text", start);
            Text("Start Stage Info Text", start);
            GameObject gold = Go("Gold Sign Image", hud);
            gold.AddComponent<Animation>();
            GameObject diamond = Go("Diamond Sign Image", hud);
            diamond.AddComponent<Animation>();
            GameObject alerts = Go("Alert Canvas", ui);
            alerts.AddComponent<CanvasGroup>();
            // All four alert panels start at alpha 0 inside the Alert Canvas.
            GameObject alert = Panel("Alert Panel", alerts, 0f), boss = Panel("Boss Alert Panel", alerts, 0f), wave = Panel("Wave Alert Panel", alerts, 0f);
            GameObject relicFound = Panel("Found Relic Panel", alerts, 0f);
            GameObject bossBar = Panel("Boss HealthPoint Bar", hud, 0f);
            B.Image("Boss HealthPoint Progress Bar", bossBar);
            B.Image("Boss HealthPoint Progress Follow Bar", bossBar);
            Text("Boss HP Text", bossBar);
            Go("Player Compass", hud).AddComponent<Compass>();

            GameObject result = Panel("Result Canvas", null, 0f);
            // The Result Panel starts inactive inside the Result Canvas, which starts at alpha 0.
            GameObject panel1 = Go("Result Panel", result, false);
            panel1.AddComponent<CanvasGroup>();
            panel1.AddComponent<Fade>();
            panel1.AddComponent<AudioSource>();
            GameObject levelPanel = Go("Level Result Panel", panel1);
            B.Add<LevelSystem>(levelPanel, "_LevelText", Text("Level Text", levelPanel), "_PlayerExperienceBar", B.Image("Experience Bar", levelPanel),
                "_RecievedExperienceText", Text("Recieved Experience Text", levelPanel), "_CurrentExperienceText", Text("Current Experience Text", levelPanel),
                "_LevelUpPanel", TextPrefab("Level Up Panel", "LEVEL UP", 0f));
            GameObject panel2 = Go("Campaign Result Panel 2", result, false);
            // Stars and relic signs are indexed from 1 to 3, and slot 0 of each array stays null.
            Image[] stars = new Image[4], relics = new Image[4];
            for (int i = 1; i <= 3; i++)
            {
                stars[i] = B.Image("Score Star " + i, panel2);
                relics[i] = B.Image("Relic Sign " + i, panel2);
            }
            // The clear panels are inactive children of the second campaign result panel.
            GameObject Clear(string name) { return Go(name, panel2, false); }
            GameObject buttons = Go("Campaign Buttom Panel", result, false);
            // Next leads to the following stage's scene, for example 5 to "Map006". Stage 16 leads
            // to "Mainmenu" instead.
            string next = stage < 16 ? SceneName(stage + 1) : "Mainmenu";
            GameObject nextButton = B.Button("Next Button", buttons, pause, "ChangeScene", next).gameObject;
            GameObject retryButton = B.Button("Retry Button", buttons, pause, "RestartScene").gameObject;
            Button menuButton = B.Button("Menu Button", buttons, pause, "ChangeScene", "Mainmenu");
            Button treasureButton = B.Button("Treasure Button", buttons, pause, "ChangeScene", "Treasure");
            GameObject survival = Go("Survival Result Panel", result, false);
            survival.AddComponent<Animator>();
            GameObject wanted = Go("Wanted Result Panel", result, false);

            // "Controls Selection Panel" is found by name here, so BuildController must already
            // have run. Relic signs are told to show white for collected and black for not
            // collected.
            SetAll(game,
                "_EnemyManager", enemyManager, "_Player", player, "_MainCamera", mainCamera, "_UI", ui,
                "_ControlsSeletionPanel", GameObject.Find("Controls Selection Panel"),
                "_PlayerLevelText", Text("Player Level Text", hud), "_PlayerNameText", Text("Player Name Text", hud),
                "_GoldSignImage", gold, "_GoldCollectedText", Text("Gold Collected Text", hud, "0"),
                "_DiamondSignImage", diamond, "_DiamondCollectedText", Text("Diamond Collected Text", hud, "0"),
                "_ScoreHeadText", Text("Score Head Text", hud, "SCORE"), "_ScoreText", Text("Score Text", hud, "0"),
                "_DestinationSign", Go("Destination Sign", hud), "_AlertCanvas", alerts,
                "_ScoreStarSign", stars, "_ResultScoreText", Text("Result Score Text", panel2), "_StageInfo", Text("Stage Info Text", hud),
                "_StageProgressBar", B.Image("Stage Progress Bar", hud),
                "_VictoryLabel", TextPrefab("Victory Label", "VICTORY", 0f), "_DefeatLabel", TextPrefab("Defeat Label", "DEFEAT", 0f),
                "_MissionFailedLabel", TextPrefab("Mission Failed Label", "MISSION FAILED", 0f),
                "_LevelResultPanel", levelPanel, "_ResultCanvas", result, "_CamapaignResultPanel1", panel1, "_CampaignResultPanel2", panel2,
                "_CampaignButtomPanel", buttons, "_CampaignNextButton", nextButton, "_CampaignRetryButton", retryButton,
                "_SurvivalResultPanel", survival, "_SurvivalHighScoreText", Text("Survival High Score Text", survival),
                "_SurvivalNewScoreText", Text("Survival New Score Text", survival), "_SurvivalWaveClearedText", Text("Survival Wave Cleared Text", survival),
                "_WantedResultPanel", wanted,
                "_FoundRelicPanel", relicFound, "_FoundRelicText", Text("Found Relic Text", relicFound),
                "_AlertPanel", alert, "_AlertText", Text("Alert Text", alert), "_BossAlertPanel", boss, "_BossAlertText", Text("Boss Alert Text", boss),
                "_WaveAlertPanel", wave, "_WaveAlertText", Text("Wave Alert Text", wave),
                "_EnemyDestroyedProgressBar", B.Image("Enemy Destroyed Progress Bar", panel2), "_EnemyDestroyedText", Text("Enemy Destroyed Text", panel2),
                "_EnemyDestroyRewardText", Text("Enemy Destroy Reward Text", panel2), "_EnemyDestroyProgressText", Text("Enemy Destroy Progress Text", panel2),
                "_EnemyDestroyClearPanel", Clear("Enemy Destroy Clear Panel"),
                "_HealthPointLeftProgressBar", B.Image("Health Point Left Progress Bar", panel2), "_HealthPointLeftText", Text("Health Point Left Text", panel2),
                "_HealthPointLeftRewardText", Text("Health Point Left Reward Text", panel2), "_HealthPointLeftProgressText", Text("Health Point Left Progress Text", panel2),
                "_HealthPointLeftClearPanel", Clear("Health Point Left Clear Panel"),
                "_Relic", relics, "_RelicCollected", Color.white, "_RelicNotCollected", Color.black);
            // The bonus button has two listeners: one calls ReceiveWatchAdBonus on the game, and
            // the other deactivates the button itself.
            Button bonus = B.Button("Bonus Button", buttons, game, "ReceiveWatchAdBonus");
            bonus.onClick.AddPersistentListener(bonus.gameObject, "SetActive", false);
            // The Restart and Next button components are fetched from the GameObjects created
            // above, so both panels act on the same buttons.
            B.Add<ResultPanel>(panel1, "_GameControllerScript", game, "_EnemyManagerScript", enemyManager,
                "_ScoreText", Text("Result Panel Score Text", panel1), "_LevelResultPanel", levelPanel, "_LevelText", Text("Result Level Text", panel1),
                "_CurrentEXP", Text("Current EXP Text", panel1), "_EXPCollected", Text("EXP Collected Text", panel1),
                "_GoldText", Text("Total Gold Text", panel1), "_GoldCollected", Text("Result Gold Collected Text", panel1),
                "_DiamondText", Text("Total Diamond Text", panel1), "_DiamondCollected", Text("Result Diamond Collected Text", panel1),
                "_MainmenuButton", menuButton, "_RestartButton", retryButton.GetComponent<Button>(),
                "_NextButton", nextButton.GetComponent<Button>(), "_TreasureButton", treasureButton, "_StarUnlockedSound", new AudioClip("Star"));
            // The WorldObjectDetector goes on UI with the main camera's Camera component and a
            // "Focus Image" prefab.
            B.Add<WorldObjectDetector>(ui, "_MainCamera", mainCamera.GetComponent<Camera>(), "_FocusImage", TextPrefab("Focus Image", ""));
        }

        private static void BuildObstacleGenerator()
        {
            // The barrel prefab names end in S, M and L, so Pickup's name switch gives them pack
            // types 1, 2 and 3. Pickup also places them at x 0, z 0.
            GameObject Barrel(string size) { return B.Prefab(() => { GameObject go = Go("Health Barrel Size " + size); Pickup(go, 0, 0); return go; }); }
            GameObject Crate(string name) { return B.Prefab(() => { GameObject go = Go(name); Pickup(go, 0, 0); return go; }); }
            // The shark is a trigger sphere of radius 3 carrying the Shark script.
            GameObject shark = B.Prefab(() =>
            {
                GameObject go = Go("Shark");
                go.AddComponent<SphereCollider>().isTrigger = true;
                go.GetComponent<SphereCollider>().radius = 3f;
                go.AddComponent<Shark>();
                return go;
            });
            B.Add<ObstacleGenerator>(Go("Obstacle Generator"), "_BombCrate", Crate("Bomb Crate"), "_CannonPowerupCrate", Crate("Cannon Powerup Crate"),
                "_SharkSpawn", shark, "_HealthBarrelSizeS", Barrel("S"), "_HealthBarrelSizeM", Barrel("M"), "_HealthBarrelSizeL", Barrel("L"));
        }

        private static void BuildStoryPanel()
        {
            // The story panel is created with no parent.
            GameObject story = Go("Story Panel");
            CanvasGroup group = story.AddComponent<CanvasGroup>();
            group.alpha = 0;
            // With interactable and blocksRaycasts off and alpha 0, the panel is invisible and
            // lets clicks through to the controls beneath it.
            group.interactable = false;
            group.blocksRaycasts = false;
            story.AddComponent<Image>();
            DialogueManager dialogue = B.Add<DialogueManager>(story, "_CharacterNameText", Text("Character Name Text", story),
                "_SentenceText", Text("Sentence Text", story));
            // The whole panel is a button, and each click calls DisplayNextSentence.
            story.AddComponent<Button>().onClick.AddPersistentListener(dialogue, "DisplayNextSentence");
            // Each dialogue has three sentences, the first of them empty. _ChracterLine holds one
            // entry per sentence, each an index into the two character names: 0, 0, then 1.
            Dialogue Lines(string what)
            {
                return new Dialogue
                {
                    _CharacterName = new[] { "CAPTAIN", "PIRATE" },
                    _Sentences = new[] { "", what + " first line.", what + " second line." },
                    _ChracterLine = new[] { 0, 0, 1 },
                };
            }
            // The start, meet-boss and win-boss dialogues differ only in the words prefixed to
            // their two lines.
            B.Add<StoryController>(story, "_StartDialogue", Lines("Start"), "_MeetBossDialogue", Lines("Meet boss"), "_WinBossDialogue", Lines("Win boss"));
        }
    }
}
