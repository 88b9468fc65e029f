/*
 * Toggles a pause menu with Escape by freezing Time.timeScale. It also offers return to the main
 * menu and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELVABEX
{
    public class PauseMenu : MonoBehaviour
    {
        /// <summary>
        /// A static field, shared by every PauseMenu and kept across scene loads.
        /// </summary>
        public static bool IsGamePaused = false;

        public GameObject pauseMenu;

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Pressing esc...");

                if (IsGamePaused)
                {
                    Resume();
                }
                else
                {
                    Pause();
                }
            }
        }

        public void Resume()
        {
            pauseMenu.SetActive(false);

            Time.timeScale = 1f;
            IsGamePaused = false;
        }

        void Pause()
        {
            Debug.Log("Pausing...");

            pauseMenu.SetActive(true);
            // A timeScale of 0 stops scaled time, so Update still reads input while the game is
            // frozen.
            Time.timeScale = 0f;
            IsGamePaused = true;
        }

        public void LoadMenu()
        {
            // timeScale persists across scene loads, so it is restored first; otherwise the main
            // menu would open frozen.
            Time.timeScale = 1f;
            SceneManager.LoadScene("MainMenu");
        }

        public void QuitGame()
        {
            Debug.Log("quit game");
            Application.Quit();
        }
    }
}
