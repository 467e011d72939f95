// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.Revit.BID.WallSplits
{
    internal static class NamespaceMarker
    {
    }
}
