using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using Host;
using TigerForge;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game as a player starts it: the main menu, a new game, and the first turn of a battle.
    /// </summary>
    public class StartTests : GameTest
    {
        // The first start has no save: Continue is hidden. New game, a difficulty and Start save
        // the run and open the map; back at the menu Continue is offered.
        [Fact]
        public void MenuOffersContinueOnlyOnceAGameIsSaved()
        {
            SceneManager.LoadScene(0);
            Frames(1);
            var menu = MainMenu.Instance;
            Assert.True(menu.MainMenuCanvas.gameObject.activeSelf);
            Assert.False(menu.ContinueButton.activeSelf);
            Assert.False(menu.wishlistButton.activeSelf);

            Click("NewGame");
            Assert.True(menu.DifficultyCanvas.gameObject.activeSelf);
            Click("Elite");
            Click("Start");
            Assert.Equal(Scenes.LevelSelection, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(3, ES3.Load("DifficultyLevel", Constant.ES3_FILE, 0));

            SceneManager.LoadScene(0);
            Frames(1);
            Assert.True(MainMenu.Instance.ContinueButton.activeSelf);
        }

        // The equip screen's start button hands the wizard the spell he carries and emits
        // "FinishEquip": the level drops in, the heroes run from their spawn cell to cells of their
        // own, the first enemies climb out and the player gets the board. A hero clicked and moved,
        // the turn ended: the enemies take their turn and the board comes back to the player.
        [Fact]
        public void FirstTurnOfBattle()
        {
            ES3.Save("WizardEquipment", new List<string> { "Magic_FIRE_IGNITE" }, Constant.ES3_FILE);
            var gui = OpenBattle();
            bool equipped = false;
            EventManager.StartListening("FinishEquip", () => equipped = true);
            Click("StartBattle");
            Assert.True(equipped);
            Assert.True(FramesUntil(() => PlayersTurn(gui), 60 * 30));
            var heroes = gui.FetchAllHeroes();
            Assert.Equal(4, heroes.Count);
            Assert.Equal(4, heroes.Select(h => h.Cell).Distinct().Count());
            Assert.NotEmpty(gui.FetchAllEnemeies());
            Assert.Equal(MagicEnum.FIRE_IGNITE, heroes.OfType<Wizard>().Single().Magic1);

            var hero = heroes[0];
            Click(hero);
            Assert.IsType<UnitStateMarkedAsSelected>(hero.UnitState);
            var target = hero.GetAvailableDestinations(gui.CellGrid.Cells).First(c => !c.IsTaken);
            Click(target);
            Assert.True(FramesUntil(() => !hero.isMoving, 30 * 10));
            Assert.Same(target, hero.Cell);

            bool enemyTurn = false;
            EventManager.StartListening("AIFinish", () => enemyTurn = true);
            Press(gui.NextButton);
            Assert.True(FramesUntil(() => enemyTurn && gui.CellGrid.CurrentPlayer is HumanPlayer, 60 * 30));
            Assert.True(FramesUntil(() => PlayersTurn(gui), 30 * 10));
            Click(hero);
            Assert.IsType<UnitStateMarkedAsSelected>(hero.UnitState);
        }

        // The heroes leave their spawn cell one after another; once the first has gone, the cell
        // still holds the others, so no hero draws it as his start cell. Each hero ends on a cell
        // that holds him.
        [Fact]
        public void HeroStartCellIsOneNoUnitStandsOn()
        {
            var standing = new List<Cell>();
            var drawn = new List<Cell>();
            var gui = StartBattle(equip => EventManager.StartListening("FinishLevelBuild", () =>
            {
                var heroes = equip.FetchAllHeroes();
                standing.AddRange(heroes.Select(h => h.Cell));
                drawn.AddRange(Enumerable.Range(0, 500).Select(i => equip.FetchRandomHeroStartCell((Hero)heroes.Last())));
            }));
            Assert.Empty(drawn.Intersect(standing));
            Assert.All(gui.FetchAllHeroes(), h => Assert.Same(h.gameObject, h.Cell.UnitOnCell));
        }
    }
}
