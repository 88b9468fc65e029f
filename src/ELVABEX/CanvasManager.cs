/*
 * On Awake, activates the main menu canvas and starts the main menu music through the sound
 * manager singleton.
 */
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class CanvasManager : MonoBehaviour
    {
        public DisplayObject MainMenuCanvas;

        private void Awake()
        {
            MainMenuCanvas.SetActive(true);
            Singleton<SoundManager>.Instance.PlayMainMenuMusic();
        }
    }
}
