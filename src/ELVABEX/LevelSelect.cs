using ELVABEX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELVABEX
{
    public class LevelSelect : MonoBehaviour
    {
        public LevelInfo[] Levels;
        public GameObject PlayButton;
        public GameObject CancelButton;
        /// <summary>
        /// Progress is read from "savedSceneIndex" in elvabex.es3 and defaults to build index 1.
        /// </summary>
        private int levelToContinueIndex; // Save your current level after closing your game app
        private int currentLevel = 1; // Start from 1 because 0 is Main Menu

        // Start is called before the first frame update
        private void Start()
        {
            levelToContinueIndex = ES3.Load<int>("savedSceneIndex", "elvabex.es3", 1);
            if (Levels != null && Levels.Length != 0)
            {
                foreach (var level in Levels)
                    level.gameObject.SetActive(false);

                // Clamped to real level scenes, 1 to the last build index that has an entry in Levels.
                // Levels[i] stands for build index i + 1, so the saved scene is shown at i = saved - 1.
                levelToContinueIndex = Mathf.Clamp(levelToContinueIndex, 1, Mathf.Min(SceneManager.sceneCountInBuildSettings - 1, Levels.Length));
                currentLevel = levelToContinueIndex - 1;
                // On open, the saved level is always shown unlocked.
                ShowLevel(Levels[currentLevel], false);
            }
        }

        private void ShowLevel(LevelInfo levelInfo, bool isLock)
        {
            if (levelInfo == null)
                return;

            levelInfo.gameObject.SetActive(true);
            levelInfo.LockImage.enabled = isLock;
            levelInfo.LevelImage.enabled = true;
            PlayButton.SetActive(!isLock);
            CancelButton.SetActive(!isLock);
        }

        public void SelectNextLevel()
        {
            currentLevel++;
            DisplayLevelInfo();
        }

        private void DisplayLevelInfo()
        {
            // Clamping stops next and previous at the ends instead of wrapping.
            currentLevel = Mathf.Clamp(currentLevel, 0, Levels.Length - 1);
            ResetAllLevel();
            // Levels after the saved one are shown locked, and locking also hides Play and Cancel.
            if (currentLevel > levelToContinueIndex - 1)
            {
                ShowLevel(Levels[currentLevel], true);
            }
            else
            {
                ShowLevel(Levels[currentLevel], false);
            }
        }

        private void ResetAllLevel()
        {
            if (Levels != null && Levels.Length != 0)
            {
                foreach (var level in Levels)
                    level.gameObject.SetActive(false);
            }
        }

        public void SelectPreviousLevel()
        {
            currentLevel--;
            DisplayLevelInfo();
        }

        public void PlaySelectedLevel()
        {
            if (LooaderManager.Instance != null)
                LooaderManager.Instance.MoveToScene(currentLevel + 1);
        }
    }
}
