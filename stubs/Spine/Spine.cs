// Stands in for the Spine runtimes: src only names Spine and Spine.Unity in usings; the internal classes add no public name.
namespace Spine
{
    internal static class SpineNamespace
    {
    }
}

namespace Spine.Unity
{
    internal static class SpineUnityNamespace
    {
    }
}
