/*
 * Builds the menu-side scenes in code. Each Build method calls Make.Common(false), adds the
 * managers the scene needs, wires their fields and button callbacks to one another, and ends with
 * the matching SceneHelpers call. The main menu lays out four canvases (main, difficulty, confirm
 * new start, options), and its buttons move between them through MainMenu. The rest and store
 * screens both go through SceneGui, which adds an InputManager and the GuiController they are
 * built on.
 */
using System.Collections.Generic;
using ELVABEX;
using Map;
using Pixelplacement;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scenes around the battles: main menu, map, rest site and store.
    /// </summary>
    public static class MenuScenes
    {
        public static void BuildMainMenu()
        {
            Make.Common(false);
            // Starting over resets the stage, so the menu holds the level selection too.
            var levels = Make.Add<LevelSelectionManager>("LevelSelectionManager");
            // LoadManager is looked up among the loaded objects, not created here, so it is null
            // if no LooaderManager exists yet.
            levels.LoadManager = Object.FindObjectOfType<LooaderManager>();
            var canvasManager = Make.Add<CanvasManager>("CanvasManager");
            var mainMenu = Make.Add<MainMenu>("MainMenu");
            var canvas = Make.Go("Canvas").transform;

            var menu = Make.Canvas("MainMenuCanvas", canvas);
            // One canvas object is handed to both MainMenu and CanvasManager.
            mainMenu.MainMenuCanvas = menu;
            canvasManager.MainMenuCanvas = menu;
            mainMenu.ContinueButton = Make.Button("Continue", menu.transform, mainMenu.Continue).gameObject;
            Make.Button("NewGame", menu.transform, mainMenu.NewStart);
            Make.Button("Options", menu.transform, mainMenu.ShowOptionCanvas);
            Make.Button("Quit", menu.transform, mainMenu.QuiteGame);
            mainMenu.wishlistButton = Make.Button("Wishlist", menu.transform, mainMenu.OnWishlistButtonClicked).gameObject;
            mainMenu.verInfoTxt = Make.Label("Version", menu.transform).gameObject;
            mainMenu.isSuperTestTxt = Make.Label("SuperTest", menu.transform, "Super test").gameObject;

            var difficultyCanvas = Make.Canvas("DifficultyCanvas", canvas);
            mainMenu.DifficultyCanvas = difficultyCanvas;
            var difficulty = difficultyCanvas.gameObject.AddComponent<DifficultySetting>();
            // The three buttons pass levels 1, 2 and 3. Only the Normal button (2) is stored, as
            // the default.
            Make.Button("Easy", difficultyCanvas.transform, () => difficulty.SetDifficultyLevel(1));
            difficulty.defaultDifficultyButton = Make.Button("Normal", difficultyCanvas.transform, () => difficulty.SetDifficultyLevel(2)).gameObject;
            Make.Button("Elite", difficultyCanvas.transform, () => difficulty.SetDifficultyLevel(3));
            // Start passes SaveDifficultySetting before Continue. ConfirmNewStart below likewise
            // passes DeleteSaveFile before ShowDifficultyCanvas.
            Make.Button("Start", difficultyCanvas.transform, difficulty.SaveDifficultySetting, mainMenu.Continue);
            Make.Button("DifficultyBack", difficultyCanvas.transform, mainMenu.ShowMainMenu);

            var confirm = Make.Canvas("ConfirmNewStartCanvas", canvas);
            mainMenu.ConfirmNewStartCanvas = confirm;
            Make.Button("ConfirmNewStart", confirm.transform, mainMenu.DeleteSaveFile, mainMenu.ShowDifficultyCanvas);
            Make.Button("CancelNewStart", confirm.transform, mainMenu.ShowMainMenu);

            var options = Make.Canvas("OptionsCanvas", canvas);
            mainMenu.OptionsCanvas = options;
            var optionMenu = options.gameObject.AddComponent<OptionMenu>();
            optionMenu.ResoluitionDropdown = Make.Add<Dropdown>("Resolution", options.transform);
            optionMenu.LanguageDropdown = Make.Add<Dropdown>("Language", options.transform);
            var quality = Make.Add<Dropdown>("Quality", options.transform);
            // Six entries, so indices run 0 to 5 and value 5 selects "Ultra".
            quality.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
            quality.value = 5;
            // The listener receives the picked entry's index.
            quality.onValueChanged.AddListener(optionMenu.SetGraphic);
            Make.Add<Toggle>("FullScreen", options.transform).onValueChanged.AddListener(optionMenu.SetFullScreen);
            var volume = Make.Add<Slider>("Volume", options.transform);
            volume.onValueChanged.AddListener(optionMenu.SetVolumn);
            // Moving the slider calls two listeners: OptionMenu.SetVolumn and an LUI_Volume added
            // to the slider's own object.
            volume.onValueChanged.AddListener(volume.gameObject.AddComponent<LUI_Volume>().VolumeControl);
            // OptionsBack passes SaveVolume before ShowMainMenu.
            Make.Button("OptionsBack", options.transform, optionMenu.SaveVolume, mainMenu.ShowMainMenu);
            SceneHelpers.MainMenu(menu.transform);
        }

        /// <summary>
        /// The map: MapManager with the tracker and LevelSelectionManager beside it (the object
        /// outlives scene loads), the nodes drawn under MapView, and the way back to the menu.
        /// </summary>
        public static void BuildLevelSelection()
        {
            // The map scene puts MapManager, its tracker and LevelSelectionManager together on the
            // one MapManager object. MapView only parents the nodes.
            Make.Common(false);
            var mapView = Make.Go("MapView");
            var map = Make.Go("MapManager");
            var mapManager = map.AddComponent<MapManager>();
            mapManager.NodesParent = mapView.transform;
            map.AddComponent<MapPlayerTracker>().mapManager = mapManager;
            var levels = map.AddComponent<LevelSelectionManager>();
            levels.MapObj = mapView;
            levels.MapManagerObj = mapManager;
            levels.LoadManager = Object.FindObjectOfType<LooaderManager>();
            var ui = Make.Add<LevelSelectionUI>("LevelSelectionUI");
            Make.Button("BackToMenu", ui.transform, ui.ExitLevelSelection);
            SceneHelpers.Map(ui.transform);
        }

        public static void BuildRest()
        {
            Make.Common(false);
            // The rest canvas sits under the GuiController that SceneGui creates.
            var rest = Make.Add<RestCanvas>("RestCanvas", SceneGui().transform);
            Make.Button("Continue", rest.transform, rest.Continue);
            SceneHelpers.Rest();
        }

        /// <summary>
        /// The vendor's shelf: cells of a StackGroup stocked from the item list.
        /// </summary>
        public static void BuildStore()
        {
            Make.Common(false);
            var gui = SceneGui();
            var vendor = Make.Add<Vendor>("Vendor", gui.transform);
            vendor.vendorUI = Make.Add<StackGroup>("VendorUI", vendor.transform);
            // The shelf gets six cells named from "VendorCell".
            Make.Cells(vendor.vendorUI.transform, "VendorCell", 6);
            // The vendor's stock is a new list filled from Make.ItemPrefabs.
            vendor.StackItems = new List<StackItem>(Make.ItemPrefabs());
            // Leaving the store goes through the GuiController's ShowLevelSelectionScene.
            Make.Button("LeaveStore", gui.transform, gui.ShowLevelSelectionScene);
            SceneHelpers.Store(vendor);
        }

        /// <summary>
        /// The scene-changing part of the battle GUI that rest and store screens use.
        /// </summary>
        static GuiController SceneGui()
        {
            // The InputManager is added before the GuiController, which is named with
            // Constant.CANVAS_NAME.
            Make.Add<InputManager>("InputManager");
            return Make.Add<GuiController>(Constant.CANVAS_NAME);
        }
    }
}
