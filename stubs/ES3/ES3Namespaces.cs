// Stands in for Easy Save 3's ES3Types and ES3Internal namespaces: src only names them in usings; the internal classes add no public name.
namespace ES3Types
{
    internal static class ES3TypesNamespace
    {
    }
}

namespace ES3Internal
{
    internal static class ES3InternalNamespace
    {
    }
}
