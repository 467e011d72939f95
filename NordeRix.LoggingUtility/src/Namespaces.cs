// A namespace that SmartWalls split files import without using anything of it. A namespace only
// reaches another assembly through a type, so it holds one internal marker.
namespace NordeRix.LoggingUtility.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}
