using System.Collections.Generic;

/// <summary>
/// Cheapest paths from one cell to every cell it can reach, in one pass. Each path leaves out the
/// origin and runs from its destination back to the origin.
/// </summary>
public class DijkstraPathfinding
{
    public Dictionary<Cell, List<Cell>> findAllPaths(Dictionary<Cell, Dictionary<Cell, int>> edges, Cell originNode)
    {
        Dictionary<Cell, List<Cell>> paths = new Dictionary<Cell, List<Cell>>();
        if (originNode == null)
            return paths;

        Dictionary<Cell, Cell> cameFrom = AStarPathfinding.Search(edges, originNode, null);
        foreach (Cell destination in cameFrom.Keys)
        {
            paths.Add(destination, AStarPathfinding.PathTo(cameFrom, originNode, destination));
        }
        return paths;
    }
}
