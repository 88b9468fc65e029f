using System.Collections.Generic;

/// <summary>
/// Finds a path over a graph whose edges map a cell to its neighbours and the cost of entering
/// each. A path leaves out the origin, holds the destination and runs from the destination back
/// to the origin.
/// </summary>
public interface IPathfinding
{
    List<Cell> FindPath(Dictionary<Cell, Dictionary<Cell, int>> edges, Cell originNode, Cell destinationNode);
}
