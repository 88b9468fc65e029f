// Stands in for the A* Pathfinding Project: src only names the namespace in a using; the internal class adds no public name.
namespace Pathfinding
{
    internal static class PathfindingNamespace
    {
    }
}
