// Stands in for the indicator-outline asset's demo: src only names the namespace in a using; the internal class adds no public name.
namespace IndicatorOutline.Demo
{
    internal static class IndicatorOutlineDemoNamespace
    {
    }
}
