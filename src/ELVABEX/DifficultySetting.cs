/*
 * Keeps the chosen difficulty level and writes it to the elvabex.es3 save file. On start it runs
 * the default button's onClick listeners as though the player had pressed it.
 */
using UnityEngine;
using ELVABEX;
using Pixelplacement;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ELVABEX
{
    public class DifficultySetting : MonoBehaviour
    {
        public int DifficultyLevel;

        public GameObject defaultDifficultyButton;

        // Start is called before the first frame update
        void Start()
        {
            if (defaultDifficultyButton == null) return;
            defaultDifficultyButton.GetComponent<Button>().onClick.Invoke();
           
        }
        public void SetDifficultyLevel(int level)
        {
            DifficultyLevel = level;
        }
        
        public void SaveDifficultySetting()
        {
            // The whole file is deleted before writing, so every other key in elvabex.es3 is lost
            // and the new save holds only these two values.
            if (ES3.FileExists("elvabex.es3"))
            {
                ES3.DeleteFile("elvabex.es3");
            }
            ES3.Save<int>("DifficultyLevel", DifficultyLevel, "elvabex.es3");
            // 重置游戏结束状态
            ES3.Save<bool>("isGameOver", false, "elvabex.es3");
        }
    }

}
