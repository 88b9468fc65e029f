/*
 * Plays level-selection music on start and returns to the main-menu scene through LooaderManager,
 * if one exists.
 */
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class LevelSelectionUI : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            SoundManager.Instance.PlayLevelSelectionMusic();
        }

        public void ExitLevelSelection()
        {
            if (LooaderManager.Instance != null)
                LooaderManager.Instance.MoveToScene(Constant.MAIN_MENU_SCENE);
        }
    }
}
