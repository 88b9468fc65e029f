// Stands in for Nice Vibrations: src only names the namespace in a using; the internal class adds no public name.
namespace MoreMountains.NiceVibrations
{
    internal static class NiceVibrationsNamespace
    {
    }
}
