// A namespace the SmartWalls split files import; its classes come with the split library. A
// namespace only reaches another assembly through a type, so it holds one internal marker.
namespace NordeRix.SplitExtentions.SplitBusinessLogic
{
    internal static class NamespaceMarker
    {
    }
}
