using System.Collections.Generic;
using ELVABEX;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene files placed beside the game's jobs: the link buttons, and the helpers on
    /// cameras, scenery, menus and the loading screen that run from their own Start and Update.
    /// Keys: the battle's InputManager answers digits, Tab, H, O, F, Escape and the right mouse
    /// button, so SlowMotion's q, TargetSelector's left button and the wheel's arrows join it
    /// there; Orbit's Q and E go to the rest site, the older PauseMenu's Escape to the map,
    /// where no other handler reads keys.
    /// </summary>
    internal static class SceneHelpers
    {
        /// <summary>
        /// The address the scene's link button held is not known; this one stands for it.
        /// </summary>
        const string NewsLink = "https://example.com/news";

        /// <summary>
        /// The community buttons of a screen that has the GuiController.
        /// </summary>
        public static void Links(GuiController gui, Transform parent)
        {
            Make.Button("Youtube", parent, gui.OpenYoutube);
            Make.Button("Discord", parent, gui.OpenDiscord);
            Make.Button("News", parent, Make.Call(gui, "OpenLink", NewsLink));
        }

        /// <summary>
        /// The loading screen's pulsing icon, beside the loader of every scene.
        /// </summary>
        public static void Loading(LooaderManager loader)
        {
            Make.Image("LoadingIcon", Make.Go("LoadingScreen", loader.transform).transform).gameObject.AddComponent<LoadingIcon>();
        }

        /// <summary>
        /// The menu's backdrop: the camera drifting at the speed of its slider, clouds, the sun, a
        /// flying meteor, the logo that reloads the scene, and buttons that grow under the pointer.
        /// </summary>
        public static void MainMenu(Transform menu)
        {
            var camera = MainCamera();
            var scroll = camera.AddComponent<CameraScroll>();
            scroll.speedSlider = Make.Add<Slider>("BackdropSpeed", camera.transform);
            Backdrop();
            var meteor = Make.Go("Meteor");
            meteor.AddComponent<Rigidbody>().useGravity = false;
            meteor.AddComponent<SphereCollider>();
            Make.Add<ParticleSystem>("Trail", meteor.transform);
            var shot = meteor.AddComponent<global::Projectile>();
            shot.ExplosionPrefab = Make.Effect("MeteorExplosion");
            shot.Velocity = new Vector2(-1f, 0f);
            var logo = Make.Image("Logo", menu).gameObject;
            logo.AddComponent<BoxCollider>();
            logo.AddComponent<ColliderButtonInteraction>();
            logo.AddComponent<LevelReset>();
            foreach (var button in menu.GetComponentsInChildren<Button>(true))
            {
                button.gameObject.AddComponent<UIControlScaleAnimation>();
            }
        }

        /// <summary>
        /// Clouds drifting and the sun turning, as the modular terrain's scenery holds them.
        /// </summary>
        static void Backdrop()
        {
            var clouds = Make.Add<ModularTerrainCloudsControl>("Clouds");
            clouds.gameObject.AddComponent<Renderer>();
            clouds.cloudsMoveSpeed_x = 0.2f;
            Object.FindObjectOfType<Light>().gameObject.AddComponent<ModularTerrainSunControl>().sunRotationSpeed_y = 1f;
        }

        /// <summary>
        /// On the map: the camera control of the terrain, the older Escape pause menu, the
        /// Standard Assets menu that its loader makes, and the older linear level select.
        /// </summary>
        public static void Map(Transform ui)
        {
            MainCamera().AddComponent<ModularTerrainCameraControl>();

            var pause = Make.Add<ELVABEX.PauseMenu>("PauseMenu", ui);
            pause.pauseMenu = Make.Go("PausePanel", pause.transform);
            Make.Button("PauseResume", pause.pauseMenu.transform, pause.Resume);
            Make.Button("PauseMainMenu", pause.pauseMenu.transform, pause.LoadMenu);
            Make.Button("PauseQuit", pause.pauseMenu.transform, pause.QuitGame);
            pause.pauseMenu.SetActive(false);

            var menuUI = Make.Prefab("MenuUI");
            var loader = menuUI.AddComponent<SceneAndURLLoader>();
            Make.Add<global::PauseMenu>("StandardPauseMenu", menuUI.transform);
            Make.Button("MenuMainMenu", menuUI.transform, Make.Call(loader, "SceneLoad", "MainMenu"));
            var menuLoader = Make.Go("MenuSceneLoader");
            menuLoader.SetActive(false);
            menuLoader.AddComponent<MenuSceneLoader>().menuUI = menuUI;
            menuLoader.SetActive(true);

            var select = Make.Add<LevelSelect>("LevelSelect", ui);
            var levels = new List<LevelInfo>();
            for (int i = 1; i < UnityEngine.SceneManagement.SceneManager.sceneCountInBuildSettings; i++)
            {
                var level = Make.Add<LevelInfo>("LevelInfo" + i, select.transform);
                level.LockImage = Make.Image("LockImage", level.transform);
                level.LevelImage = Make.Image("LevelImage", level.transform);
                levels.Add(level);
            }
            select.Levels = levels.ToArray();
            Make.Button("PreviousLevel", select.transform, select.SelectPreviousLevel);
            Make.Button("NextLevel", select.transform, select.SelectNextLevel);
            select.PlayButton = Make.Button("PlayLevel", select.transform, select.PlaySelectedLevel).gameObject;
            select.CancelButton = Make.Button("CancelLevel", select.transform, () => select.gameObject.SetActive(false)).gameObject;
        }

        /// <summary>
        /// The rest site's camera turns about the campfire while Q or E is held.
        /// </summary>
        public static void Rest()
        {
            MainCamera().AddComponent<Orbit>().Target = Make.Go("Campfire").transform;
        }

        /// <summary>
        /// The store's camera keeps the vendor in view.
        /// </summary>
        public static void Store(Vendor vendor)
        {
            var follow = MainCamera().AddComponent<MultipleTargetCamera>();
            follow.Targets = new List<Transform> { vendor.transform };
            follow.Offset = new Vector3(0f, 5f, -8f);
        }

        /// <summary>
        /// In a battle: the main camera pans at the screen's edges, picks a unit to follow with a
        /// left click and asks for slow motion at the start; the debug key for slow motion sits on
        /// the test flags; the scenery (water with a buoy, a wheel, clouds, the sun); and each
        /// hero prefab's shoulder and close-up cameras.
        /// </summary>
        public static void Battle(List<GameObject> heroPrefabs)
        {
            var camera = MainCamera();
            camera.AddComponent<CameraMoveOnEdge>();
            camera.AddComponent<RTS_Cam.RTS_Camera>();
            var selector = camera.AddComponent<TargetSelector>();
            selector.targetsTag1 = Constant.PLAYER_TAG;
            selector.targetsTag2 = Constant.ENEMY_TAG;
            camera.AddComponent<ApplyingSlowMotion>();
            Object.FindObjectOfType<TestManager>().gameObject.AddComponent<SlowMotion>();

            var scenery = Make.Go("Scenery").transform;
            var water = Make.Add<Pinwheel.Poseidon.PWater>("Water", scenery);
            water.gameObject.AddComponent<Renderer>();
            water.gameObject.AddComponent<AnimatedUVs>();
            Make.Add<SimpleBuoyController>("Buoy", scenery).water = water;
            var wheel = Make.Go("Wheel", scenery);
            wheel.AddComponent<Rigidbody>();
            var controller = wheel.AddComponent<ExampleWheelController>();
            controller.acceleration = 1f;
            controller.motionVectorRenderer = Make.Add<Renderer>("MotionVectors", wheel.transform);
            Backdrop();

            foreach (var hero in heroPrefabs)
            {
                Make.Add<Camera>("ShoulderCamera", hero.transform).gameObject.AddComponent<ShoulderCamera>();
                Make.Add<Camera>("CloseupCamera", hero.transform).gameObject.AddComponent<CloseupCamera>();
            }
        }

        /// <summary>
        /// The HUD's camera buttons: tilting the main camera to 45 or 90 degrees, and cycling the
        /// heroes' virtual cameras with the live one's name shown.
        /// </summary>
        public static void CameraPanel(Transform parent)
        {
            var panel = Make.Go("CameraPanel", parent);
            panel.SetActive(false);
            var demo = panel.AddComponent<DemoScene>();
            demo.btn45 = Make.Button("Camera45", panel.transform);
            demo.btn90 = Make.Button("Camera90", panel.transform);
            var cameras = panel.AddComponent<CameraSwitch>();
            cameras.objects = Object.FindObjectOfType<VirtualCameraManager>().HeroCameras.ToArray();
            cameras.text = Make.Add<Text>("CameraName", panel.transform);
            Make.Button("NextCamera", panel.transform, cameras.NextCamera);
            panel.SetActive(true);
        }

        static GameObject MainCamera()
        {
            return GameObject.FindGameObjectWithTag("MainCamera");
        }
    }
}
