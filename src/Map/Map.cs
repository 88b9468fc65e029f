using System;
using System.Collections.Generic;

namespace Map
{
    /// <summary>
    /// The levels of one run, in layers that end with a single boss node, and the path: the
    /// nodes visited so far, in order.
    /// </summary>
    [Serializable]
    public class Map
    {
        public List<Node> nodes = new List<Node>();
        public List<Point> path = new List<Point>();

        public Node GetNode(Point point)
        {
            return nodes.Find(n => n.point.Equals(point));
        }

        /// <summary>
        /// True once the last node of the path is the boss, which ends the map.
        /// </summary>
        public bool IsBossReached()
        {
            if (path.Count == 0)
            {
                return false;
            }
            var lastNode = GetNode(path[path.Count - 1]);
            return lastNode != null && lastNode.nodeType == NodeType.Boss;
        }
    }
}
