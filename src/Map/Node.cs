using System;
using System.Collections.Generic;

namespace Map
{
    /// <summary>
    /// One level on the map and the nodes of the next layer that it leads to.
    /// </summary>
    [Serializable]
    public class Node
    {
        public Point point;
        public NodeType nodeType;
        public List<Point> outgoing = new List<Point>();
    }
}
