// Namespaces that files name only in a using directive; they hold no types of their own.
namespace MyInfo
{
}

namespace ELVABEX.Global
{
}

namespace ELVABEX.Events
{
}

namespace ELVABEX.Combat
{
}
