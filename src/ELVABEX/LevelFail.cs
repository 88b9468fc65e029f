using UnityEngine;

namespace ELVABEX
{
    public class LevelFail : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Restart and Exit apply the same coin and reputation loss before leaving the level.
        /// </summary>
        public void Restart()
        {
            GameManager.Instance.LoseCoins();
            GameManager.Instance.LoseReputation();
            GuiController.Instance.RestartLevel();
        }

        public void Exit()
        {
            GameManager.Instance.LoseCoins();
            GameManager.Instance.LoseReputation();
            GuiController.Instance.MoveToMainMenu();
        }
    }
}
