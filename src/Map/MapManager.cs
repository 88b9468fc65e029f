using ELVABEX;
using Newtonsoft.Json;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// Holds the run's map of levels and keeps it, as JSON, under "Map" in elvabex.es3. Each node
    /// is shown as a MapNode object under NodesParent for the player to choose. The map is used
    /// from the battle scenes too, so this object (with LevelSelectionManager beside it) outlives
    /// scene loads.
    /// </summary>
    public class MapManager : MonoBehaviour
    {
        private const string SAVE_FILE = "elvabex.es3";
        private const string MAP_KEY = "Map";

        /// <summary>
        /// Nodes per layer, and layers per map including the single boss node at the end.
        /// </summary>
        public int Width = 4;
        public int Layers = 8;
        public Transform NodesParent;

        public Map CurrentMap { get; private set; }

        /// <summary>
        /// The manager of an earlier visit to the map scene gives way to this one.
        /// </summary>
        private void Awake()
        {
            foreach (var oldManager in FindObjectsOfType<MapManager>())
            {
                if (oldManager != this)
                {
                    Destroy(oldManager.gameObject);
                }
            }
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            GenerateNewMap();
        }

        /// <summary>
        /// Called each time the map screen opens. The saved map comes back unless there is none,
        /// its boss has been beaten, or StaticInfoManager.DoCreateNewMap asks for a new one; the
        /// flag is cleared once the new map is made.
        /// </summary>
        public void GenerateNewMap()
        {
            var savedMap = ES3.Load<string>(MAP_KEY, SAVE_FILE, "");
            CurrentMap = string.IsNullOrEmpty(savedMap) ? null : JsonConvert.DeserializeObject<Map>(savedMap);
            if (CurrentMap == null || StaticInfoManager.DoCreateNewMap || CurrentMap.IsBossReached())
            {
                StaticInfoManager.DoCreateNewMap = false;
                CurrentMap = CreateMap();
                SaveMap();
            }
            ShowNodes();
        }

        public void SaveMap()
        {
            if (CurrentMap == null)
            {
                return;
            }
            ES3.Save<string>(MAP_KEY, JsonConvert.SerializeObject(CurrentMap), SAVE_FILE);
        }

        /// <summary>
        /// Every node leads straight up and, half the time, also to one side; the layer before
        /// the boss all leads to the boss.
        /// </summary>
        private Map CreateMap()
        {
            var map = new Map();
            int bossLayer = Layers - 1;
            for (int y = 0; y < bossLayer; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    map.nodes.Add(new Node { point = new Point(x, y), nodeType = FetchNodeType(y) });
                }
            }
            var bossNode = new Node { point = new Point(Width / 2, bossLayer), nodeType = NodeType.Boss };
            map.nodes.Add(bossNode);

            foreach (var node in map.nodes)
            {
                int x = node.point.x;
                int y = node.point.y;
                if (y == bossLayer - 1)
                {
                    node.outgoing.Add(bossNode.point);
                }
                else if (y < bossLayer - 1)
                {
                    node.outgoing.Add(new Point(x, y + 1));
                    int side = x + (Random.Range(0, 2) == 0 ? -1 : 1);
                    if (side >= 0 && side < Width && Random.Range(0, 2) == 0)
                    {
                        node.outgoing.Add(new Point(side, y + 1));
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Minor enemies first, a mini-boss layer halfway and rest sites before the boss; other
        /// layers are drawn at random.
        /// </summary>
        private NodeType FetchNodeType(int layer)
        {
            if (layer == 0)
            {
                return NodeType.MinorEnemy;
            }
            if (layer == Layers - 2)
            {
                return NodeType.RestSite;
            }
            if (layer == (Layers - 1) / 2)
            {
                return NodeType.MiniBoss;
            }
            int roll = Random.Range(0, 100);
            if (roll < 45)
            {
                return NodeType.MinorEnemy;
            }
            if (roll < 60)
            {
                return NodeType.EliteEnemy;
            }
            if (roll < 72)
            {
                return NodeType.RestSite;
            }
            if (roll < 82)
            {
                return NodeType.Treasure;
            }
            if (roll < 90)
            {
                return NodeType.Store;
            }
            return NodeType.Mystery;
        }

        /// <summary>
        /// One object per node, named "Node_layer_column_Type"; the old ones are removed first.
        /// </summary>
        private void ShowNodes()
        {
            var parent = NodesParent != null ? NodesParent : transform;
            foreach (var oldNode in parent.GetComponentsInChildren<MapNode>(true))
            {
                Destroy(oldNode.gameObject);
            }
            foreach (var node in CurrentMap.nodes)
            {
                var nodeObj = new GameObject("Node_" + node.point.y + "_" + node.point.x + "_" + node.nodeType);
                nodeObj.transform.SetParent(parent, false);
                nodeObj.transform.localPosition = new Vector3(node.point.x * 2f, node.point.y * 2f, 0f);
                nodeObj.AddComponent<BoxCollider>();
                nodeObj.AddComponent<MapNode>().Node = node;
            }
        }
    }
}
