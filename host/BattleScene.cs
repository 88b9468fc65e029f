/*
 * Builds a battle scene in code. Build creates the shared objects, the hex grid, the two players,
 * the camera rig, the managers, the enemy side, the level art, the hero spawner and finally the
 * battle canvas. The level art and the canvas are each made twice: once as a scene object and once
 * as a prefab stored on GameManager. Both canvas copies draw their effect prefabs from one
 * dictionary. Order matters: HeroSpawn must exist before the canvas, because the HUD portraits
 * find it with FindObjectOfType. Inside Canvas, the HUD, the inventory and the level-complete
 * screen are built before the parts that look them up by name or by field.
 */
using System;
using System.Collections.Generic;
using ELVABEX;
using Pixelplacement;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// A battle level: the hex grid with its players, the spawners, the managers, the level art
    /// and the battle canvas. The level kind comes from the scene name, which GameManager reads.
    /// Minor, elite, treasure and final-boss levels swap "Level" and "Canvas_v2" for a copy of
    /// LevelPrefabs and CanvasPrefab when they start, so both are built once more as prefabs.
    /// </summary>
    public static class BattleScene
    {
        /// <summary>
        /// 80 cells in all, each named Cell_column_row; the row index decides the half-cell offset
        /// in BuildGrid.
        /// </summary>
        public const int Columns = 10;
        public const int Rows = 8;
        /// <summary>
        /// Distance between the centres of neighbouring cells.
        /// </summary>
        public const float CellSpacing = 2f;

        public static void Build()
        {
            Make.Common(true);
            Make.Go("Units", null, Constant.UNITS_PARENT_TAG);
            BuildGrid();
            var players = Make.Go("Players").transform;
            // The human and AI players share the Players parent; their numbers are the same
            // constants the hero spawner and the enemy spawner use, so spawned units belong to the
            // matching player.
            Make.Add<HumanPlayer>("HumanPlayer", players).PlayerNumber = Constant.PLAYER_NUMBER;
            Make.Add<NaiveAiPlayer>("AiPlayer", players).PlayerNumber = Constant.ENEMY_PLAYER_NUMBER;

            var cameras = Make.Add<VirtualCameraManager>("VirtualCameraManager");
            cameras.PanningObj = Make.Go("PanningObj", cameras.transform);
            cameras.ZoomCamera = Make.Go("ZoomCamera", cameras.transform);
            // The zoom camera starts inactive while the panning object stays active.
            cameras.ZoomCamera.SetActive(false);
            cameras.HeroCameras = new List<GameObject>();
            // One camera object per hero, named with the same constants that name the hero prefabs
            // below.
            foreach (var hero in new[] { Constant.KNIGHT, Constant.WIZARD, Constant.BARBARIAN, Constant.DWARF })
            {
                cameras.HeroCameras.Add(Make.Go(hero, cameras.transform));
            }

            Make.Add<InputManager>("InputManager");
            // A single animator controller is handed to the enemies, the level objects and all
            // four heroes.
            var controller = Units.Controller();
            var gameManager = Make.Add<GameManager>("GameManager");
            // Enemies.Build checks the GameManager's scene name: if it contains "Final", the
            // spawner and the Evil God become scene objects; otherwise the spawner becomes a
            // tagged prefab on GameManager.
            Enemies.Build(gameManager, controller);
            LevelObjects.Scene(gameManager, controller);
            // The prefab copy goes into LevelPrefabs and the scene copy is built next; both get
            // LevelBuild and the same level objects.
            gameManager.LevelPrefabs = new List<GameObject> { Level(Make.Prefab(Constant.LEVEL_OBJ_NAME)) };
            Level(Make.Go(Constant.LEVEL_OBJ_NAME));

            var heroSpawn = Make.Add<HeroSpawn>("HeroSpawn");
            heroSpawn.PlayerNumber = Constant.PLAYER_NUMBER;
            heroSpawn.HeroPrefabs = new List<GameObject>
            {
                Units.Hero<Knight>(Constant.KNIGHT, controller, 2),
                Units.Hero<Wizard>(Constant.WIZARD, controller, 2),
                Units.Hero<BarbarianGiant>(Constant.BARBARIAN, controller, 3),
                Units.Hero<Dwarf>(Constant.DWARF, controller, 3),
            };
            // Runs after the hero list is filled, so it receives all four hero prefabs.
            SceneHelpers.Battle(heroSpawn.HeroPrefabs);

            // Filled by the first Canvas call and reused by the second, so the scene canvas and
            // the canvas prefab hold the same effect prefabs.
            var effects = new Dictionary<string, GameObject>();
            Canvas(null, effects);
            gameManager.CanvasPrefab = Canvas(Make.Prefab(Constant.CANVAS_NAME), effects).gameObject;
        }

        /// <summary>
        /// The grid tagged "CellGrid", its hexagon cells as children, laid out in rows; every cell
        /// has the six neighbours of a hex grid at CellSpacing.
        /// </summary>
        static void BuildGrid()
        {
            var grid = Make.Add<CellGrid>("CellGrid", null, Constant.CELLGRID_TAG);
            // The hexagon component type is looked up by name in the assembly that holds Hexagon.
            Type hexagon = typeof(Hexagon).Assembly.GetType("MyHexagon");
            for (int row = 0; row < Rows; row++)
            {
                for (int column = 0; column < Columns; column++)
                {
                    var cell = Make.Go("Cell_" + column + "_" + row, grid.transform, Constant.CELL_TAG);
                    // Odd rows shift half a cell right and rows sit CellSpacing·0.8660254 apart.
                    // For example, column 3, row 1 lands at x = 3.5·2 = 7, z ≈ 1.732. Its diagonal
                    // neighbour at column 3, row 0 (x = 6, z = 0) is then √(1² + 1.732²) ≈ 2 away,
                    // the same as a neighbour in the same row.
                    cell.transform.localPosition = new Vector3((column + 0.5f * (row % 2)) * CellSpacing, 0f, row * CellSpacing * 0.8660254f);
                    cell.AddComponent<Renderer>();
                    // A flat 1.8 × 0.1 × 1.8 box; the thin height keeps it a floor slab for
                    // pointer hits.
                    cell.AddComponent<BoxCollider>().size = new Vector3(CellSpacing * 0.9f, 0.1f, CellSpacing * 0.9f);
                    cell.AddComponent(hexagon);
                    // Each cell's outline holds two images, Ground and Highlight.
                    var outline = Make.Add<HexagonOutline>("Outline", cell.transform);
                    outline.gameObject.AddComponent<Renderer>();
                    Make.Image("Ground", outline.transform);
                    Make.Image("Highlight", outline.transform);
                }
            }
        }

        /// <summary>
        /// The level art: LevelBuild, which drops the level's obstacles in once the heroes are
        /// equipped, and what stands in the level.
        /// </summary>
        static GameObject Level(GameObject level)
        {
            level.AddComponent<LevelBuild>();
            LevelObjects.Level(level);
            return level;
        }

        /// <summary>
        /// "Canvas_v2": GuiController with every canvas, panel and button the battle shows, wired
        /// to the game's handlers. The effect prefabs are shared by both copies.
        /// </summary>
        static GuiController Canvas(GameObject root, Dictionary<string, GameObject> effects)
        {
            // A null root means the scene copy; a given root is the prefab made for
            // GameManager.CanvasPrefab.
            root = root ?? Make.Go(Constant.CANVAS_NAME);
            var gui = root.AddComponent<GuiController>();
            var t = root.transform;
            Make.Effects(gui, effects);

            gui.HudCanvas = Hud(gui, t);
            // Searches inactive children too (the true argument), and needs Hud to have already
            // created the NextTurn button under the HudControlPanel.
            gui.NextButton = root.GetComponentInChildren<HudControlPanel>(true).transform.Find("NextTurn").gameObject;
            // Built before the relic canvas, since the start button is later found by the path
            // InventoryCanvas/StartBattle.
            gui.InventoryCanvas = Inventory(t);

            gui.RelicCanvas = Make.Go("RelicCanvas", t);
            var relics = gui.RelicCanvas.AddComponent<RelicCanvas>();
            // Its groups hold what the equip step put on each hero: the start button saves the
            // equipment, then the canvas's own SaveLoad (through its PlayerUI) loads it into them.
            var relicsUI = gui.RelicCanvas.AddComponent<PlayerUI>();
            // Each chained assignment gives RelicCanvas and PlayerUI the very same group, so what
            // SaveLoad loads through PlayerUI is what RelicCanvas shows.
            relics.WizardEquipment = relicsUI.WizardEquipment = Equipment("WizardRelics", relics.transform);
            relics.KnightEquipment = relicsUI.KnightEquipment = Equipment("KnightRelics", relics.transform);
            relics.GiantEquipment = relicsUI.GiantEquipment = Equipment("BarbarianRelics", relics.transform);
            relics.DwarfEquipment = relicsUI.DwarfEquipment = Equipment("DwarfRelics", relics.transform);
            var relicsSave = gui.RelicCanvas.AddComponent<SaveLoad>();
            relicsSave.ItemPrefabs = new List<StackItem>(Make.ItemPrefabs());
            // The path depends on the names given in Inventory; renaming InventoryCanvas or
            // StartBattle makes Find return null and this line throw.
            t.Find("InventoryCanvas/StartBattle").GetComponent<Button>().onClick.AddListener(relicsSave.Load);
            // Hidden only after all its components and groups are wired.
            gui.RelicCanvas.SetActive(false);

            gui.LevelCompleteCanvas = Make.Canvas("LevelCompleteCanvas", t);
            var complete = gui.LevelCompleteCanvas.gameObject.AddComponent<LevelComplete>();
            foreach (var info in new[] { "WizardExpAndLevelInfo", "KnightExpAndLevelInfo", "DwarfExpAndLevelInfo", "GiantExpAndLevelInfo" })
            {
                var heroGain = Make.Add<HeroGainedExpAndLevel>(info, complete.transform);
                Make.Fill(heroGain);
                // Each child is stored in the LevelComplete public field of the same name. A name
                // without such a field makes GetField return null, and SetValue then throws.
                typeof(LevelComplete).GetField(info).SetValue(complete, heroGain.gameObject);
            }
            complete.AbilityCanvas = Make.Go("AbilityCanvas", complete.transform);
            Make.Fill(complete);
            Make.Button("LevelCompleteContinue", complete.transform, complete.Continue);
            Make.Button("LevelCompleteRestart", complete.transform, complete.Restart);

            gui.LevelFailedCanvas = Make.Canvas("LevelFailedCanvas", t);
            var fail = gui.LevelFailedCanvas.gameObject.AddComponent<LevelFail>();
            Make.Button("LevelFailedRestart", fail.transform, fail.Restart);
            Make.Button("LevelFailedExit", fail.transform, fail.Exit);

            gui.GameOverCanvas = Make.Canvas("GameOverCanvas", t);
            Make.Button("GameOverMenu", gui.GameOverCanvas.transform, gui.MoveToMainMenu);

            gui.HeroAbilityCanvas = Make.Canvas("HeroAbilityCanvas", t);
            // Must follow the level-complete block, because HudParts.Abilities reads the four
            // ExpAndLevelInfo fields set above and their unlock buttons.
            HudParts.Abilities(gui.HeroAbilityCanvas.gameObject.AddComponent<HeroAbilityCanvas>(), complete);

            gui.PauseMenuCanvas = Make.Canvas("PauseMenuCanvas", t);
            var pause = gui.PauseMenuCanvas.gameObject.AddComponent<PauseCanvas>();
            Make.Button("PauseContinue", pause.transform, pause.Continue);
            // Restart from the pause menu goes through the confirm canvas rather than restarting
            // at once.
            Make.Button("PauseRestart", pause.transform, gui.ShowRestartConfirm);
            Make.Button("PauseExit", pause.transform, pause.Exit);
            SceneHelpers.Links(gui, pause.transform);

            gui.RestartConfirmCanvas = Make.Canvas("RestartConfirmCanvas", t);
            var restart = gui.RestartConfirmCanvas.gameObject.AddComponent<RestartConfirm>();
            Make.Fill(restart);
            Make.Button("ConfirmRestart", restart.transform, restart.Restart);
            Make.Button("ConfirmExit", restart.transform, restart.Exit);

            gui.FadeOutCanvas = Make.Canvas("FadeOutCanvas", t);
            gui.FadeOutCanvas.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "FadeOut", length = 3f };
            gui.FadeInCanvas = Make.Canvas("FadeInCanvas", t);
            gui.TurnInfoFadeInCanvas = Make.Canvas("TurnInfoFadeInCanvas", t);
            // The TurnInfo label is created under the same canvas and handed to TurnInfoFadeIn as
            // its text.
            gui.TurnInfoFadeInCanvas.gameObject.AddComponent<TurnInfoFadeIn>().TurnInfoText = Make.Label("TurnInfo", gui.TurnInfoFadeInCanvas.transform);
            gui.MovieEffectCanvas = Make.Canvas("MovieEffectCanvas", t);

            gui.RewardCanvas = Make.Canvas("RewardCanvas", t);
            var reward = gui.RewardCanvas.gameObject.AddComponent<ELVABEX.RewardCanvas>();
            reward.RewardScroll = Make.Go("RewardScroll", reward.transform);
            // The scroll gets a HorizontalScrollSnap from the UI Extensions package; RewardContent
            // is its child.
            reward.RewardScroll.AddComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
            Make.Add<RewardContent>("RewardContent", reward.RewardScroll.transform);
            reward.DisplayRewardPanel = Make.Go("DisplayRewardPanel", reward.transform);
            Make.Fill(reward.DisplayRewardPanel.AddComponent<RewardDisplay>());
            Make.Button("RewardContinue", reward.transform, reward.Continue);
            // Runs after RewardCanvas exists, so the reflection in Rewards can fill its node
            // lists.
            Rewards(reward);

            gui.MagicInfoPanel = Make.Go("MagicInfoPanel", t);
            Make.Fill(gui.MagicInfoPanel.AddComponent<AbilityInfo>());
            // Distinct from the HUD's own HudMagicInfoPanel; this one starts hidden.
            gui.MagicInfoPanel.SetActive(false);
            gui.NarrationSystem = Make.Go("NarrationSystem", t);
            gui.CursorCanvas = Make.Go("CursorCanvas", t);
            HudParts.Cursor(gui.CursorCanvas.AddComponent<CursorManager>());
            return gui;
        }

        /// <summary>
        /// The HUD: HudManager with its panels, the hero buttons, the energy bars and the control
        /// panel with the next-turn button.
        /// </summary>
        static DisplayObject Hud(GuiController gui, Transform parent)
        {
            var hudCanvas = Make.Canvas("HudCanvas", parent);
            var hud = hudCanvas.gameObject.AddComponent<HudManager>();
            var t = hudCanvas.transform;

            // Each hero has its own trigger type and three handler names; the Nth name becomes
            // button BuffN.
            hud.WizardBuffPanel = Abilities<WizardBuffTrigger>("WizardBuffPanel", t, "TriggerInspireBuff", "TriggerHealAreaAbility", "TriggerPowerShotAbility");
            hud.KnightBuffPanel = Abilities<KnightBuffTrigger>("KnightBuffPanel", t, "TriggerRageBuff", "TriggerSelfHealingAbility", "TriggerChasingAbility");
            hud.BarbarianBuffPanel = Abilities<GiantBuffTrigger>("BarbarianBuffPanel", t, "TriggerRedBloodBuff", "TriggerShieldAbility", "TriggerDizzyAbility");
            hud.DwarfBuffPanel = Abilities<DwarfBuffTrigger>("DwarfBuffPanel", t, "TriggerLastStandBuff", "TriggerSeeThroughAbility", "TriggerDashAbility");
            hud.WizardMagicPanel = Magics("WizardMagicPanel", t);
            hud.KnightMagicPanel = Magics("KnightMagicPanel", t);
            hud.BarbarianMagicPanel = Magics("BarbarianMagicPanel", t);
            // The dwarf's magic panel is a plain object, with no WizardMagicTrigger or spell
            // buttons made here.
            hud.DwarfMagicPanel = Make.Go("DwarfMagicPanel", t);
            hud.WizardAttackDescPanel = Make.Go("WizardAttackDescPanel", t);
            hud.KnightAttackDescPanel = Make.Go("KnightAttackDescPanel", t);
            hud.BarbarianAttackDescPanel = Make.Go("BarbarianAttackDescPanel", t);
            hud.AttackInfoPanel = Make.Go("AttackInfoPanel", t);
            Make.Fill(hud.AttackInfoPanel.AddComponent<AttackInfo>());
            Make.Label("ChanceToHitText", hud.AttackInfoPanel.transform);
            Make.Label("DamageText", hud.AttackInfoPanel.transform);
            Make.Label("AttackTargetText", hud.AttackInfoPanel.transform);
            hud.CellDescPanelGO = Make.Go("CellDescPanel", t);
            Make.Fill(hud.CellDescPanelGO.AddComponent<ItemDescriptionPanel>());
            hud.UnitDescPanelGO = Make.Go("UnitDescPanel", t);
            Make.Fill(hud.UnitDescPanelGO.AddComponent<ItemDescriptionPanel>());
            hud.AbilityInfoPanel = Make.Go("AbilityInfoPanel", t);
            Make.Fill(hud.AbilityInfoPanel.AddComponent<AbilityInfo>());
            hud.MagicInfoPanel = Make.Go("HudMagicInfoPanel", t);
            // Beside the HUD, which is hidden at load, so the panel's Start runs when the scene loads.
            hud.HeroInfoPanel = Make.Go("HeroInfoPanel", parent);
            Make.Fill(hud.HeroInfoPanel.AddComponent<HeroInfo>());

            hud.HeroActionOrderPanel = Make.Go("HeroActionOrderPanel", t);
            var order = hud.HeroActionOrderPanel.AddComponent<HeroActionOrder>();
            order.WizardActionButton = HeroButton("WizardButton", order.transform, order.ActivateWizard);
            order.KnightActionButton = HeroButton("KnightButton", order.transform, order.ActivateKnight);
            order.GiantActionButton = HeroButton("BarbarianButton", order.transform, order.ActivateGiant);
            order.DwarfActionButton = HeroButton("DwarfButton", order.transform, order.ActivateDwarf);

            hud.DarkEnergyUI_GO = Make.Go("DarkEnergyUI", t);
            Make.Fill(hud.DarkEnergyUI_GO.AddComponent<DarkEnergyUI>());
            hud.ReputationEnergyUI_GO = Make.Go("ReputationEnergyUI", t);
            Make.Fill(hud.ReputationEnergyUI_GO.AddComponent<ReputationEnergyUI>());
            var countDown = Make.Add<CountDown>("CountDown", t);
            countDown.CountDownNum = 2;
            // The label sits in its own CountDownPanel and is stored in the field CoundDownText as
            // it is named.
            countDown.CoundDownText = Make.Label("CountDownText", Make.Go("CountDownPanel", t).transform);
            Make.Fill(Make.Add<CoinReputation>("CoinReputation", t));
            LevelObjects.ChestCounter(t);

            hud.ControlPanel = Make.Go("ControlPanel", t);
            var control = hud.ControlPanel.AddComponent<HudControlPanel>();
            Make.Button("NextTurn", control.transform, control.NextTurn);
            Make.Button("Settings", control.transform, control.ShowSetting);
            // Must come last: it reads ControlPanel, HeroInfoPanel and the four magic panels, and
            // collects each panel's buttons once, so buttons added afterwards would be missed.
            HudParts.Hud(hud);
            return hudCanvas;
        }

        /// <summary>
        /// A hero's ability bar: three ability buttons under the trigger, each calling its ability.
        /// </summary>
        static GameObject Abilities<T>(string name, Transform parent, params string[] handlers) where T : MonoBehaviour
        {
            // T is added to a new object named after the panel, and that object is returned.
            var trigger = Make.Add<T>(name, parent);
            for (int i = 0; i < handlers.Length; i++)
            {
                // The button calls the handler by name on the trigger. For WizardBuffTrigger, i =
                // 1 gives Buff2 calling TriggerHealAreaAbility.
                var button = Make.Button("Buff" + (i + 1), trigger.transform, Make.Call(trigger, handlers[i]));
                button.gameObject.AddComponent<AbilityDisplay>().AbilityName = handlers[i];
                // GetField finds only public instance fields; if T has no BuffN field, the button
                // still exists but is not stored on the trigger.
                var field = typeof(T).GetField("Buff" + (i + 1));
                if (field != null)
                {
                    field.SetValue(trigger, button.gameObject);
                }
            }
            // Runs after the BuffN fields are set.
            Make.Fill(trigger);
            return trigger.gameObject;
        }

        /// <summary>
        /// Spell buttons named after the trigger's fields: "MagicN" and "Spell_Kind_N", each
        /// calling the matching Trigger...Magic.
        /// </summary>
        static GameObject Magics(string name, Transform parent)
        {
            var trigger = Make.Add<WizardMagicTrigger>(name, parent);
            // Indexed by the number after "Magic" in a field name; 26 entries, with 0 and 16–18
            // null, so fields with those numbers get no button.
            string[] numbered =
            {
                null, "Ignite", "ExplosiveTrap", "Burst", "OilBarrel", "Rain", "IceCone", "IceFreeze", "IceHeal", "Rock", "Oil", "Aicd",
                "Lightning", "Smoke", "StoneSpike", "Swamp", null, null, null, "WaterBarrel", "AcidBarrel", "SawTrap", "SpearTrap",
                "GrinderTrap", "BladeTrap", "CutterTrap",
            };
            foreach (var field in typeof(WizardMagicTrigger).GetFields())
            {
                // Only GameObject fields still null after the trigger is added are considered;
                // fields that already hold a value are left as they are.
                if (field.FieldType != typeof(GameObject) || field.GetValue(trigger) != null)
                {
                    continue;
                }
                string handler = null;
                int n;
                if (field.Name.StartsWith("Spell_"))
                {
                    // The text after "Spell_" is kept whole. For example, a field Spell_Ice_2
                    // would look for TriggerIce_2_Magic.
                    handler = "Trigger" + field.Name.Substring(6) + "_Magic";
                }
                else if (field.Name.StartsWith("Magic") && int.TryParse(field.Name.Substring(5), out n) && n < numbered.Length && numbered[n] != null)
                {
                    // For example, Magic3 maps to numbered[3] = "Burst", giving TriggerBurstMagic.
                    // A name with no number after "Magic" fails TryParse and is skipped.
                    handler = "Trigger" + numbered[n] + "Magic";
                }
                // A button is only made if the trigger has a public method with that name;
                // otherwise the field stays null.
                if (handler != null && typeof(WizardMagicTrigger).GetMethod(handler) != null)
                {
                    var button = Make.Button(field.Name, trigger.transform, Make.Call(trigger, handler));
                    button.gameObject.AddComponent<AbilityDisplay>().AbilityName = field.Name;
                    field.SetValue(trigger, button.gameObject);
                }
            }
            Make.Fill(trigger);
            return trigger.gameObject;
        }

        /// <summary>
        /// A hero's action button sits under its own parent, with the avatar ("ItemImage") that
        /// is tinted as the hero acts.
        /// </summary>
        static Button HeroButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            // The slot object is the button's parent, but the button, not the slot, is returned
            // and stored.
            var button = Make.Button(name, Make.Go(name + "Slot", parent).transform, onClick);
            Make.Image("ItemImage", button.transform).gameObject.AddComponent<HeroImage>();
            return button;
        }

        /// <summary>
        /// The equip screen: the bag, each hero's equipment under PlayerUI, and the start button.
        /// The bag holds the run's items (SaveLoad keeps them in the save).
        /// </summary>
        static DisplayObject Inventory(Transform parent)
        {
            var canvas = Make.Canvas("InventoryCanvas", parent);
            var inventory = canvas.gameObject.AddComponent<InventoryCanvas>();
            // The SaveLoad on the inventory canvas has its own copy of the item prefab list,
            // separate from the relic canvas's SaveLoad.
            var saveLoad = canvas.gameObject.AddComponent<SaveLoad>();
            saveLoad.ItemPrefabs = new List<StackItem>(Make.ItemPrefabs());
            inventory.Inventory = Make.Add<StackGroup>("Inventory", canvas.transform);
            // The bag has 8 cells; each hero's equipment group in Equipment has 3.
            Make.Cells(inventory.Inventory.transform, "InventoryCell", 8);
            var playerUI = Make.Add<PlayerUI>("PlayerUI", canvas.transform);
            playerUI.WizardEquipment = Equipment("WizardEquipment", playerUI.transform);
            playerUI.KnightEquipment = Equipment("KnightEquipment", playerUI.transform);
            playerUI.GiantEquipment = Equipment("BarbarianEquipment", playerUI.transform);
            playerUI.DwarfEquipment = Equipment("DwarfEquipment", playerUI.transform);
            // The button's name must stay StartBattle, because Canvas finds it by that path.
            Make.Button("StartBattle", canvas.transform, inventory.StartBattle);
            return canvas;
        }

        /// <summary>
        /// A canvas holding a StackGroup with 3 cells named after it; Inventory and the relic
        /// canvas each call it for their four heroes under different names.
        /// </summary>
        static DisplayObject Equipment(string name, Transform parent)
        {
            var equipment = Make.Canvas(name, parent);
            Make.Cells(equipment.gameObject.AddComponent<StackGroup>().transform, name + "Cell", 3);
            return equipment;
        }

        /// <summary>
        /// The reward offers: one RewardNode prefab per item, in the lists of its kind (Magics_ hold
        /// the spells, Relics_ and Equipments_ the relics that the heroes equip, Potions_ the
        /// potion), which the level kinds draw from; clicking an offer picks it.
        /// </summary>
        static void Rewards(ELVABEX.RewardCanvas canvas)
        {
            var nodes = new List<RewardNode>();
            foreach (var item in Make.ItemPrefabs())
            {
                // Each item gets its own prefab named Reward_ plus the item name; that name later
                // decides which lists the node joins.
                var node = Make.Prefab("Reward_" + item.name).AddComponent<RewardNode>();
                var button = Make.Button("RewardItem", node.transform);
                var rewardItem = button.gameObject.AddComponent<RewardItem>();
                button.onClick.AddListener(rewardItem.ShowRewardImage);
                // The reward's name, Name and Desc all take the item's name.
                rewardItem.Reward = new Reward();
                rewardItem.Reward.name = item.name;
                rewardItem.Reward.Name = item.name;
                rewardItem.Reward.Desc = item.name;
                rewardItem.Reward.Item = item;
                rewardItem.ImageAfterClick = Make.Image("ImageAfterClick", rewardItem.transform);
                nodes.Add(node);
            }
            // Only public fields of type List<RewardNode> are filled, and each gets its own new
            // list from FindAll.
            foreach (var field in typeof(ELVABEX.RewardCanvas).GetFields())
            {
                if (field.FieldType == typeof(List<RewardNode>))
                {
                    // The second underscore part of the node name plus "s_" must prefix the field
                    // name. For example, Reward_Potion gives "Potions_", and Reward_Magic_Ignite
                    // gives "Magics_". A Reward_Relic_ node also joins every field that starts
                    // with "Equipments_", because && binds before ||.
                    field.SetValue(canvas, nodes.FindAll(n => field.Name.StartsWith(n.name.Split('_')[1] + "s_")
                        || n.name.StartsWith("Reward_Relic_") && field.Name.StartsWith("Equipments_")));
                }
            }
        }
    }
}
