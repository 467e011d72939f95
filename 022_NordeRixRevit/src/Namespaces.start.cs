// Namespaces that SmartWalls' StartUp imports without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Licenses
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Licensing.Extentions
{
    internal static class NamespaceMarker
    {
    }
}
