// A namespace that a SmartWalls Classes file imports without using anything of it. A namespace
// only reaches another assembly through a type, so it holds one internal marker.
namespace NordeRix.CollectionExtensions
{
    internal static class NamespaceMarker
    {
    }
}
