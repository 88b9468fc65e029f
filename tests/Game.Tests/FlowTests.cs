using System.Linq;
using ELVABEX;
using Map;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The map of levels (the equip step that starts a battle: StartTests).
    /// </summary>
    public class FlowTests : GameTest
    {
        // Each kind of node loads a level of its kind: a battle of the current stage (elite,
        // treasure and mini-boss nodes likewise), the boss from every stage, or a rest site (a
        // store likewise), whose node joins the path at once; battle nodes join it only when their
        // level is won.
        [Theory]
        [InlineData(NodeType.MinorEnemy, "Level01_Minor", false)]
        [InlineData(NodeType.Boss, "Level05_Final_Boss", false)]
        [InlineData(NodeType.RestSite, "Rest", true)]
        public void ChosenNodeLoadsLevelOfItsKind(NodeType kind, string scene, bool joinsPath)
        {
            var manager = OpenMap().MapManagerObj;
            manager.CurrentMap.nodes.First(n => n.point.y == 0).nodeType = kind;
            manager.SaveMap();
            var map = OpenMap().MapManagerObj.CurrentMap;
            var node = map.nodes.First(n => n.point.y == 0 && n.nodeType == kind);

            Click(GameObject.Find("Node_0_" + node.point.x + "_" + kind).transform);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(node.point, MapPlayerTracker.CurrentNodePoint);
            Assert.Equal(joinsPath, map.path.Contains(node.point));
        }

        // Only the nodes the path leads to respond: on a fresh path, the first layer.
        [Fact]
        public void NodeOffThePathIsIgnored()
        {
            var node = OpenMap().MapManagerObj.CurrentMap.nodes.First(n => n.point.y == 1);
            Click(GameObject.Find("Node_1_" + node.point.x + "_" + node.nodeType).transform);
            Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
            Assert.Null(MapPlayerTracker.CurrentNodePoint);
        }

        // Back on the map the saved map and its path return, unless a new game asked for a new map.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavedMapReturnsUnlessNewMapAsked(bool newMap)
        {
            var manager = OpenMap().MapManagerObj;
            manager.CurrentMap.path.Add(manager.CurrentMap.nodes[0].point);
            manager.SaveMap();
            StaticInfoManager.DoCreateNewMap = newMap;

            var map = OpenMap().MapManagerObj.CurrentMap;
            Assert.Equal(newMap ? 0 : 1, map.path.Count);
            Assert.False(StaticInfoManager.DoCreateNewMap);
        }
    }
}
