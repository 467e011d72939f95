// Namespaces that the project's files import without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.

namespace NordeRix.GeometryAnalyzer.DataClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.GeometryAnalyzer.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
