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

        Dictionary<Cell, Cell> cameFrom = new Dictionary<Cell, Cell>();
        Dictionary<Cell, int> costSoFar = new Dictionary<Cell, int>();
        List<Cell> frontier = new List<Cell>();
        costSoFar[originNode] = 0;
        frontier.Add(originNode);

        while (frontier.Count > 0)
        {
            Cell current = frontier[0];
            foreach (Cell cell in frontier)
            {
                if (costSoFar[cell] < costSoFar[current])
                    current = cell;
            }
            frontier.Remove(current);
            if (!edges.ContainsKey(current))
                continue;

            foreach (KeyValuePair<Cell, int> edge in edges[current])
            {
                int newCost = costSoFar[current] + edge.Value;
                if (!costSoFar.ContainsKey(edge.Key) || newCost < costSoFar[edge.Key])
                {
                    costSoFar[edge.Key] = newCost;
                    cameFrom[edge.Key] = current;
                    if (!frontier.Contains(edge.Key))
                        frontier.Add(edge.Key);
                }
            }
        }

        foreach (Cell destination in cameFrom.Keys)
        {
            List<Cell> path = new List<Cell>();
            for (Cell cell = destination; cell != originNode; cell = cameFrom[cell])
            {
                path.Add(cell);
            }
            paths.Add(destination, path);
        }
        return paths;
    }
}
