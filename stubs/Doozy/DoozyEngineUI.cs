// Stands in for Doozy UI Manager: src only names the namespace in a using; the internal class adds no public name.
namespace Doozy.Engine.UI
{
    internal static class DoozyEngineUINamespace
    {
    }
}
