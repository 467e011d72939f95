// Namespaces the SmartWalls split files import without using anything of them. A namespace
// only reaches another assembly through a type, so each holds one internal marker.
namespace NordeRix.BimCore.Models.GlobalParamsAndValues.Keys
{
    internal static class NamespaceMarker
    {
    }
}
namespace NordeRix.BimCore.Models.Common.Constants
{
    internal static class NamespaceMarker
    {
    }
}
