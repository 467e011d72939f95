// Namespaces that SmartWalls' StartUp imports without using anything of theirs. A namespace only
// reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Extentions
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.GlobalConstants
{
    internal static class NamespaceMarker
    {
    }
}

namespace NordeRix.Logging
{
    internal static class NamespaceMarker
    {
    }
}
