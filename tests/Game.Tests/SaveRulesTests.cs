using ELVABEX;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// What the save keeps between runs: whether the menu offers Continue, and the run's difficulty.
    /// </summary>
    public class SaveRulesTests : GameTest
    {
        // Opens the main menu and clicks the buttons in turn; a difficulty's Start saves the run
        // and opens the map.
        static void Menu(params string[] buttons)
        {
            SceneManager.LoadScene(0);
            Frames(1);
            foreach (string button in buttons)
            {
                Click(button);
            }
        }

        // A run that ended in game over offers no Continue (StartTests covers no run and a run
        // under way).
        [Fact]
        public void ContinueHiddenAfterGameOver()
        {
            Menu("NewGame", "Normal", "Start");
            // What the game-over panel writes.
            ES3.DeleteFile(Constant.ES3_FILE);
            ES3.Save("isGameOver", true, Constant.ES3_FILE);
            Menu();
            Assert.False(MainMenu.Instance.ContinueButton.activeSelf);
        }

        // A level starts on the difficulty chosen for the run (Normal when none is saved), and
        // leaving it keeps that difficulty's share of the coins.
        [Theory]
        [InlineData(null, GameDifficulty.Normal, 70)]
        [InlineData("Easy", GameDifficulty.Easy, 80)]
        public void LevelPlaysOnSavedDifficulty(string difficulty, GameDifficulty expected, int coinsKept)
        {
            if (difficulty != null)
            {
                Menu("NewGame", difficulty, "Start");
            }
            ES3.Save("Coins", 100, Constant.ES3_FILE);
            SceneManager.LoadScene("Level01_Minor");
            Frames(1);
            GameManager.Instance.ExitLevel();
            Assert.Equal(expected, GameManager.Instance._GameDifficulty);
            Assert.Equal(coinsKept, ES3.Load("Coins", Constant.ES3_FILE, 0));
        }

        [Fact]
        public void NewGameDropsLastRunsCoins()
        {
            ES3.Save("Coins", 250, Constant.ES3_FILE);
            Menu("NewGame", "ConfirmNewStart", "Normal", "Start");
            Assert.Equal(0, ES3.Load("Coins", Constant.ES3_FILE, 0));
        }
    }
}
