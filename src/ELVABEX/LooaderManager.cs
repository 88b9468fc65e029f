/*
 * Switches to another scene by build index. It first resumes the game if the input singleton
 * reports it paused, then applies loadStyle to the scene's style selector and asks the scene
 * loader to change to the given scene. Either helper may be absent from the scene, and its step is
 * then skipped.
 */
using UnityEngine;

namespace ELVABEX
{
    public class LooaderManager : Pixelplacement.Singleton<LooaderManager>
    {
        public string loadStyle = "Stock_Style_ELVABEX";

        // Start is called before the first frame update
        void Start()
        {
            
        }

        public void MoveToScene(int buildIndex)
        {
            if(Pixelplacement.Singleton<InputManager>.Instance!=null && Pixelplacement.Singleton<InputManager>.Instance.IsGamePaused)
            {                
                Pixelplacement.Singleton<InputManager>.Instance.Resume();

            }

            var selectStyle = FindObjectOfType<LO_SelectStyle>();
            var loadScene = FindObjectOfType<LO_LoadScene>();
            if (selectStyle != null)
            {
                selectStyle.SetStyle(loadStyle);                
                
            }

            if (loadScene != null)
            {
                loadScene.ChangeToScene(buildIndex);
            }
        }
    }
}
