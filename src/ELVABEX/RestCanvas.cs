using UnityEngine;
using UnityEngine.SceneManagement;
using ELVABEX;
using Pixelplacement;
using UnityEngine.UI;
using TMPro;
using MEC;



namespace ELVABEX
{
    public class RestCanvas : MonoBehaviour
    {
        void Start()
        {
        }

        /// <summary>
        /// Starts the rest music in Awake so it plays before any Start methods run.
        /// </summary>
        void Awake()
        {
            StaticInfoManager.IsOnRestSite = true;
            SoundManager.Instance.PlayRestMusic();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void Continue()
        {
            // Back to the map, as a won level's Continue goes; this canvas keeps no state of its own.
            GuiController.Instance.ShowLevelSelectionScene();
        }
    }
}
