// A namespace that SmartWalls' StartUp imports without using anything of it. A namespace only
// reaches another assembly through a type, so it holds one internal marker.
namespace NordeRix.BimCore.Configuration
{
    internal static class NamespaceMarker
    {
    }
}
