// Namespaces that files name only in a using directive; each holds an internal placeholder.
namespace MyInfo
{
    internal static class MyInfoNamespace
    {
    }
}

namespace ELVABEX.Global
{
    internal static class GlobalNamespace
    {
    }
}

namespace ELVABEX.Events
{
    internal static class EventsNamespace
    {
    }
}
