// Namespaces the horizontal split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Geometry.GeometryInfos
{
    internal static class NamespaceMarker
    {
    }
}
