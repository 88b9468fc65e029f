/*
 * The main menu. It decides whether a Continue button appears, sets the version label and wishlist
 * button from TestManager's demo, play-test and super-test flags, and switches between its
 * canvases. Continue appears only if the save file exists, the isGameOver flag is false, and the
 * build is neither demo nor play test. Starting a new game asks for confirmation only when a save
 * file exists.
 */
using TMPro;
using DG.Tweening;
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ELVABEX
{
    public class MainMenu : Singleton<MainMenu>
    {
        public GameObject ContinueButton;
        public DisplayObject OptionsCanvas;
        public DisplayObject LevelSelectCanvas;
        public DisplayObject DifficultyCanvas;
        public DisplayObject ConfirmNewStartCanvas;
        public DisplayObject MainMenuCanvas;
        public GameObject isSuperTestTxt;
        public GameObject verInfoTxt;
        public GameObject wishlistButton;

        private int levelToContinueIndex;
        private const int SELECT_SCENE_INDEX = 1;

        private void Awake()
        {
            // A missing key counts as game over, so an old save without the flag hides Continue.
            bool isGameOver = ES3.Load<bool>("isGameOver", "elvabex.es3", true);

            Debug.Log($"[MainMenu.Awake] ES3 file exists: {ES3.FileExists("elvabex.es3")}, isGameOver: {isGameOver}, isDemo: {TestManager.Instance.isDemo}");

            // This condition is repeated in ShowMainMenu, so the button is re-checked whenever the
            // menu returns.
            if (ES3.FileExists("elvabex.es3") && !isGameOver && !TestManager.Instance.isDemo && !TestManager.Instance.isPlayTest)
            {
                Debug.Log("[MainMenu.Awake] Show ContinueButton");
                ContinueButton.SetActive(true);
            }
            else
            {
                Debug.Log("[MainMenu.Awake] Hide ContinueButton");
                ContinueButton.SetActive(false);
            }
        }

        private void Start()
        {
            if (isSuperTestTxt != null)
            {
                isSuperTestTxt.SetActive(TestManager.Instance.isSuperTest);
            }

            if (verInfoTxt != null)
            {
                verInfoTxt.SetActive(true);
                var verInfoComp = verInfoTxt.GetComponent<TextMeshProUGUI>();

                if (verInfoComp != null)
                {
                    // Demo and play-test builds get a red label and release builds a white one;
                    // demo takes priority if both flags are set.
                    if (TestManager.Instance.isDemo)
                    {
                        verInfoComp.text = "Demo v1.0.0";
                        verInfoComp.color = Color.red;
                    }
                    else if (TestManager.Instance.isPlayTest)
                    {
                        verInfoComp.text = "Play Test v1.0.0";
                        verInfoComp.color = Color.red;
                    }
                    else
                    {
                        verInfoComp.text = "v1.0.0";
                        verInfoComp.color = Color.white;
                    }
                }
            }

            if (wishlistButton != null)
            {
                // The wishlist button appears only in demo or play-test builds.
                wishlistButton.SetActive(TestManager.Instance.isDemo || TestManager.Instance.isPlayTest);
            }
        }

        public void Continue()
        {
            // This loads the scene at build index 1 through the loader.
            LooaderManager.Instance.MoveToScene(SELECT_SCENE_INDEX);
        }

        public void OnWishlistButtonClicked()
        {
            // This opens a store page in the system browser.
            Application.OpenURL("https://store.steampowered.com/app/0000000/Example_Game/");
        }

        public void QuiteGame()
        {
            Debug.Log("Quit");
            Application.Quit();
        }

        /// <summary>
        /// Only static flags are set here, requesting a new map and an empty inventory and
        /// equipment; the save file is left on disk by this method.
        /// </summary>
        public void DeleteSaveFile()
        {
            StaticInfoManager.DoCreateNewMap = true;
            StaticInfoManager.ClearInventoryAndEquipment = true;
        }

        /// <summary>
        /// With no save file there is nothing to overwrite, so the confirmation step is skipped.
        /// </summary>
        public void NewStart()
        {
            if (!ES3.FileExists("elvabex.es3"))
            {
                ShowDifficultyCanvas();
            }
            else
            {
                ShowConfirmNewStartCanvas();
            }
        }

        private void ShowConfirmNewStartCanvas()
        {
            ConfirmNewStartCanvas.SetActive(true);
            // Each canvas is activated and then soloed, so it is the only one of its group shown.
            ConfirmNewStartCanvas.Solo();
        }

        public void ShowDifficultyCanvas()
        {
            DifficultyCanvas.SetActive(true);
            DifficultyCanvas.Solo();
            // Stage progress is reset whenever the difficulty screen opens, including after
            // confirming a new start.
            LevelSelectionManager.Instance.ResetStageProgress();
        }

        public void ShowOptionCanvas()
        {
            OptionsCanvas.SetActive(true);
            OptionsCanvas.Solo();
        }

        public void ShowMainMenu()
        {
            MainMenuCanvas.SetActive(true);
            MainMenuCanvas.Solo();

            bool isGameOver = ES3.Load<bool>("isGameOver", "elvabex.es3", true);

            Debug.Log($"[MainMenu.ShowMainMenu] ES3 file exists: {ES3.FileExists("elvabex.es3")}, isGameOver: {isGameOver}, isDemo: {TestManager.Instance.isDemo}");

            if (ES3.FileExists("elvabex.es3") && !isGameOver && !TestManager.Instance.isDemo && !TestManager.Instance.isPlayTest)
            {
                Debug.Log("[MainMenu.ShowMainMenu] Show ContinueButton");
                ContinueButton.SetActive(true);
            }
            else
            {
                Debug.Log("[MainMenu.ShowMainMenu] Hide ContinueButton");
                ContinueButton.SetActive(false);
            }
        }

        public void ShowLevelSelectCanvas()
        {
            if (LevelSelectCanvas == null)
            {
                Debug.Log("MainMenu->ShowLevelSelectCanvas: LevelSelectCanvas is null");
                return;
            }
            Debug.Log("Show level select canvas");
            LevelSelectCanvas.SetActive(true);
            LevelSelectCanvas.Solo();

        }
    }
}
