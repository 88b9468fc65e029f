using System.Collections.Generic;

/// <summary>
/// A* from one cell to another, guided by the hex distance to the destination. Without a path the
/// result is an empty list.
/// </summary>
public class AStarPathfinding : IPathfinding
{
    public List<Cell> FindPath(Dictionary<Cell, Dictionary<Cell, int>> edges, Cell originNode, Cell destinationNode)
    {
        if (originNode == null || destinationNode == null)
            return new List<Cell>();
        Dictionary<Cell, Cell> cameFrom = Search(edges, originNode, destinationNode);
        if (!cameFrom.ContainsKey(destinationNode))
            return new List<Cell>();
        return PathTo(cameFrom, originNode, destinationNode);
    }

    /// <summary>
    /// The cell each reached cell is entered from on its cheapest path. Without a destination the
    /// search is not guided and covers every reachable cell, as Dijkstra's does.
    /// </summary>
    internal static Dictionary<Cell, Cell> Search(Dictionary<Cell, Dictionary<Cell, int>> edges, Cell originNode, Cell destinationNode)
    {
        Dictionary<Cell, Cell> cameFrom = new Dictionary<Cell, Cell>();
        Dictionary<Cell, int> costSoFar = new Dictionary<Cell, int>();
        Dictionary<Cell, int> priority = new Dictionary<Cell, int>();
        List<Cell> frontier = new List<Cell>();
        costSoFar[originNode] = 0;
        priority[originNode] = 0;
        frontier.Add(originNode);

        while (frontier.Count > 0)
        {
            Cell current = frontier[0];
            foreach (Cell cell in frontier)
            {
                if (priority[cell] < priority[current])
                    current = cell;
            }
            frontier.Remove(current);
            if (destinationNode != null && current == destinationNode)
                break;
            if (!edges.ContainsKey(current))
                continue;

            foreach (KeyValuePair<Cell, int> edge in edges[current])
            {
                int newCost = costSoFar[current] + edge.Value;
                if (!costSoFar.ContainsKey(edge.Key) || newCost < costSoFar[edge.Key])
                {
                    costSoFar[edge.Key] = newCost;
                    priority[edge.Key] = destinationNode != null ? newCost + edge.Key.GetDistance(destinationNode) : newCost;
                    cameFrom[edge.Key] = current;
                    if (!frontier.Contains(edge.Key))
                        frontier.Add(edge.Key);
                }
            }
        }
        return cameFrom;
    }

    /// <summary>
    /// The path from the destination back to the origin, which is left out.
    /// </summary>
    internal static List<Cell> PathTo(Dictionary<Cell, Cell> cameFrom, Cell originNode, Cell destinationNode)
    {
        List<Cell> path = new List<Cell>();
        for (Cell cell = destinationNode; cell != originNode; cell = cameFrom[cell])
        {
            path.Add(cell);
        }
        return path;
    }
}
