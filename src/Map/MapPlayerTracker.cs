using ELVABEX;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// Takes the player's choice of node on the map and loads a level of that kind.
    /// </summary>
    public class MapPlayerTracker : MonoBehaviour
    {
        public static MapPlayerTracker Instance;

        /// <summary>
        /// The node chosen last. LevelComplete adds it to the map's path once its level is won.
        /// </summary>
        public static Point CurrentNodePoint;

        public MapManager mapManager;

        private void Awake()
        {
            Instance = this;
            if (mapManager == null)
            {
                mapManager = GetComponent<MapManager>();
            }
        }

        /// <summary>
        /// Only a node that the path leads to can be chosen. Rest, store and mystery levels have
        /// no level-complete screen, so those nodes join the path as soon as they are chosen.
        /// </summary>
        public void SelectNode(MapNode mapNode)
        {
            if (mapNode == null || mapNode.Node == null || !IsAvailable(mapNode.Node.point))
            {
                return;
            }
            CurrentNodePoint = mapNode.Node.point;
            LevelType levelType = ToLevelType(mapNode.Node.nodeType);
            if (levelType == LevelType.Rest || levelType == LevelType.Store || levelType == LevelType.Mistery)
            {
                mapManager.CurrentMap.path.Add(CurrentNodePoint);
                mapManager.SaveMap();
            }
            LevelSelectionManager.Instance.MoveToRandomSceneByType(levelType);
        }

        /// <summary>
        /// On a fresh path the first layer is open; after that, the nodes the last visited node
        /// leads to.
        /// </summary>
        public bool IsAvailable(Point point)
        {
            var map = mapManager.CurrentMap;
            if (map == null)
            {
                return false;
            }
            if (map.path.Count == 0)
            {
                return point.y == 0;
            }
            var lastNode = map.GetNode(map.path[map.path.Count - 1]);
            return lastNode != null && lastNode.outgoing.Contains(point);
        }

        /// <summary>
        /// NodeType and LevelType differ in order and in two names, so each kind is mapped here.
        /// </summary>
        private static LevelType ToLevelType(NodeType nodeType)
        {
            switch (nodeType)
            {
                case NodeType.MinorEnemy:
                    return LevelType.MinorEnemy;
                case NodeType.EliteEnemy:
                    return LevelType.EliteEnemy;
                case NodeType.RestSite:
                    return LevelType.Rest;
                case NodeType.Treasure:
                    return LevelType.Treasure;
                case NodeType.Store:
                    return LevelType.Store;
                case NodeType.Boss:
                    return LevelType.Boss;
                case NodeType.Mystery:
                    return LevelType.Mistery;
                case NodeType.MiniBoss:
                    return LevelType.MiniBoss;
                default:
                    return LevelType.None;
            }
        }
    }
}
