/*
 * Pause overlay: showing it stops game time and hiding it restores normal speed, and its buttons
 * resume, restart or leave the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELVABEX
{
    public class PauseCanvas : MonoBehaviour
    {
        private void OnEnable()
        {
            Time.timeScale = 0f;
        }

        private void OnDisable()
        {
            Time.timeScale = 1f;
        }

        public void Continue()
        {
            Pixelplacement.Singleton<InputManager>.Instance.Resume();
            Pixelplacement.Singleton<GuiController>.Instance.ShowHudCanvas();
            Time.timeScale = 1f;
            // Deactivating also runs OnDisable, which sets timeScale back to 1.
            this.gameObject.SetActive(false);
        }

        public void Restart()
        {
            Pixelplacement.Singleton<GameManager>.Instance.RestartLevel();
            Pixelplacement.Singleton<GuiController>.Instance.RestartLevel();
            // Reset here as well, because Restart does not hide this canvas.
            Time.timeScale = 1f;
        }

        public void Exit()
        {
            Pixelplacement.Singleton<GameManager>.Instance.ExitLevel();
            Pixelplacement.Singleton<GuiController>.Instance.MoveToMainMenu();
            Time.timeScale = 1f;
        }
    }
}
