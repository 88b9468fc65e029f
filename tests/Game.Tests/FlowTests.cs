using System;
using System.Collections.Generic;
using System.Linq;
using ELVABEX;
using Host;
using Map;
using TigerForge;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The equip step that starts a battle, the inventory kept across scenes, and the map of levels.
    /// </summary>
    public class FlowTests : GameTest
    {
        public FlowTests()
        {
            StaticInfoManager.DoCreateNewMap = false;
            StaticInfoManager.ClearInventoryAndEquipment = false;
            MapPlayerTracker.CurrentNodePoint = null;
            MapPlayerTracker.Instance = null;
        }

        static GuiController OpenBattle()
        {
            SceneManager.LoadScene(Scenes.IndexOf("Level01_Minor"));
            Frames(2);
            return GuiController.Instance;
        }

        static MapManager OpenMap()
        {
            SceneManager.LoadScene(Scenes.LevelSelection);
            Frames(1);
            return MapPlayerTracker.Instance.mapManager;
        }

        // The start button hands the wizard the spell it carries and emits "FinishEquip": the level
        // drops in, the heroes run from their spawn cell to cells of their own, the first enemies
        // climb out and the player gets the board.
        [Fact]
        public void EquipStartBuildsLevelAndGivesControl()
        {
            ES3.Save("WizardEquipment", new List<string> { "Magic_FireIgnite" }, "elvabex.es3");
            var gui = OpenBattle();
            bool equipped = false;
            EventManager.StartListening("FinishEquip", () => equipped = true);
            gui.InventoryCanvas.transform.Find("StartBattle").GetComponent<Button>().onClick.Invoke();
            Assert.True(equipped);

            Assert.True(FramesUntil(() => gui.HudCanvas.gameObject.activeInHierarchy && !GameManager.Instance.IsEnemyTurn, 60 * 30));
            var heroes = gui.FetchAllHeroes();
            Assert.Equal(3, heroes.Count);
            Assert.Equal(3, heroes.Select(h => h.Cell).Distinct().Count());
            Assert.NotEmpty(gui.FetchAllEnemeies());
            Assert.IsType<HumanPlayer>(gui.CellGrid.CurrentPlayer);
            Assert.Equal(MagicEnum.FIRE_IGNITE, heroes.OfType<Wizard>().Single().Magic1);
        }

        // A reward goes into the bag and the save; the next battle's equip screen shows it.
        [Fact]
        public void RewardStaysInInventoryAcrossScenes()
        {
            var gui = OpenBattle();
            var rewards = gui.RewardCanvas.GetComponent<ELVABEX.RewardCanvas>();
            var reward = rewards.Magics_Common[0].GetComponentInChildren<RewardItem>(true).Reward;
            string itemName = reward.Item.name;
            gui.AddInventoryItem(reward);

            gui = OpenBattle();
            var bag = gui.InventoryCanvas.GetComponent<InventoryCanvas>().Inventory;
            var items = bag.GetComponentsInChildren<StackCell>(true).Select(c => c.GetStackItem()).Where(i => i != null);
            Assert.Contains(itemName, items.Select(i => i.name.Replace("(Clone)", "")));
        }

        // Each kind of node loads a level of its kind; rest and store nodes join the path at once,
        // battle nodes only when their level is won.
        [Theory]
        [InlineData(NodeType.MinorEnemy, "Level01_Minor", false)]
        [InlineData(NodeType.EliteEnemy, "Level01_Elite", false)]
        [InlineData(NodeType.Treasure, "Level01_Treasure", false)]
        [InlineData(NodeType.MiniBoss, "Level01_Boss", false)]
        [InlineData(NodeType.Boss, "Level05_Final_Boss", false)]
        [InlineData(NodeType.RestSite, "Rest", true)]
        [InlineData(NodeType.Store, "Store", true)]
        public void ChosenNodeLoadsLevelOfItsKind(NodeType kind, string scene, bool joinsPath)
        {
            var map = OpenMap().CurrentMap;
            map.nodes.First(n => n.point.y == 0).nodeType = kind;
            MapPlayerTracker.Instance.mapManager.SaveMap();
            map = OpenMap().CurrentMap;
            var node = map.nodes.First(n => n.point.y == 0 && n.nodeType == kind);

            GameObject.Find("Node_0_" + node.point.x + "_" + kind).SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Frames(1);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(node.point, MapPlayerTracker.CurrentNodePoint);
            Assert.Equal(joinsPath, map.path.Contains(node.point));
        }

        // Only the nodes the path leads to respond: on a fresh path, the first layer.
        [Fact]
        public void NodeOffThePathIsIgnored()
        {
            var node = OpenMap().CurrentMap.nodes.First(n => n.point.y == 1);
            GameObject.Find("Node_1_" + node.point.x + "_" + node.nodeType).SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            Frames(1);
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
            Assert.Null(MapPlayerTracker.CurrentNodePoint);
        }

        // Back on the map the saved map and its path return, unless a new game asked for a new map.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavedMapReturnsUnlessNewMapAsked(bool newMap)
        {
            var manager = OpenMap();
            manager.CurrentMap.path.Add(manager.CurrentMap.nodes[0].point);
            manager.SaveMap();
            StaticInfoManager.DoCreateNewMap = newMap;

            var map = OpenMap().CurrentMap;
            Assert.Equal(newMap ? 0 : 1, map.path.Count);
            Assert.False(StaticInfoManager.DoCreateNewMap);
        }
    }
}
