using System;

namespace Map
{
    /// <summary>
    /// A node's place on the map: x is the column, y the layer (0 is the first level).
    /// Two points are equal when both numbers match, so a point read back from the save still
    /// finds its node and its place in the path.
    /// </summary>
    [Serializable]
    public class Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Point;
            return other != null && other.x == x && other.y == y;
        }

        public override int GetHashCode()
        {
            return x * 1000 + y;
        }
    }
}
