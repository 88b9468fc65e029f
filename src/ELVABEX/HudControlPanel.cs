/*
 * Button handlers for the HUD: NextTurn resets hero colors, ends the turn through InputManager and
 * hides the next-turn button, while ShowSetting opens the pause menu.
 */
using UnityEngine;

namespace ELVABEX
{
    public class HudControlPanel : MonoBehaviour
    {
        public void NextTurn()
        {
            Pixelplacement.Singleton<InputManager>.Instance.ResetHeroColor();
            Pixelplacement.Singleton<InputManager>.Instance.FinishTurn();

            Pixelplacement.Singleton<GuiController>.Instance.HideNextTurnButton();
        }

        public void ShowSetting()
        {
            Pixelplacement.Singleton<GuiController>.Instance.ShowPauseMenu();
        }
    }
}
